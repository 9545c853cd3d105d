/*
 * Draws radial intensity plots into a 500 by 500 bitmap shown in a picture box, and lets the user
 * save, print or cancel them; the functions are listed by atomic-orbital names plus diffraction
 * and wave patterns. Pressing Plot starts a background thread running Function_Plot. It reads the
 * function, speed, intensity and scale boxes, then walks rings of radius 0 to 199 around the
 * centre, computing a height clamped to 0..255 at each angle step. Each point goes through Invoke
 * to Plot_Point on the form's thread, which turns height into a colour and writes it to the screen
 * and to the shared bitmap. The volatile stop_plot flag, set by Cancel or Exit, ends the walk
 * before the next point, and a finished walk writes the bitmap to a backing file; Save and Print
 * read the same bitmap.
 */
using System;
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Threading; 
using System.Drawing.Imaging;
using System.IO;

namespace Plotter_b 
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Member values 0 to 10 are the Choropleth classes produced by intensity / 25 in
		/// Plot_Point, so the member order decides which colour each band of heights gets;
		/// inserting or reordering a member shifts every band.
		/// </summary>
		public enum Colours
		{
			White,
			Violet,
			BlueVioelet,
			Blue,
			Turquoise,
			Green,
			Yellow,
			Orange,
			OrangeRed,
			Red,
			Black
		}
		
		private System.Windows.Forms.PictureBox GraphPad;
		private System.Windows.Forms.Button plot_butn;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ComboBox comboBoxColour;
		private System.Windows.Forms.ComboBox comboBoxFunc;
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Same 500 by 500 size as GraphPad, with the plot centre at (250, 250); every plotted
        /// point is kept here so the image survives repaints and feeds saving, printing and the
        /// backing files.
        /// </summary>
        private Bitmap plot = new Bitmap(500, 500);
		private System.Windows.Forms.ComboBox comboBoxScale;
		private System.Windows.Forms.ToolTip toolTipPlotter;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.HelpProvider helpProviderPlotter;
		private System.Drawing.Printing.PrintDocument printPlot;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnCancel;
        private Label lblPlotType;
        private Label lblFunction;
        private Label lblIntensity;
        private Label lblScale;
        private ComboBox comboBoxIntensity;
        private Label lblPlotSpeed;
        private ComboBox comboBoxPlotSpeed;
		/// <summary>
		/// Set on the form's thread by Cancel and Exit and read by the plotting thread before each
		/// point; volatile so the worker sees the change rather than a cached value.
		/// </summary>
		private volatile bool stop_plot = false;
		/// <summary>
		/// Only one plotting thread is tracked; Plot and Exit both check IsAlive on it.
		/// </summary>
		private static System.Threading.Thread thrPlotting = null;

		
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            // The plot bitmap is disposed whether or not disposing is true.
            plot.Dispose();
            base.Dispose(disposing);
        }
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.GraphPad = new System.Windows.Forms.PictureBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.plot_butn = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.comboBoxColour = new System.Windows.Forms.ComboBox();
			this.comboBoxFunc = new System.Windows.Forms.ComboBox();
			this.comboBoxScale = new System.Windows.Forms.ComboBox();
			this.toolTipPlotter = new System.Windows.Forms.ToolTip(this.components);
			this.buttonHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.helpProviderPlotter = new System.Windows.Forms.HelpProvider();
			this.printPlot = new System.Drawing.Printing.PrintDocument();
            this.lblPlotType = new System.Windows.Forms.Label();
            this.lblFunction = new System.Windows.Forms.Label();
            this.lblIntensity = new System.Windows.Forms.Label();
            this.lblScale = new System.Windows.Forms.Label();
            this.comboBoxIntensity = new System.Windows.Forms.ComboBox();
            this.lblPlotSpeed = new System.Windows.Forms.Label();
            this.comboBoxPlotSpeed = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			this.SuspendLayout();
			// 
			// GraphPad
			// 
			this.GraphPad.BackColor = System.Drawing.Color.White;
			this.GraphPad.Location = new System.Drawing.Point(24, 40);
			this.GraphPad.Name = "GraphPad";
			this.GraphPad.Size = new System.Drawing.Size(500, 500);
			this.GraphPad.TabIndex = 0;
			this.GraphPad.TabStop = false;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 683);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanel1,
																						 this.statusBarPanel2});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(552, 22);
			this.statusBar.TabIndex = 1;
			this.statusBar.Text = "Plotter";
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Text = "Welcome to OrbPlotter v 1.1";
			this.statusBarPanel1.Width = 250;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.Text = "Plotter ready";
			this.statusBarPanel2.Width = 200;
			// 
			// plot_butn
			// 
			this.plot_butn.Location = new System.Drawing.Point(16, 8);
			this.plot_butn.Name = "plot_butn";
			this.plot_butn.Size = new System.Drawing.Size(104, 23);
			this.plot_butn.TabIndex = 3;
			this.plot_butn.Text = "Plot";
			this.plot_butn.Click += new System.EventHandler(this.plot_butn_Click);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(432, 648);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(104, 23);
			this.btnExit.TabIndex = 6;
			this.btnExit.Text = "Exit";
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(312, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(104, 23);
			this.btnSave.TabIndex = 7;
			this.btnSave.Text = "Save Image";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// comboBoxColour
			// 
			this.comboBoxColour.Items.AddRange(new object[] {
																"Greyscale",
																"Inverse Greyscale",
																"Red-blue",
																"Choropleth",
																"RGB"});
			this.comboBoxColour.Location = new System.Drawing.Point(160, 584);
			this.comboBoxColour.Name = "comboBoxColour";
			this.comboBoxColour.Size = new System.Drawing.Size(120, 24);
			this.comboBoxColour.TabIndex = 8;
			this.comboBoxColour.Text = "Greyscale";
			this.toolTipPlotter.SetToolTip(this.comboBoxColour, "Plot type");
			// 
			// comboBoxFunc
			// 
			this.comboBoxFunc.Items.AddRange(new object[] {
															  "Test",
															  "1s",
															  "2s",
															  "3s",
															  "2p",
															  "3p",
															  "3d (m = 0)",
															  "3d (m = 1)",
															  "3d (m = 2)",
															  "Sine wave",
															  "Diffraction",
															  "Diffraction 2",
															  "Diffraction 3",
															  "Interference"});
			this.comboBoxFunc.Location = new System.Drawing.Point(16, 584);
			this.comboBoxFunc.Name = "comboBoxFunc";
			this.comboBoxFunc.Size = new System.Drawing.Size(120, 24);
			this.comboBoxFunc.TabIndex = 9;
			this.comboBoxFunc.Text = "Test";
			// 
			// comboBoxScale
			// 
			this.comboBoxScale.Items.AddRange(new object[] {
															   "x 0.1",
															   "x 0.5",
															   "x 0.75",
															   "x 1",
															   "x 1.5",
															   "x 2",
															   "x 5",
															   "x 10",
															   "Default"});
			this.comboBoxScale.Location = new System.Drawing.Point(296, 584);
			this.comboBoxScale.Name = "comboBoxScale";
			this.comboBoxScale.Size = new System.Drawing.Size(120, 24);
			this.comboBoxScale.TabIndex = 10;
			this.comboBoxScale.Text = "Default";
			this.toolTipPlotter.SetToolTip(this.comboBoxScale, "Size of plot in window, default = 1");
			// 
			// buttonHelp
			// 
			this.buttonHelp.Location = new System.Drawing.Point(432, 8);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(104, 23);
			this.buttonHelp.TabIndex = 12;
			this.buttonHelp.Text = "Help";
			this.toolTipPlotter.SetToolTip(this.buttonHelp, "Opens help file");
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(432, 584);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(104, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Cancel!";
			this.toolTipPlotter.SetToolTip(this.btnCancel, "Cancels plotting");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new System.Drawing.Point(192, 8);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(104, 23);
			this.btnPrint.TabIndex = 13;
			this.btnPrint.Text = "Print";
			this.toolTipPlotter.SetToolTip(this.btnPrint, "Prints the plot!");
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// helpProviderPlotter
			// 
			this.helpProviderPlotter.HelpNamespace = "OrbPlotterHelpFile.htm";
            // 
            // lblPlotType
            // 
            this.lblPlotType.Location = new System.Drawing.Point(160, 560);
            this.lblPlotType.Name = "lblPlotType";
            this.lblPlotType.TabIndex = 15;
            this.lblPlotType.Text = "Plot Type";
            // 
            // lblFunction
            // 
            this.lblFunction.Location = new System.Drawing.Point(16, 560);
            this.lblFunction.Name = "lblFunction";
            this.lblFunction.TabIndex = 16;
            this.lblFunction.Text = "Function";
            // 
            // lblIntensity
            // 
            this.lblIntensity.Location = new System.Drawing.Point(160, 624);
            this.lblIntensity.Name = "lblIntensity";
            this.lblIntensity.TabIndex = 17;
            this.lblIntensity.Text = "Plot Intensity";
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(296, 560);
            this.lblScale.Name = "lblScale";
            this.lblScale.TabIndex = 18;
            this.lblScale.Text = "Scale";
            // 
            // comboBoxIntensity
            // 
            this.comboBoxIntensity.Items.AddRange(new object[] {
                                                                "0.1 x",
                                                                "0.5 x",
                                                                "1 x",
                                                                "2 x ",
                                                                "10 x"});
            this.comboBoxIntensity.Location = new System.Drawing.Point(160, 648);
            this.comboBoxIntensity.Name = "comboBoxIntensity";
            this.comboBoxIntensity.Size = new System.Drawing.Size(120, 24);
            this.comboBoxIntensity.TabIndex = 19;
            this.comboBoxIntensity.Text = "Default";
            // 
            // lblPlotSpeed
            // 
            this.lblPlotSpeed.Location = new System.Drawing.Point(296, 624);
            this.lblPlotSpeed.Name = "lblPlotSpeed";
            this.lblPlotSpeed.TabIndex = 20;
            this.lblPlotSpeed.Text = "Plot Speed";
            // 
            // comboBoxPlotSpeed
            // 
            this.comboBoxPlotSpeed.Items.AddRange(new object[] {
                                                               "Slow",
                                                               "Medium",
                                                               "Fast"});
            this.comboBoxPlotSpeed.Location = new System.Drawing.Point(296, 648);
            this.comboBoxPlotSpeed.Name = "comboBoxPlotSpeed";
            this.comboBoxPlotSpeed.Size = new System.Drawing.Size(120, 24);
            this.comboBoxPlotSpeed.TabIndex = 21;
            this.comboBoxPlotSpeed.Text = "Slow";
            // 
            // Form1
            // 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(552, 705);
            this.Controls.Add(this.comboBoxPlotSpeed);
            this.Controls.Add(this.lblPlotSpeed);
            this.Controls.Add(this.comboBoxIntensity);
            this.Controls.Add(this.lblScale);
            this.Controls.Add(this.lblIntensity);
            this.Controls.Add(this.lblFunction);
            this.Controls.Add(this.lblPlotType);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.comboBoxScale);
			this.Controls.Add(this.comboBoxFunc);
			this.Controls.Add(this.comboBoxColour);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.plot_butn);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.GraphPad);
			this.Name = "Form1";
			this.Text = "OrbPlotter";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}
		
		

        /// <summary>
        /// Runs on the plotting thread. Rings r = 0..199 are drawn in order, each swept in 360 *
        /// nInc steps of 1/nInc degree, so Slow (nInc 10) gives 3600 points per ring and Fast (nInc
        /// 2) gives 720; a full Slow plot makes 720,000 blocking Invoke calls.
        /// </summary>
        private void Function_Plot()
        {
			// Whatever touches the bitmap or a control runs on the form's thread through Invoke,
			// so the box never paints the bitmap while this worker thread writes to it.
			Invoke(new MethodInvoker(delegate
			{
				//Clear the Plot Drawing
				for (int x = 0; x <= 499; x++)
				{
					// A pixel-by-pixel clear of 250,000 pixels runs on the form's thread, before any
					// drawing.
					for (int y = 0; y <= 499; y++)
					{
						plot.SetPixel(x, y, Color.FromArgb(255, 255, 255));
					}
				}
			
				//we will also clear the backing store of the plot so that if they change something the graph will go blank
				try
				{
					// Test.bmp is rewritten with the just-cleared bitmap, so it holds a blank
					// image while the new plot is drawn.
					if (File.Exists(@"C:\\OrbPlot\\Test.bmp") )
						File.Delete(@"C:\\OrbPlot\\Test.bmp");
				
					plot.Save(@"C:\\OrbPlot\\Test.bmp", plot.RawFormat); 
				
				}
				catch
				{
					// A backing store that cannot be written is reported when the finished plot is
					// saved to it.
				}
				finally
				{
				}
			
				// The white outline goes onto the box's surface only, not into plot.
				Graphics myGraphics = GraphPad.CreateGraphics(); 
				Pen myPen = new System.Drawing.Pen(System.Drawing.Color.White); 
						  
				//It draws the rectangle 
				myGraphics.DrawRectangle(myPen, 0, 0, 500, 500);
				myPen.Dispose();
				myGraphics.Dispose();
				// Showing the cleared bitmap blanks any earlier plot. Later SetPixel writes into
				// it do not repaint the box, which is why Plot_Point also draws each dot on
				// screen.
				GraphPad.Image = plot;
						
				statusBarPanel2.Text= "Plotting...";
			}));
			
			int nInc;
			// The combo boxes are read once, after the clear and before the loops, so changes made
			// during a plot take effect only on the next one.
			switch(comboBoxPlotSpeed.Text)
			{
				case "Slow":
					nInc = 10;
					break;
				case "Medium":
					nInc = 5;
					break;
				case "Fast":
					nInc = 2;
					break;
				default:
					nInc = 5;
					break;
			}
			
			// Intensity multiplies height before clamping. The item "2 x " has a trailing space
			// that Trim removes so it matches "2 x", and "Default" is the box's initial text
			// rather than one of its items.
			double dScale;
			//Get Scale
			switch(comboBoxIntensity.Text.Trim())
			{
					
				case "Default":
					dScale = 1;
					break;
				case "0.1 x":
					dScale = 0.1;
					break;
				case "0.5 x":
					dScale = 0.5;
					break;
				case "1 x":
					dScale = 1;
					break;
				case "2 x":
					dScale = 2;
					break;
				case "10 x":
					dScale = 10;
					break;
				default:
					dScale = 1;
					break;
			}
			
			// Scale enlarges each c_param below, which divides r, so x 2 stretches a pattern to
			// twice its radius on screen and x 0.5 shrinks it; unmatched text falls back to 1.
			double scale;
			switch (comboBoxScale.Text)
			{
				case "Default":
					scale = 1;
					break;
				case "x 0.1":
				{
					scale = 0.1;
					break;
				}
				case "x 0.5":
				{
					scale = 0.5;
					break;
				}
				case "x 0.75":
				{
					scale = 0.75;
					break;
				}
				case "x 1":
				{
					scale = 1;
					break;
				}
				case "x 1.5":
				{
					scale = 1.5;
					break;
				}
				case "x 2":
				{
					scale = 2;
					break;
				}
				case "x 5":
				{
					scale = 5;
					break;
				}
				case "x 10":
				{
					scale = 10;
					break;
				}
				default:
					scale = 1;
					break;
			}
			
			double height = 0;
			// r stops at 199 so that 250 plus or minus the rounded radius stays inside the
			// 500-pixel bitmap.
			for (int r = 0; r < 200; r++)
			{
				for (int theta = 0; theta < (360 * nInc); theta++)
				{
					// The function text is compared again on every point, though it cannot change
					// the chosen branch mid-plot in practice; text matching no branch gives a flat
					// height of 100.
					if (comboBoxFunc.Text == "1s")
					{
						double c_param = 40 * scale;
						double r_temp = (r / c_param);

						// With scale 1, r = 40 gives r_temp = 1 and height = 1250 * e^-2, about
						// 169.
						height = dScale * 50 * 25 * (r_temp * r_temp) * System.Math.Exp(-r_temp) * System.Math.Exp(-r_temp);
					}
					
					else if (comboBoxFunc.Text == "2s")
					{
						double c_param = 10 * scale;
						double r_temp = (r / c_param);
						
						height = dScale * 25 * 25 * (r_temp * r_temp) * 
							((1 - 0.5 * r_temp) * System.Math.Exp(-r_temp / 2)) *
							((1 - 0.5 * r_temp) * System.Math.Exp(-r_temp / 2));
					}
					
					else if (comboBoxFunc.Text == "3s")
					{
						double c_param = 7.5 * scale;
						double r_temp = (r / c_param);
						
						double fRadial = (1 - (2 * r_temp / 3) + 
						   2 * r_temp * r_temp / 27) *  
							System.Math.Exp(-1 * r_temp / 3);
						double fAngular = 1 / System.Math.Sqrt(4 * System.Math.PI);
						height = dScale * 2 * 55 * 25 * (r_temp * r_temp) * 
							System.Math.Pow(fRadial * fAngular, 2);
					}
					
					else if (comboBoxFunc.Text == "2p")
					{
						double c_param = 15 * scale;
						double r_temp = (r / c_param);
						
						// The cos squared factor makes this pattern zero at theta = 90 and 270
						// degrees, which lie on the vertical line through the centre on screen.
						height = dScale * 8 * 25 * (r_temp * r_temp) * 
							(r_temp * System.Math.Exp(-r_temp / 2)) * 
							(r_temp * System.Math.Exp(-r_temp / 2)) * 
							(0.4886 * System.Math.Cos((double)theta / nInc * (System.Math.PI / 180)))
							* (0.4886 * System.Math.Cos((double)theta / nInc * (System.Math.PI / 180)));
					}
					
					else if (comboBoxFunc.Text == "3p")
					{
						double c_param = 7 * scale;
						double r_temp = (r / c_param);
						double n1 = r_temp  *  (r_temp - (r_temp * r_temp / 
							 6)) *  System.Math.Exp(-r_temp / 3);
						double a = System.Math.Sqrt(3 / (4 * System.Math.PI));
						height = dScale * 2 * 2 * 20 * 4 * 
							System.Math.Pow(a * n1 * System.Math.Cos((double)theta / nInc * (System.Math.PI / 180)),
							2);
					}
					
					else if (comboBoxFunc.Text == "3d (m = 0)")
					{
						double c_param = 8 * scale;
						double r_temp = (r / c_param);
						// The (3 cos^2 - 1) factor vanishes near 54.7 degrees from the horizontal
						// axis, giving dark cones between the lobes.
						height = dScale * 0.45 * (r_temp * r_temp) *
							 System.Math.Pow((r_temp * r_temp) * System.Math.Exp(-r_temp / 3) 
							 * System.Math.Sqrt(5 / (4 * 4 * System.Math.PI)) *
							(3 * System.Math.Pow(System.Math.Cos((double)theta / nInc * (System.Math.PI / 180)),2) - 1), 2);
					}
					
					else if (comboBoxFunc.Text == "3d (m = 2)")
					{
						double c_param = 8 * scale;
						double r_temp = (r / c_param);
						height = dScale * 5 * 0.45 * (r_temp * r_temp) *
							System.Math.Pow(r_temp * r_temp * System.Math.Exp(-r_temp / 3) 
							* System.Math.Sqrt(15 / (8 * 4 * System.Math.PI)) *
							(System.Math.Pow(System.Math.Sin((double)theta / nInc * (System.Math.PI / 180)),2)),2);
					}
					
					else if (comboBoxFunc.Text == "3d (m = 1)")
					{
						double c_param = 8 * scale;
						double r_temp = (r / c_param);
						height = dScale * 3 * 0.45 * (r_temp * r_temp) *
							System.Math.Pow(r_temp * r_temp * System.Math.Exp(-r_temp / 3) 
							* System.Math.Sqrt(15 / (2 * 4 * System.Math.PI)) *
							(System.Math.Cos((double)theta / nInc * (System.Math.PI / 180)))
							* (Math.Sin((double)theta / nInc * (System.Math.PI / 180))), 2);
					}
					
					else if (comboBoxFunc.Text == "Sine wave")
					{
						double c_param = 1 * scale;
						double r_temp = (r / c_param);
						height = dScale * 10 * 25 * Math.Sin(r_temp*(Math.PI/180)*2 + (Math.PI/2));
					}
					
					else if (comboBoxFunc.Text == "Diffraction")
					{
						double c_param = 0.4 * scale;
						double r_temp = (r / c_param); 
						// The tiny constant keeps the division finite at r_temp = 0, and that
						// point is forced to 255 just after. With c_param 0.4 the sine first
						// reaches zero at r_temp = 180, that is r = 72 pixels.
						height = dScale * 300 * Math.Pow((Math.Sin(r_temp*(Math.PI/180)) /(r_temp*(Math.PI/180)+.000001)),2) ;
						//if its at infinity just put it white!
						if (r_temp == 0)
							height = 255;
					}
					
					else if (comboBoxFunc.Text == "Diffraction 2")
					{
						double c_param = 7 * scale;
						double r_temp = (r / c_param); 
						
						double mybessel = 0;
						//if its at infinity just put it white!
						if (r_temp == 0)
							height = 255;
						else
						{
							height = 0;
							// Sums 45 terms of (-1)^k (x/2)^(2k+1) / (k! (k+1)!), with myfac1 = k!
							// and myfac2 = (k+1)!, both rebuilt from scratch by the inner loops
							// for every k.
							for (int k = 0; k<=44; k++)
							{
								double myfac1 = 1;
								double myfac2 = 1;
								for (int  j = k; j >= 0  ; j--)
								{
									int divfact;
									if (j <= 0)
										divfact = 1;
									else
										divfact = j;
									myfac1 = myfac1 * divfact;
								}

								for (int  j = k+1; j >= 0  ; j--)
								{
									
									int divfact;
									if (j <= 0)
										divfact = 1;
									else
										divfact = j;
									myfac2 = myfac2 * divfact;
								}
								if (myfac1 <= 0)
									myfac1 = 1;

								if (myfac2 <= 0)
								myfac2 = 1;
								
								mybessel = mybessel + Math.Pow(-1, k) *( 1 / (myfac1 * myfac2) ) * Math.Pow(r_temp/2,2*k+1);
							}
							
							// The series starts with x/2, so doubling and dividing by r_temp gives
							// a value near 1 close to the centre; squared and times 255, the
							// centre is the brightest point, matching the 255 set for r_temp = 0.
							mybessel = mybessel * 2;
							mybessel = mybessel / (r_temp);
						
							height = Math.Pow(mybessel,2);
						
							height = (height * 255);
						}
					}
					
					else if (comboBoxFunc.Text == "Diffraction 3")
					{
						double c_param = 7 * scale;
						double r_temp = (r / c_param); 
						
						double mybessel = 0;
						//if its at infinity just put it white!
						if (r_temp == 0)
							height = 255;
						else
						{
							height = 0;
							// The result is shaped exactly as in Diffraction 2: doubled, divided
							// by r_temp, squared and scaled by 255.
							mybessel = SpecialFunction.j1(r_temp);
							
							mybessel = mybessel * 2;
							mybessel = mybessel / (r_temp);
						
							height = Math.Pow(mybessel,2);
						
							height = (height * 255);
						}
					}
					
					else if (comboBoxFunc.Text == "Interference")
					{
						double c_param = 0.1 * scale;
						double r_temp = (r / c_param); 
					
						// Unlike most functions this ignores the intensity setting. Negative sums
						// of the two sines clamp to 0 below, and exp(-r_temp/1000) damps the
						// amplitude slowly with radius.
						height = 200 * (Math.Sin(r_temp*(Math.PI/180)*2 + (Math.PI/4)) + Math.Sin(1.2 * r_temp*(Math.PI/180) + (Math.PI/4))) * Math.Exp(-r_temp/1000);

					}
					else if (comboBoxFunc.Text == "Test")
					{
						double c_param = 0.4 * scale;
						double r_temp = (r / c_param); 
						// Same formula as Diffraction, without the intensity factor.
						height = 300 * Math.Pow((Math.Sin(r_temp*(Math.PI/180)) /(r_temp*(Math.PI/180)+.000001)),2) ;
						if (r_temp == 0)
							height = 255;
					}
					else
					{
						height = 100;
					}
					
					//bounds
					if (height <= 0)
						height = 0;
					if (height >= 255)
						height = 255;

					double newt = (double)theta / nInc;
					// Returning here skips the final Invoke, so a stopped plot is not written to
					// OrbPlot.bmp and its status text is left to whoever set stop_plot.
					if (stop_plot) 
						return;
					// Invoke blocks this thread until the point is drawn on the form's thread, so
					// points appear in order and only one thread writes the bitmap.
					Invoke(new Action<Point, double>(Plot_Point), PlanePolar_Cartesian(r, newt), height);
				}
			}
			// Reached only after every point has been drawn.
			Invoke(new MethodInvoker(delegate
			{
				//save it to backing store
				if (System.IO.File.Exists(@"C:\\OrbPlot\\OrbPlot.bmp") )
					System.IO.File.Delete(@"C:\\OrbPlot\\OrbPlot.bmp");
			
				try
				{
					plot.Save(@"C:\\OrbPlot\\OrbPlot.bmp", plot.RawFormat); 
				}
				catch (Exception err)
				{
					MessageBox.Show("The plot could not be saved to its backing store: " + err.Message);
				}
				finally
				{
				}
				GraphPad.Image = plot;
				statusBarPanel2.Text = "Plotter ready";
			}));
        }

        /// <summary>
        /// theta is in degrees and (250, 250) is the origin; Convert.ToInt32 rounds to nearest,
        /// ties to even. Screen y grows downward, so r = 100, theta = 90 gives (250, 350), below
        /// the centre.
        /// </summary>
        private Point PlanePolar_Cartesian(double r, double theta)
        {
			int a;
			int b; 
			double radians = theta * (Math.PI / 180);
			a = System.Convert.ToInt32(r * System.Math.Cos(radians)) + 250; 
			b = System.Convert.ToInt32(r * System.Math.Sin(radians)) + 250; 
			
			return new Point(a, b);
        }
		
        /// <summary>
        /// Each point is written twice: a 1 by 1 bitmap is drawn straight onto the box for
        /// immediate display, and the same colour is set in plot for repaints, saving and printing.
        /// Height arrives already clamped to 0..255.
        /// </summary>
        private void Plot_Point(Point toplot, double height)
        {
			int intensity = System.Math.Abs((int)height);
			
			Graphics g = GraphPad.CreateGraphics();
			Bitmap dot = new Bitmap(1, 1);
			if (comboBoxColour.Text == "Red-blue")
			{
				dot.SetPixel(0, 0, Color.FromArgb(intensity, 0, (255 - intensity)));
				plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(intensity, 0,  (255 - intensity)));
			}
			else if (comboBoxColour.Text == "RGB")
			{
				int green;
				// Green climbs to 250 at intensity 125, then falls: intensity 126 gives 129, and
				// 255 gives 0.
				if (intensity <= 125)
					green = intensity * 2;
				else if (intensity > 125)
					green = (255 - intensity);
				else
					green = 0;
			
				dot.SetPixel(0, 0, Color.FromArgb(intensity, (green), (255 - intensity)));
				plot.SetPixel(toplot.X, toplot.Y, 
					Color.FromArgb(intensity, (green), (255 - intensity)));
			}
			else if (comboBoxColour.Text == "Inverse Greyscale")
			{
				dot.SetPixel(0, 0, Color.FromArgb(intensity, intensity, intensity));
				plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(intensity, intensity, intensity));
			}
			else if (comboBoxColour.Text == "Greyscale")
			{
				// High heights come out dark here, the reverse of Inverse Greyscale.
				dot.SetPixel(0, 0, Color.FromArgb((255- intensity), (255- intensity), (255- intensity)));
				plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb((255- intensity), (255- intensity), (255- intensity)));
			}
			else if (comboBoxColour.Text == "Choropleth")
			{			
				// intensity / 25 gives the 11 classes 0 to 10, one colour each. Class 0 draws white
				// on screen only, leaving plot as it is.
				switch((Colours)(intensity / 25))
				{
					case Colours.White:
						dot.SetPixel(0, 0, Color.FromArgb(255, 255, 255));
						break;
					case Colours.Violet:
						dot.SetPixel(0, 0, Color.FromArgb(238, 130, 238));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(238, 130, 238));
						break;
					case Colours.BlueVioelet:
						dot.SetPixel(0, 0, Color.FromArgb(138, 43, 226));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(138, 43, 226));
						break;
					case Colours.Blue:
						dot.SetPixel(0, 0, Color.FromArgb(0, 0, 255));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(0, 0, 255));
						break;
					case Colours.Turquoise:
						dot.SetPixel(0, 0, Color.FromArgb(64, 224, 208));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(64, 224, 208));
						break;
					case Colours.Green:
						dot.SetPixel(0, 0, Color.FromArgb(0, 128, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(0, 128, 0));
						break;
					case Colours.Yellow:
						dot.SetPixel(0, 0, Color.FromArgb(255, 255, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(255, 255, 0));
						break;
					case Colours.Orange:
						dot.SetPixel(0, 0, Color.FromArgb(255, 165, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(255, 165, 0));
						break;
					case Colours.OrangeRed:
						dot.SetPixel(0, 0, Color.FromArgb(255, 69, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(255, 69, 0));
						break;
					case Colours.Red:
						dot.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(255, 0, 0));
						break;
					case Colours.Black:
						dot.SetPixel(0, 0, Color.FromArgb(0, 0, 0));
						plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(0, 0, 0));
						break;
				}
				
			}
			else
			{
				// Plot-type text matching none of the names gets greyscale in 11 levels: intensity
				// 137 becomes class 5, drawn as grey 125.
				intensity = intensity / 25;
				dot.SetPixel(0, 0, Color.FromArgb(intensity * 25, intensity * 25, intensity * 25));
				plot.SetPixel(toplot.X, toplot.Y, Color.FromArgb(intensity * 25, intensity * 25, intensity * 25));
			}
			g.DrawImageUnscaled(dot, toplot.X, toplot.Y);
			dot.Dispose();
			g.Dispose();
        }   
		
		private void plot_butn_Click(object sender, System.EventArgs e)
		{
			// A press while a plot is still running is ignored, so two threads never draw at once.
			if (thrPlotting != null && thrPlotting.IsAlive)
				return;
			// Cleared before the thread starts, or a stop left over from a cancel would end the
			// new plot at its first point.
			stop_plot = false;
			
			thrPlotting = new Thread( new ThreadStart(Function_Plot) );
			
			// A background thread does not keep the process alive once the form has closed.
			thrPlotting.IsBackground = true;
			thrPlotting.Start();

		}
		
		private void btnExit_Click(object sender, System.EventArgs e)
		{
			// A running plot is stopped, its pending point drawn, before its bitmap goes.
			stop_plot = true;
			// The worker may be blocked in Invoke waiting for this thread, so messages are pumped
			// here instead of joining; a plain wait would leave both threads stuck.
			while (thrPlotting != null && thrPlotting.IsAlive)
				Application.DoEvents();
			plot.Dispose(); //Get rid of plot bitmap
			this.Close(); //Close form
		}
		
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Displays a SaveFileDialog so the user can save the plot image. 
			SaveFileDialog saveFileDialog = new SaveFileDialog(); 
			saveFileDialog.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp|Gif Image|*.gif" ;
			saveFileDialog.Title = "Save an Image File"; 
			saveFileDialog.ShowDialog(); 
			// If the file name is not an empty string open it for saving. 
			if(saveFileDialog.FileName != "")
			{ 
				// Saves the Image via a FileStream created by the OpenFile method. 
				System.IO.FileStream fs = 
					(System.IO.FileStream)saveFileDialog.OpenFile() ; 
				// Saves the Image in the appropriate Format 
				switch(saveFileDialog.FilterIndex) 
				{ 
					// FilterIndex is 1-based and follows the filter string's order: 1 JPEG, 2 BMP,
					// 3 GIF.
					case 1 :
						plot.Save(fs, ImageFormat.Jpeg); 
						break; 
					case 2 :
						plot.Save(fs, ImageFormat.Bmp); 
						break; 
					case 3 :
						plot.Save(fs, ImageFormat.Gif); 
						break; 
				} 

				fs.Close(); 
			}
		}
		
		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			//Displays Help using the help provider's file
			Help.ShowHelp(this, helpProviderPlotter.HelpNamespace );
		}
		
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			PrintDialog printDialog1 = new PrintDialog();
			// The dialog edits printPlot's printer settings, which Print then uses.
			printDialog1.Document = printPlot;
			
			if (printDialog1.ShowDialog() == DialogResult.OK)
			{
				printPlot.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printPlot_PrintPage);
				printPlot.Print();
			}
		}
		
		private void printPlot_PrintPage (System.Object sender,
			System.Drawing.Printing.PrintPageEventArgs e)
		{
			
			int pageWidth = e.PageBounds.Width;
			// Draws the plot at 500 by 500, 100 units from the top, with its left edge 275 units
			// left of the page middle; on a page 850 wide that puts it at x = 150.
			e.Graphics.DrawImage(plot, pageWidth/2 - 275, 100, 500, 500);
		
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The status text serves as the running flag: Function_Plot sets "Plotting..." when it
			// starts and "Plotter ready" when it finishes.
			if (statusBarPanel2.Text == "Plotter ready")
				MessageBox.Show("No plot in progress - plotter ready!");
			else  
			{
				try
				{
					// While this modal box is open, its message loop keeps serving the worker's
					// Invoke calls, so plotting goes on until Yes is chosen.
					DialogResult pchoice = MessageBox.Show("Are you sure you want to cancel the plot?", "Cancel Plot?", 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			
					if (pchoice == DialogResult.No)
						return;
					// The worker stops before its next point and then skips its closing step, so
					// the status is reset here instead.
					stop_plot = true;
					statusBarPanel2.Text = "Plotter ready";
				}
				catch
				{
				}
			}
		}
		
		/// <summary>
		/// The icon file is looked up by relative path, in the process's current directory.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			//Icon for the form
			System.Drawing.Icon ico = new System.Drawing.Icon("OPIconSmall.ico");                    
			this.Icon = ico;
		}
	}
}
