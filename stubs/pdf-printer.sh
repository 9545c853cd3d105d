#!/bin/sh
# Stand-in for a printer: CUPS with its PDF printer. Starts cupsd when it is not running, adds the
# queue "PDF" (cups-pdf) when it is missing and makes it the default. Pages land as PDF files in ~/PDF.
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
until lpstat -r 2>/dev/null | grep -q "scheduler is running"; do sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd
lpoptions -d PDF >/dev/null
