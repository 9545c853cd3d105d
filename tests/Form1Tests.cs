using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Plotter_b;
using Xunit;

namespace OrbPlotter.Tests
{
	/// <summary>
	/// Each test starts the form as Main does, from the output folder, and drives it through its
	/// own handlers, as a user's clicks would.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		// Function_Plot's backing store; under Mono a file of exactly this name in the working folder.
		private const string BackingStore = @"C:\\OrbPlot\\OrbPlot.bmp";
		private readonly Form1 form;

		public Form1Tests()
		{
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			File.Delete(BackingStore);
			form = new Form1();
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
		}

		private T Field<T>(string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private void Call(string name, params object[] args)
		{
			typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		private Bitmap Plot
		{
			get { return Field<Bitmap>("plot"); }
		}

		private void ChooseFast(string function, string plotType)
		{
			Field<ComboBox>("comboBoxFunc").Text = function;
			Field<ComboBox>("comboBoxColour").Text = plotType;
			Field<ComboBox>("comboBoxPlotSpeed").Text = "Fast";
		}

		private void PlotFast(string function, string plotType)
		{
			ChooseFast(function, plotType);
			Call("Function_Plot");
		}

		private static void PumpUntil(Func<bool> done)
		{
			DateTime giveUp = DateTime.Now.AddMinutes(1);
			while (!done() && DateTime.Now < giveUp)
				Application.DoEvents();
		}

		private int PointColour(string plotType, double height)
		{
			Field<ComboBox>("comboBoxColour").Text = plotType;
			Call("Plot_Point", new Point(10, 10), height);
			return Plot.GetPixel(10, 10).ToArgb();
		}

		[Fact]
		public void StartLoadsTheIcon()
		{
			// The shipped placeholder is 16 x 16 in one colour, unlike the default icon.
			Assert.Equal(Color.FromArgb(32, 64, 128).ToArgb(), form.Icon.ToBitmap().GetPixel(8, 8).ToArgb());
		}

		[Fact]
		public void PlotDrawsTestInGreyscaleAndSavesTheBackingStore()
		{
			PlotFast("Test", "Greyscale");

			Assert.Equal(Color.Black.ToArgb(), Plot.GetPixel(250, 250).ToArgb());
			// r = 72 is where Test's sin(x)/x falls to zero.
			Assert.Equal(Color.White.ToArgb(), Plot.GetPixel(322, 250).ToArgb());
			Assert.True(File.Exists(BackingStore));
			Assert.Equal("Plotter ready", Field<StatusBarPanel>("statusBarPanel2").Text);
		}

		[Fact]
		public void PlotButtonDrawsOnTheFormsThreadAndIgnoresASecondPress()
		{
			Control.CheckForIllegalCrossThreadCalls = true;
			try
			{
				ChooseFast("Test", "Greyscale");
				Call("plot_butn_Click", form, EventArgs.Empty);
				// Once the centre is drawn, the running plot has read its scale.
				PumpUntil(() => Plot.GetPixel(250, 250).ToArgb() == Color.Black.ToArgb());
				Field<ComboBox>("comboBoxScale").Text = "x 2";
				Call("plot_butn_Click", form, EventArgs.Empty);
				PumpUntil(() => File.Exists(BackingStore));

				Assert.True(File.Exists(BackingStore));
				// At Default scale r = 72 is white; a second plot at x 2 would draw it grey.
				Assert.Equal(Color.White.ToArgb(), Plot.GetPixel(322, 250).ToArgb());
				Assert.Equal("Plotter ready", Field<StatusBarPanel>("statusBarPanel2").Text);
			}
			finally
			{
				Control.CheckForIllegalCrossThreadCalls = false;
			}
		}

		[Fact]
		public void PlotFinishesAndSaysSoWhenItsBackingStoreCannotBeSaved()
		{
			// A folder in the backing store's place makes its save fail.
			Directory.CreateDirectory(BackingStore);
			int messages = 0;
			Timer closer = new Timer();
			closer.Interval = 100;
			closer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open != form)
					{
						messages++;
						open.Close();
						break;
					}
			};
			closer.Start();
			try
			{
				PlotFast("Test", "Greyscale");
			}
			finally
			{
				closer.Dispose();
				Directory.Delete(BackingStore);
			}

			Assert.Equal(1, messages);
			Assert.Equal(Color.Black.ToArgb(), Plot.GetPixel(250, 250).ToArgb());
			Assert.Equal("Plotter ready", Field<StatusBarPanel>("statusBarPanel2").Text);
		}

		[Fact]
		public void Diffraction3PlotsTheSquareOfTwiceJ1OfXOverX()
		{
			PlotFast("Diffraction 3", "Greyscale");

			// r = 14 gives x = 14 / 7 = 2, where J1(2) = 0.5767248077568734, so the intensity is
			// (2 * J1(2) / 2)^2 * 255 = 84 and Greyscale draws 255 - 84.
			Assert.Equal(255 - 84, Plot.GetPixel(250 + 14, 250).R);
		}

		[Fact]
		public void Orbital3dM1HasItsLobesBetweenTheAxes()
		{
			PlotFast("3d (m = 1)", "Greyscale");

			// Its peak is at r = 72: full at 45 degrees, none at 90 degrees.
			Assert.Equal(Color.Black.ToArgb(), Plot.GetPixel(250 + 51, 250 + 51).ToArgb());
			Assert.Equal(Color.White.ToArgb(), Plot.GetPixel(250, 250 + 72).ToArgb());
		}

		[Fact]
		public void EachPlotTypeColoursAPointByItsIntensity()
		{
			Assert.Equal(Color.FromArgb(200, 0, 55).ToArgb(), PointColour("Red-blue", 200));
			Assert.Equal(Color.FromArgb(100, 200, 155).ToArgb(), PointColour("RGB", 100));
			Assert.Equal(Color.FromArgb(200, 55, 55).ToArgb(), PointColour("RGB", 200));
			Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), PointColour("Inverse Greyscale", 200));
			// Choropleth: the peak is Black, and 125 falls in class 5, Green.
			Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), PointColour("Choropleth", 255));
			Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), PointColour("Choropleth", 125));
			// An empty Plot Type falls back to grey within 0 to 255.
			Assert.Equal(Color.FromArgb(250, 250, 250).ToArgb(), PointColour("", 255));
		}

		[Fact]
		public void CancelStopsThePlotBeforeItDrawsOrSaves()
		{
			typeof(Form1).GetField("stop_plot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);

			PlotFast("Test", "Greyscale");

			Assert.Equal(Color.White.ToArgb(), Plot.GetPixel(250, 250).ToArgb());
			Assert.False(File.Exists(BackingStore));
			Assert.Equal("Plotting...", Field<StatusBarPanel>("statusBarPanel2").Text);
		}

		[Fact]
		public void PrintDrawsThePlotAtItsSizeOnThePage()
		{
			using (Graphics plotGraphics = Graphics.FromImage(Plot))
				plotGraphics.Clear(Color.Blue);
			using (Bitmap page = new Bitmap(850, 1100))
			using (Graphics pageGraphics = Graphics.FromImage(page))
			{
				pageGraphics.Clear(Color.White);
				Call("printPlot_PrintPage", form, new PrintPageEventArgs(pageGraphics,
					new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null));

				// The plot's left edge is at 850 / 2 - 275 = 150, its top at 100.
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(151, 101).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(648, 598).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(148, 101).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(151, 98).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(652, 598).ToArgb());
				Assert.Equal(Color.White.ToArgb(), page.GetPixel(648, 602).ToArgb());
			}
		}

		[Fact]
		public void HelpFileNamedByTheHelpProviderShipsBesideTheProgram()
		{
			string helpFile = Field<HelpProvider>("helpProviderPlotter").HelpNamespace;

			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, helpFile)));
		}

		[Fact]
		public void ExitClosesAndDisposesTheForm()
		{
			Call("btnExit_Click", form, EventArgs.Empty);

			Assert.True(form.IsDisposed);
		}
	}
}
