/*
 * Lets the user pick one city from a searchable combo box filled by
 * GlobalFunctions.GetCitiesArray, in a portrait or landscape layout chosen from
 * StaticStuff.IsPortrait. After construction PrSelectedCity can preselect an entry; once the form
 * has closed, PrIsDoneClicked and PrSelectedCity give the result. A one-shot timer hides the
 * optional parent 300 ms after Load. Closing shows the parent again and keeps
 * GlobalFunctions.currentForm on whichever form is in front.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using BriroLixLogic;
using BriroLixLogic.General;

namespace BriroLix {

	public class frmChangeCityX {
	}
	
	
	public class frmChangeCity : System.Windows.Forms.Form {

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miDone;
		private System.Windows.Forms.MenuItem miBack;
		/// <summary>
		/// Form hidden while the picker is up and shown on closing; when null, both steps are
		/// skipped.
		/// </summary>
		private Form mParentForm;
		/// <summary>
		/// Started in Load; its first tick, 300 ms later, hides the parent and stops the timer.
		/// </summary>
		private System.Windows.Forms.Timer hideParentTimer;
		private ImageLabelControl.ImageLabel ilTitle;
		public SearchComboBoxControl.SearchComboBox cbCity1;
		/// <summary>
		/// Bitmap for Paint and for the title label's transparency, fetched by
		/// StaticStuff.getSizeBoundImage.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;

		/// <summary>
		/// Plain flag for callers; this form only stores and returns it.
		/// </summary>
		public bool PrIsChangesCityRequestBeforeFullList {
			get {
				return mIsChangesCityRequestBeforeFullList;
			}
			set {
				mIsChangesCityRequestBeforeFullList = value;
			}
		}

		/// <summary>
		/// True only when the Done item closed the form; Back or any other close leaves it false.
		/// </summary>
		public bool PrIsDoneClicked {
			get {
				return mIsDone;
			}
		}
		
		public Form PrParentForm {
			get {
				return mParentForm;
			}
			set {
				mParentForm = value;
			}
		}
		
		/// <summary>
		/// Reads the item at the combo box's SelectedIndex, so typed text that matches no selection
		/// is not returned.
		/// </summary>
		public object PrSelectedCity {
			get {
				if (cbCity1.Items[cbCity1.SelectedIndex] != null) {
					return cbCity1.Items[cbCity1.SelectedIndex];
				}
				else {
					return null;
				}
			}
			// Compares each item's ToString with value.ToString(). If several match, the last one
			// stays selected; if none match, the earlier selection is kept. The combo text is then
			// rewritten from that item and the control repainted.
			set {
				for (int i = 0; i < cbCity1.Items.Count; i++) {
					if (cbCity1.Items[i].ToString() == value.ToString()) {
						cbCity1.SelectedIndex = i;
					}
				}
				
				cbCity1.Text = cbCity1.Items[cbCity1.SelectedIndex].ToString();
				cbCity1.Invalidate();
			}
		}

		/// <summary>
		/// Set only by miDone_Click and cleared again in Load.
		/// </summary>
		private bool mIsDone = false;
		private bool mIsChangesCityRequestBeforeFullList = false;
			
		/// <summary>
		/// Builds the layout first, since ilTitle, the menu items and cbCity1 exist only
		/// afterwards. It then adds the background, texts and city list under the wait cursor.
		/// </summary>
		public frmChangeCity (string inTitle) {
			GlobalFunctions.WaitCursorOn();
			if (StaticStuff.IsPortrait) {
				InitializeComponentPort();
			}
			else {
				InitializeComponentLand();
			}

            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
            ilTitle.SetTransparentImage(m_BackgroungBmp);

			// Strings initialization
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			ilTitle.Text = inTitle;
			// Replaces the "Done" and "Back" placeholders from the layout methods; Back shows the
			// Cancel string.
			miDone.Text = GlobalFunctions.GetResourceString("strDone");
			miBack.Text = GlobalFunctions.GetResourceString("strCancel");

			//Display the options for the cities

			ArrayList l_cities_array_list = GlobalFunctions.GetCitiesArray();
			// Cities keep the order of the returned array; an empty array leaves the box empty.
			for (int i = 0; i < l_cities_array_list.Count; i++) {
				cbCity1.Items.Add(l_cities_array_list[i]);
			}

			GlobalFunctions.WaitCursorOff();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Landscape: 320 x 186 client area, controls 310 px wide, city text at 11 pt.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDone = new System.Windows.Forms.MenuItem();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.cbCity1 = new SearchComboBoxControl.SearchComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miDone);
			this.mainMenu1.MenuItems.Add(this.miBack);
			// 
			// miDone
			// 
			this.miDone.Text = "Done";
			this.miDone.Click += new System.EventHandler(this.miDone_Click);
			// 
			// miBack
			// 
			this.miBack.Text = "Back";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// hideParentTimer
			// 
			this.hideParentTimer.Interval = 300;
			this.hideParentTimer.Tick += new System.EventHandler(this.hideParentTimer_Tick);
			// 
			// cbCity1
			// 
			this.cbCity1.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.cbCity1.Location = new System.Drawing.Point(5, 34);
			this.cbCity1.Size = new System.Drawing.Size(310, 23);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(310, 22);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmChangeCity
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCity1);
			this.Menu = mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeCity_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeCity_Closing);
			this.Load += new System.EventHandler(this.frmChangeCity_Load);

		}
		#endregion
		
		/// <summary>
		/// Portrait: 240 x 266 client area, controls 230 px wide, city text at 9 pt.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDone = new System.Windows.Forms.MenuItem();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.cbCity1 = new SearchComboBoxControl.SearchComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miDone);
			this.mainMenu1.MenuItems.Add(this.miBack);
			// 
			// miDone
			// 
			this.miDone.Text = "Done";
			this.miDone.Click += new System.EventHandler(this.miDone_Click);
			// 
			// miBack
			// 
			this.miBack.Text = "Back";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// hideParentTimer
			// 
			this.hideParentTimer.Interval = 300;
			this.hideParentTimer.Tick += new System.EventHandler(this.hideParentTimer_Tick);
			// 
			// cbCity1
			// 
			this.cbCity1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cbCity1.Location = new System.Drawing.Point(5, 35);
			this.cbCity1.Size = new System.Drawing.Size(230, 23);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 3);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmChangeCity
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCity1);
			this.Menu = mainMenu1;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeCity_Closing);
			this.Load += new System.EventHandler(this.frmChangeCity_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeCity_Paint);
			
		}

		private void frmChangeCity_Load(object sender, System.EventArgs e) {
			hideParentTimer.Enabled = true;
			mIsDone = false;
			GlobalFunctions.currentForm = this;
			cbCity1.Focus();
		}

		/// <summary>
		/// Disabling the timer first makes the hide happen once and not every 300 ms.
		/// </summary>
		private void hideParentTimer_Tick (object sender, System.EventArgs e) {
			hideParentTimer.Enabled = false;
			if ( mParentForm != null) {
				mParentForm.Hide ();
			}
		}

		/// <summary>
		/// Stopping the timer keeps a form closed within 300 ms of loading from hiding the parent
		/// after it has been shown again.
		/// </summary>
		private void frmChangeCity_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			hideParentTimer.Enabled = false;
			if ( mParentForm != null) {
				mParentForm.Show ();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		/// <summary>
		/// Sets the flag before closing, so PrIsDoneClicked is true once the form is gone.
		/// </summary>
		private void miDone_Click (object sender, System.EventArgs e) {
			mIsDone = true;
			this.Close ();
		}

		private void miBack_Click (object sender, System.EventArgs e) {
			this.Close ();
		}

		/// <summary>
		/// Records this form as currentDisplayedForm, stretches the full bitmap over
		/// ClientRectangle (for example 320 x 186 in landscape) and only then calls
		/// SendDestroyMessage.
		/// </summary>
		private void frmChangeCity_Paint (object sender, System.Windows.Forms.PaintEventArgs e) {
			GlobalFunctions.currentDisplayedForm = this;

            e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);

			GlobalFunctions.SendDestroyMessage ();
		}
	}
}
