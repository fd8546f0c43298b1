/*
 * Lets the user add the plugin to the home screen at a chosen position, or remove it. The
 * constructor picks the portrait or landscape layout, loads the shared background, fills the two
 * combo boxes and preselects the stored position. Load hides the parent form and makes this the
 * current form, and Closing shows the parent again and makes it current once more. Done passes the
 * choice to HomeScreenIntegration.SetHomescreenPosition, stores the zero-based position in the
 * globals only when that call reports success, saves the globals and closes the form. Painting
 * draws the background plus a border around each combo box, and frmHomeScreenX holds no state and
 * does nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ImageLabelControl;
using BriroLixLogic.HomeScreen;
using BriroLixLogic.General;

namespace BriroLix
{
	/// 
	/// Summary description for frmHomeScreen.
	/// 
	public class frmHomeScreenX
	{
		public frmHomeScreenX()
		{
		}
	}
	/// <summary>
	/// Both layout methods create the same controls and wire the same handlers, so every other
	/// method behaves the same whichever layout ran.
	/// </summary>
	public class frmHomeScreen : System.Windows.Forms.Form
	{
		// Members
		Form mParent = null;
		 

		// Other Controls
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mitDone;
		private System.Windows.Forms.MenuItem mitCancel;
		
		/// <summary>
		/// Zero-width text boxes whose only job is to redirect focus back to one of the combo
		/// boxes.
		/// </summary>
		private System.Windows.Forms.TextBox txtForLostFocus1;
		private System.Windows.Forms.TextBox txtForLostFocus2;
		// End

		private System.Drawing.Image m_BackgroungBmp = null;
	
		private ImageLabelControl.ImageLabel labelAddRemove;
		private System.Windows.Forms.ComboBox comboAddRemove;
		private ImageLabelControl.ImageLabel labelOrder;
		private ImageLabelControl.ImageLabel ilTitle;
		private System.Windows.Forms.ComboBox comboOrder;
		
		/// <summary>
		/// inParent may be null, in which case Load and Closing skip hiding and showing it.
		/// </summary>
		public frmHomeScreen(Form inParent)
		{
			mParent = inParent;

			// Portrait gives a 240x266 client area with 230-wide controls, and landscape gives
			// 320x180 with 310-wide controls at the same vertical positions.
			if (StaticStuff.IsPortrait)
				InitializeComponentPort();
			else
				InitializeComponentLand();

						
			// This image is loaded after the layout exists and before the labels use it as their
			// transparent backdrop. Paint draws it on every repaint, so it has to be set before
			// the first paint.
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);

 			this.ilTitle.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			this.mitDone.Text = GlobalFunctions.GetResourceString("strDone");
			this.mitCancel.Text = GlobalFunctions.GetResourceString("strCancel");
			// WM2003-3916 - August 2008 - fix some translation problems within our application
			this.Text = GlobalFunctions.GetResourceString("strMelteRex");

			this.ilTitle.SetTransparentImage(m_BackgroungBmp);

			this.labelAddRemove.SetTransparentImage(m_BackgroungBmp);
			this.labelAddRemove.Text = GlobalFunctions.GetResourceString("IDS_ON_HOMESCREEN");
			this.labelOrder.SetTransparentImage(m_BackgroungBmp);
			this.labelOrder.Text = GlobalFunctions.GetResourceString("IDS_HOMESCREEN_POSITION");

			// Add must stay at index 0 and Remove at index 1, because mitDone_Click treats
			// SelectedIndex 0 as adding and anything else as removing.
			comboAddRemove.Items.Add(GlobalFunctions.GetResourceString("IDS_ADD"));
			comboAddRemove.Items.Add(GlobalFunctions.GetResourceString("IDS_REMOVE"));
            // The items are the texts 1 to 19, so an item's index is its value minus one: index 4
            // shows 5.
            for (int i = 1; i < 20; i++)
            {
                comboOrder.Items.Add(i.ToString());
            }

            // PrPluginPosition holds that zero-based index. A negative stored value falls back to
            // index 4 (item 5), and after a removal it holds 0, so the next open preselects 1.
            int pos = GlobalFunctions.GetGlobals().PrPluginPosition;
            if (pos < 0)
                pos = 4;

			// Add is always preselected, whatever was stored last time.
			comboAddRemove.SelectedIndex = 0;
			comboOrder.SelectedIndex = pos;

			comboAddRemove.Focus();
		}

		/// <summary>
		/// Hides the parent while this form is open and makes this form current;
		/// frmHomeScreen_Closing undoes both.
		/// </summary>
		private void frmHomeScreen_Load(object sender, System.EventArgs e)
		{
			if (mParent != null)
			{
				mParent.Hide();
			}
			GlobalFunctions.currentForm = this;
		}

		/// 
		/// Clean up any resources being used.
		/// 



		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#region Windows Forms Designer generated code
		/// 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// 


		private void InitializeComponentLand()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitCancel = new System.Windows.Forms.MenuItem();
			this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
			this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
			this.labelAddRemove = new ImageLabelControl.ImageLabel();
			this.comboAddRemove = new System.Windows.Forms.ComboBox();
			this.labelOrder = new ImageLabelControl.ImageLabel();
			this.comboOrder = new System.Windows.Forms.ComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.mainMenu1.MenuItems.Add(this.mitDone);
			this.mainMenu1.MenuItems.Add(this.mitCancel);
			// 
			// mitDone
			// 
			this.mitDone.Text = "Done";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitCancel
			// 
			this.mitCancel.Text = "Cancel";
			this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
			// 
			// txtForLostFocus2
			// 
			this.txtForLostFocus2.Location = new System.Drawing.Point(2, 170);
			// Zero width keeps the box out of sight while it can still receive focus.
			this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
			// The two focus boxes are added just before comboAddRemove and just after comboOrder.
			// When focus moves past either combo box onto one of them, the handler sends it to the
			// other combo box, so focus cycles between the two.
			this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// txtForLostFocus1
			// 
			this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
			this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
			// 
			// labelAddRemove
			// 
			this.labelAddRemove.BackGroundImage = null;
			this.labelAddRemove.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.labelAddRemove.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.labelAddRemove.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.labelAddRemove.Location = new System.Drawing.Point(5, 30);
			this.labelAddRemove.Multiline = false;
			this.labelAddRemove.Size = new System.Drawing.Size(310, 23);
			this.labelAddRemove.Text = "ilAddRemove";
			this.labelAddRemove.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// comboAddRemove
			// 
			this.comboAddRemove.Location = new System.Drawing.Point(5, 55);
			this.comboAddRemove.Size = new System.Drawing.Size(310, 23);
			// 
			// labelOrder
			// 
			this.labelOrder.BackGroundImage = null;
			this.labelOrder.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.labelOrder.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.labelOrder.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.labelOrder.Location = new System.Drawing.Point(5, 90);
			this.labelOrder.Multiline = false;
			this.labelOrder.Size = new System.Drawing.Size(310, 23);
			this.labelOrder.Text = "ilOrder";
			this.labelOrder.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// comboOrder
			// 
			this.comboOrder.Location = new System.Drawing.Point(5, 115);
			this.comboOrder.Size = new System.Drawing.Size(310, 23);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(310, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmHomeScreen
			// 
			this.ClientSize = new System.Drawing.Size(320, 180);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.labelAddRemove);
			this.Controls.Add(this.labelOrder);
			this.Controls.Add(this.txtForLostFocus1);
			this.Controls.Add(this.comboAddRemove);
			this.Controls.Add(this.comboOrder);
			this.Controls.Add(this.txtForLostFocus2);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmHomeScreen_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHomeScreen_Closing);
			this.Load += new System.EventHandler(this.frmHomeScreen_Load);

		}

		private void InitializeComponentPort()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitCancel = new System.Windows.Forms.MenuItem();
			this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
			this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
			this.labelAddRemove = new ImageLabelControl.ImageLabel();
			this.comboAddRemove = new System.Windows.Forms.ComboBox();
			this.labelOrder = new ImageLabelControl.ImageLabel();
			this.comboOrder = new System.Windows.Forms.ComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.mainMenu1.MenuItems.Add(this.mitDone);
			this.mainMenu1.MenuItems.Add(this.mitCancel);
			// 
			// mitDone
			// 
			this.mitDone.Text = "Done";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitCancel
			// 
			this.mitCancel.Text = "Cancel";
			this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
			// 
			// txtForLostFocus2
			// 
			this.txtForLostFocus2.Location = new System.Drawing.Point(2, 170);
			this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// txtForLostFocus1
			// 
			this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
			this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
			// 
			// labelAddRemove
			// 
			this.labelAddRemove.BackGroundImage = null;
			this.labelAddRemove.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.labelAddRemove.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.labelAddRemove.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.labelAddRemove.Location = new System.Drawing.Point(5, 30);
			this.labelAddRemove.Multiline = false;
			this.labelAddRemove.Size = new System.Drawing.Size(230, 23);
			this.labelAddRemove.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// comboAddRemove
			// 
			this.comboAddRemove.Location = new System.Drawing.Point(5, 55);
			this.comboAddRemove.Size = new System.Drawing.Size(230, 23);
			// 
			// labelOrder
			// 
			this.labelOrder.BackGroundImage = null;
			this.labelOrder.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.labelOrder.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.labelOrder.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.labelOrder.Location = new System.Drawing.Point(5, 90);
			this.labelOrder.Multiline = false;
			this.labelOrder.Size = new System.Drawing.Size(230, 23);
			this.labelOrder.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// comboOrder
			// 
			this.comboOrder.Location = new System.Drawing.Point(5, 115);
			this.comboOrder.Size = new System.Drawing.Size(230, 23);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmHomeScreen
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.labelAddRemove);
			this.Controls.Add(this.labelOrder);
			this.Controls.Add(this.txtForLostFocus1);
			this.Controls.Add(this.comboAddRemove);
			this.Controls.Add(this.comboOrder);
			this.Controls.Add(this.txtForLostFocus2);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmHomeScreen_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHomeScreen_Closing);
			this.Load += new System.EventHandler(this.frmHomeScreen_Load);

		}
		#endregion

		#region Mem Vars


		#endregion

		private void mitCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void mitDone_Click(object sender, System.EventArgs e)
		{
			if(comboAddRemove.SelectedIndex == 0)
			{
				// The integration gets the one-based position while the globals keep the index;
				// choosing 5 (index 4) sends 5 and stores 4 if the call returns true.
				if(BriroLixLogic.HomeScreen.HomeScreenIntegration.SetHomescreenPosition(comboOrder.SelectedIndex+1))
					GlobalFunctions.GetGlobals().PrPluginPosition = comboOrder.SelectedIndex;
			}
			else
			{
				// Position 0 asks for removal, and on success the stored position also becomes 0.
				if(BriroLixLogic.HomeScreen.HomeScreenIntegration.SetHomescreenPosition(0))
					GlobalFunctions.GetGlobals().PrPluginPosition = 0;
			}

			// This save runs whether or not SetHomescreenPosition succeeded, so it writes the
			// globals as they now stand.
			GlobalXmlFunctions.WriteGlobalEntity();
            
            this.Close();              
		}

		private void frmHomeScreen_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//Set background
			e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);

			// Called on every repaint, not only the first one.
			GlobalFunctions.SendDestroyMessage();

			Pen pen = new Pen(Color.Black);
			Rectangle r;
			//Define border
			foreach(Control control in new Control[] {comboAddRemove, comboOrder})
			{
				r = control.Bounds;
				// Offsetting by -1 and growing by 1 puts the outline one pixel outside each edge.
				// A combo at (5,55) sized 310x23 gets the rectangle (4,54) 311x24, drawn from x 4
				// to 315, while the combo covers x 5 to 314.
				r.Offset(-1, -1);
				r.Width  += 1;
				r.Height += 1;
				e.Graphics.DrawRectangle(pen, r);
			}
			// The pen is created on every paint and disposed after both borders are drawn.
			pen.Dispose();
		}

		private void frmHomeScreen_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mParent != null)
			{
				// Brings the parent back and makes it current again, pairing with
				// frmHomeScreen_Load; with no parent, currentForm is left pointing at this form.
				mParent.Show();
				GlobalFunctions.currentForm = mParent;
			}
		}

		private void txtForLostFocus1_GotFocus(object sender, System.EventArgs e)
		{
			// Reached when focus moves back before comboAddRemove, and sends it on to comboOrder.
			comboOrder.Focus();
		}

		private void txtForLostFocus_GotFocus(object sender, System.EventArgs e)
		{
			// Reached when focus moves on past comboOrder, and sends it back to comboAddRemove.
			comboAddRemove.Focus();
		}
	}
}
