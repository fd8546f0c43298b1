/*
 * Shows the help page in an HTMLViewer that fills the form. The constructor loads the help HTML
 * from the common path, jumps to the anchor named by ShowFrom, and sets NextAnchorNum to the
 * numbered anchor where that section starts. After that, the viewer's Up and Down keys go to
 * imageLabel1_KeyDown, which steps NextAnchorNum through the numbered anchors and jumps to each
 * one. Done closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ImageLabelControl;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for Help.
	/// </summary>
	public class frmHelp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miDone;
		private ImageLabelControl.ImageLabel imageLabel1;

		// mod 3
		private int NextAnchorNum = 1;

		private BriroLixLogic.Classes.HTMLViewer htmlViewer;
		/// <summary>
		/// Only the file name is kept here; GlobalXmlFunctions.GetCommonPath turns it into a full
		/// path when the page is read.
		/// </summary>
		private string kHelpFileName = "WMHelp.html";

		public frmHelp(string ShowFrom)
		{
			InitializeComponent();

			this.miDone.Text = GlobalFunctions.GetResourceString("strDone");
			
			// WM2003-3916 - August 2008 - fix some translation problems within our application
			this.Text = GlobalFunctions.GetResourceString("strMelteRex");

			this.htmlViewer = new BriroLixLogic.Classes.HTMLViewer();
			this.htmlViewer.Parent = this;
			this.htmlViewer.Width  = Screen.PrimaryScreen.WorkingArea.Width;
			this.htmlViewer.Height = Screen.PrimaryScreen.WorkingArea.Height;
			this.htmlViewer.Dock = DockStyle.Fill;
			// Key presses in the viewer go to the same handler as the hidden label, so the arrow
			// keys step anchors while the viewer has focus.
			this.htmlViewer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.imageLabel1_KeyDown);

			// GetHtmlResource writes htmlViewer.PrNumOfAnchors, so it has to run after the viewer
			// is created above, and the first anchor jump comes after Source is set.
			this.htmlViewer.Source = GetHtmlResource();
			htmlViewer.JumpToAnchor(ShowFrom);
		
			// mod 3
			switch (ShowFrom)
			{
				// Maps each section to its first numbered anchor for key stepping. A name not
				// listed here leaves NextAnchorNum at 1, and Measurements and Clothing both start
				// at 29.
				case "Clocks" :
					NextAnchorNum = 1;
					break;
				case "WeatherServices" :
					NextAnchorNum = 6;
					break;
				case "WorldMap" :
					NextAnchorNum = 11;
					break;
				case "FlightStatus" :
					NextAnchorNum = 14;
					break;
				case "WeatherMap" :
					NextAnchorNum = 18;
					break;
				case "Currency" :
					NextAnchorNum = 22;
					break;
				case "Measurements" :
					NextAnchorNum = 29;
					break;
				case "Clothing" :
					NextAnchorNum = 29;
					break;
				default :
					break;
			}
			this.ActiveControl = this.htmlViewer;
		}

		private string GetHtmlResource()
		{
		    // The whole file is read into one string that becomes the viewer's Source.
		    StreamReader sr = new StreamReader(GlobalXmlFunctions.GetCommonPath(this.kHelpFileName));
            string help_text = sr.ReadToEnd();
            sr.Close();

			// mod 3 
			htmlViewer.PrNumOfAnchors = 29;

			return help_text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDone = new System.Windows.Forms.MenuItem();
			this.imageLabel1 = new ImageLabelControl.ImageLabel();
			this.mainMenu1.MenuItems.Add(this.miDone);
			// 
			// miDone
			// 
			this.miDone.Text = "miDone";
			this.miDone.Click += new System.EventHandler(this.miDone_Click);
			// 
			// imageLabel1
			// 
			this.imageLabel1.BackGroundImage = null;
			this.imageLabel1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabel1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.imageLabel1.Location = new System.Drawing.Point(40, 8);
			this.imageLabel1.Size = new System.Drawing.Size(75, 23);
			this.imageLabel1.Text = "imageLabel1";
			this.imageLabel1.Visible = false;
			this.imageLabel1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.imageLabel1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.imageLabel1_KeyDown);
			this.Controls.Add(this.imageLabel1);
			this.Menu = this.mainMenu1;
			this.Text = "frmHelp";

		}
		#endregion

		private void miDone_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		//mod 3

		private void imageLabel1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				// Stepping stays within 0 to PrNumOfAnchors (29). At 29, Down does not raise the
				// number but still jumps to anchor 29 again.
				if (NextAnchorNum < htmlViewer.PrNumOfAnchors)
				{
					NextAnchorNum++;
				}
				htmlViewer.JumpToAnchor(NextAnchorNum.ToString());
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				// Up goes from 1 to 0, and at 0 it stays there and jumps to anchor 0 again.
				if(NextAnchorNum > 0)
				{
					NextAnchorNum--;
				}
				htmlViewer.JumpToAnchor(NextAnchorNum.ToString());
			}
		}
	}
}
