#!/bin/sh
# Builds OrbPlotter and starts it from its output folder, with the stand-ins for the printer and
# the help viewer.
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/src" -v q -nologo || exit 1
"$here/stubs/pdf-printer.sh"
cd "$here/src/bin/Debug/net48" && MONO_HELP_VIEWER=dillo exec mono OrbPlotter.exe
