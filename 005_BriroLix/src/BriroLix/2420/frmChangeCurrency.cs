/*
 * Lets the user pick one currency from a searchable combo box, in a portrait or landscape layout
 * chosen from StaticStuff.IsPortrait. The constructor builds the controls, puts in the localized
 * texts and fills the list from GlobalFunctions.GetCurrencyArray, so PrSelectedCurrency can be set
 * only after construction. Once the form has closed, PrIsDoneClicked tells whether the user
 * confirmed. While the picker is up it hides its optional parent form 300 ms after Load. On
 * closing it shows the parent again and keeps GlobalFunctions.currentForm on whichever of the two
 * is in front.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using BriroLixLogic;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;
using ClockControl;

namespace BriroLix {
	public class FrmChangeCurrencyX {
	}
	
	
	public class FrmChangeCurrency : System.Windows.Forms.Form {

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miDone;
		private System.Windows.Forms.MenuItem miBack;
		/// <summary>
		/// Form hidden while the picker is up and shown again when it closes; it has to be set
		/// before the hide timer fires, and when null both the hide and the show are skipped.
		/// </summary>
		private Form mParentForm;
		private bool mIsDone = false;
		/// <summary>
		/// One-shot delay started in Load; its first tick, 300 ms later, hides the parent and
		/// switches the timer off.
		/// </summary>
		private System.Windows.Forms.Timer hideParentTimer;
		private ImageLabelControl.ImageLabel ilTitle;
		public SearchComboBoxControl.SearchComboBox cbCurrency1;
		/// <summary>
		/// Bitmap fetched by StaticStuff.getSizeBoundImage; Paint stretches it over the form, and
		/// the title label receives it through SetTransparentImage.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;

		/// <summary>
		/// True only after the Done item closed the form; Back, or closing any other way, leaves it
		/// false because Load resets it.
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
		/// Reads the item object at the combo box's SelectedIndex, so it reflects the list
		/// selection and not typed text.
		/// </summary>
		public object PrSelectedCurrency {
			get {
				if (cbCurrency1.Items[cbCurrency1.SelectedIndex] != null) {
					return cbCurrency1.Items[cbCurrency1.SelectedIndex];
				}
				else {
					return null;
				}
			}
			// Compares each item's ToString with value.ToString(). With several matches the last
			// one stays selected, and with no match the earlier selection is kept. The combo text
			// is then rewritten from the selected item and the control is repainted.
			set {
				for (int i = 0; i < cbCurrency1.Items.Count; i++) {
					if (cbCurrency1.Items[i].ToString() == value.ToString()) {
						cbCurrency1.SelectedIndex = i;
					}
				}
				
				cbCurrency1.Text = cbCurrency1.Items[cbCurrency1.SelectedIndex].ToString();
				cbCurrency1.Invalidate();
			}
		}

		bool mIsChangesCurrencyRequestBeforeFullList = false;
		
		/// <summary>
		/// Plain flag for callers; this form only stores and returns it.
		/// </summary>
		public bool PrIsChangesCurrencyRequestBeforeFullList {
			get {
				return mIsChangesCurrencyRequestBeforeFullList;
			}
			set {
				mIsChangesCurrencyRequestBeforeFullList = value;
			}
		}
			
		/// <summary>
		/// Builds the layout first, then loads the background, texts and currency list between
		/// WaitCursorOn and WaitCursorOff.
		/// </summary>
		public FrmChangeCurrency (string inTitle) {
			//
			// Required for Windows Form Designer support
			//
			GlobalFunctions.WaitCursorOn();
			if (StaticStuff.IsPortrait) {
				InitializeComponentPort();
			}
			else {
				InitializeComponentLand();
			}

            // Has to come after the layout call, because ilTitle is created there.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.LocalApplicationsBg);
            ilTitle.SetTransparentImage(m_BackgroungBmp);


			// Strings initialization
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			ilTitle.Text = inTitle;
			// Replaces the "Done" and "Back" placeholders from the layout methods; the Back item
			// shows the Cancel string.
			miDone.Text = GlobalFunctions.GetResourceString("strDone");
			miBack.Text = GlobalFunctions.GetResourceString("strCancel");

			//Display the options for the currencies 

			ArrayList l_options_array_list = GlobalFunctions.GetCurrencyArray();
			// Items keep the order of the returned array; an empty array leaves the list empty.
			for (int i = 0; i < l_options_array_list.Count; i++) {
				cbCurrency1.Items.Add(l_options_array_list[i]);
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
		/// Landscape: 320 x 186 client area, title and combo 310 px wide at a 5 px margin, with
		/// combo text at 11 pt.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDone = new System.Windows.Forms.MenuItem();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.cbCurrency1 = new SearchComboBoxControl.SearchComboBox();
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
			// cbCurrency1
			// 
			this.cbCurrency1.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.cbCurrency1.Location = new System.Drawing.Point(5, 34);
			this.cbCurrency1.Size = new System.Drawing.Size(310, 23);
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
			// frmChangeCurrency
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCurrency1);
			this.Menu = mainMenu1;
			this.Load += new System.EventHandler(this.frmChangeCurrency_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeCurrency_Closing);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeCurrency_Paint);

		}
		#endregion
		
		/// <summary>
		/// Portrait: 240 x 266 client area, controls 230 px wide, combo text at 9 pt; the same
		/// handlers are wired as in landscape.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDone = new System.Windows.Forms.MenuItem();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.cbCurrency1 = new SearchComboBoxControl.SearchComboBox();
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
			// cbCurrency1
			// 
			this.cbCurrency1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cbCurrency1.Location = new System.Drawing.Point(5, 35);
			this.cbCurrency1.Size = new System.Drawing.Size(230, 23);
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
			// frmChangeCurrency
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCurrency1);
			this.Menu = mainMenu1;
			this.Load += new System.EventHandler(this.frmChangeCurrency_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeCurrency_Closing);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeCurrency_Paint);
			
		}
		


		private void frmChangeCurrency_Load(object sender, System.EventArgs e) {
			hideParentTimer.Enabled = true;
			mIsDone = false;
			GlobalFunctions.currentForm = this;
			cbCurrency1.Focus();
		}

		/// <summary>
		/// Switching the timer off first makes the hide run once instead of every 300 ms.
		/// </summary>
		private void hideParentTimer_Tick (object sender, System.EventArgs e) {
			hideParentTimer.Enabled = false;
			if ( mParentForm != null) {
				mParentForm.Hide ();
			}
		}

		/// <summary>
		/// Stopping the timer means a form closed within 300 ms of loading does not hide the parent
		/// after it has been shown again. With no parent, currentForm stays on this form.
		/// </summary>
		private void frmChangeCurrency_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			hideParentTimer.Enabled = false;
			if ( mParentForm != null) {
				mParentForm.Show ();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		/// <summary>
		/// The flag is set before Close so that PrIsDoneClicked is already true once the form is
		/// gone.
		/// </summary>
		private void miDone_Click (object sender, System.EventArgs e) {
			mIsDone = true;
			this.Close ();
		}

		private void miBack_Click (object sender, System.EventArgs e) {
			this.Close ();
		}

		/// <summary>
		/// On each repaint this records the form as currentDisplayedForm and stretches the whole
		/// bitmap over ClientRectangle, for example onto 240 x 266 in portrait. Only after drawing
		/// does it call SendDestroyMessage.
		/// </summary>
		private void frmChangeCurrency_Paint (object sender, System.Windows.Forms.PaintEventArgs e) {
			GlobalFunctions.currentDisplayedForm = this;

            e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);

			GlobalFunctions.SendDestroyMessage ();
		}

		
	}
}
