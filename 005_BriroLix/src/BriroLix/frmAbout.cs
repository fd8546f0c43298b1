/*
 * Shows an about screen: a title and seven ImageLabels whose texts all come from resource strings,
 * drawn over one background bitmap. The constructor picks the portrait or landscape layout and
 * stores the parent form. It then hands the background to every label and fills in the texts. The
 * registration line depends on SubscriptionManager.IsInEvaluation. Load hides the parent at once
 * and makes this form GlobalFunctions.currentForm; Closing shows the parent again and hands
 * currentForm back to it. The single menu item just closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageLabelControl;
using BriroLixLogic;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;

namespace BriroLix
{
	public class frmAboutX
	{
		
	}
	
	
	/// <summary>
	/// Class Name: frmAbout
	/// --------------------
	/// Open the about .
	/// </summary>
	
	public class frmAbout: System.Windows.Forms.Form
	{
		private const int		DownLargeOffset = 20;
		private const int		labelHeightAdd = 3;
		private System.Windows.Forms.MainMenu mnuBar;
		private ImageLabel		ilTitle;
		private ImageLabel		lblVersion;
		/// <summary>
		/// Its text is the only one that depends on state, chosen in InitializeStrings from the
		/// subscription check.
		/// </summary>
		private ImageLabel		lblRegistered;
		private ImageLabel		lblEmail;
		private System.Windows.Forms.MenuItem mitDone;
		private ImageLabel		lblWMSE;
		private ImageLabel		lblFenroFen;
		private ImageLabel		lblWebSite;
		private ImageLabel		lblAllRights;
		/// <summary>
		/// Fetched by StaticStuff.getSizeBoundImage; Paint draws it and every label receives it for
		/// transparency.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;
		/// <summary>
		/// Parent given to the constructor; hidden in Load and shown in Closing, with both steps
		/// skipped when it is null.
		/// </summary>
		private Form mParentForm;
		

		/// <summary>
		/// The layout call has to run first, because every label used further down is created by
		/// InitializeComponentPort or InitializeComponentLand.
		/// </summary>
		public frmAbout (Form inParentForm)
		{
			if (StaticStuff.IsPortrait) {
				InitializeComponentPort();
			}
			else {
				InitializeComponentLand();
			}


			mParentForm = inParentForm;
			
            // Paint stretches this same bitmap over the form, and all eight ImageLabels receive it
            // through SetTransparentImage.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
            ilTitle.SetTransparentImage(m_BackgroungBmp);
            lblWMSE.SetTransparentImage(m_BackgroungBmp);
            lblVersion.SetTransparentImage(m_BackgroungBmp);
            lblFenroFen.SetTransparentImage(m_BackgroungBmp);
            lblAllRights.SetTransparentImage(m_BackgroungBmp);
            lblRegistered.SetTransparentImage(m_BackgroungBmp);
            lblEmail.SetTransparentImage(m_BackgroungBmp);
            lblWebSite.SetTransparentImage(m_BackgroungBmp);
            
            // Runs last, once all labels exist. In portrait this is the only place the seven text
            // labels get any text, because that layout sets none.
            InitializeStrings();
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.ilTitle = new ImageLabel();
			this.lblWMSE = new ImageLabel();
			this.lblVersion = new ImageLabel();
			this.lblFenroFen = new ImageLabel();
			this.lblRegistered = new ImageLabel();
			this.lblEmail = new ImageLabel();
			this.lblWebSite = new ImageLabel();
			this.lblAllRights = new ImageLabel();
			// 
			// mnuBar
			// 
			this.mnuBar.MenuItems.Add(this.mitDone);
			// 
			// mitDone
			// 
			this.mitDone.Text = "";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// lblWMSE
			// 
			this.lblWMSE.BackGroundImage = null;
			this.lblWMSE.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblWMSE.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblWMSE.HrzAlign = ImageLabel.HAlign.Left;
			this.lblWMSE.Location = new System.Drawing.Point(5, 56);
			this.lblWMSE.Multiline = false;
			this.lblWMSE.Size = new System.Drawing.Size(310, 16);
			this.lblWMSE.Text = "lblWMSE";
			this.lblWMSE.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblVersion
			// 
			this.lblVersion.BackGroundImage = null;
			this.lblVersion.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblVersion.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblVersion.HrzAlign = ImageLabel.HAlign.Left;
			this.lblVersion.Location = new System.Drawing.Point(5, 74);
			this.lblVersion.Multiline = false;
			this.lblVersion.Size = new System.Drawing.Size(310, 16);
			this.lblVersion.Text = "lblVersion";
			this.lblVersion.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblFenroFen
			// 
			this.lblFenroFen.BackGroundImage = null;
			this.lblFenroFen.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblFenroFen.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblFenroFen.HrzAlign = ImageLabel.HAlign.Left;
			this.lblFenroFen.Location = new System.Drawing.Point(5, 92);
			this.lblFenroFen.Multiline = false;
			this.lblFenroFen.Size = new System.Drawing.Size(310, 16);
			this.lblFenroFen.Text = "lblFenroFen";
			this.lblFenroFen.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblRegistered
			// 
			this.lblRegistered.BackGroundImage = null;
			this.lblRegistered.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblRegistered.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblRegistered.HrzAlign = ImageLabel.HAlign.Left;
			this.lblRegistered.Location = new System.Drawing.Point(5, 128);
			this.lblRegistered.Multiline = false;
			this.lblRegistered.Size = new System.Drawing.Size(310, 19);
			this.lblRegistered.Text = "lblRegistered";
			this.lblRegistered.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblEmail
			// 
			this.lblEmail.BackGroundImage = null;
			this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblEmail.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblEmail.HrzAlign = ImageLabel.HAlign.Left;
			this.lblEmail.Location = new System.Drawing.Point(5, 146);
			this.lblEmail.Multiline = false;
			this.lblEmail.Size = new System.Drawing.Size(310, 16);
			this.lblEmail.Text = "lblEmail";
			this.lblEmail.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblWebSite
			// 
			this.lblWebSite.BackGroundImage = null;
			this.lblWebSite.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblWebSite.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblWebSite.HrzAlign = ImageLabel.HAlign.Left;
			this.lblWebSite.Location = new System.Drawing.Point(5, 164);
			this.lblWebSite.Multiline = false;
			this.lblWebSite.Size = new System.Drawing.Size(310, 16);
			this.lblWebSite.Text = "lblWebSite";
			this.lblWebSite.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblAllRights
			// 
			this.lblAllRights.BackGroundImage = null;
			this.lblAllRights.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblAllRights.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblAllRights.HrzAlign = ImageLabel.HAlign.Left;
			this.lblAllRights.Location = new System.Drawing.Point(5, 110);
			this.lblAllRights.Multiline = false;
			this.lblAllRights.Size = new System.Drawing.Size(310, 19);
			this.lblAllRights.Text = "lblAllRights";
			this.lblAllRights.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// ilTitle
			// 
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Size = new System.Drawing.Size(310, 23);
			this.ilTitle.Text = "lblTitle";
			// 
			// frmAbout
			// 
			this.ClientSize = new System.Drawing.Size(320, 180);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.lblWMSE);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblFenroFen);
			this.Controls.Add(this.lblRegistered);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblWebSite);
			this.Controls.Add(this.lblAllRights);
			this.Menu = this.mnuBar;
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAbout_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAbout_Closing);
			
		}
		#endregion
		/// <summary>
		/// Portrait, 240 x 266 client area with 230 px wide labels. The first five labels step 20
		/// px from y 56 to y 136. The web site line follows at y 164 and the e-mail line at y 184,
		/// the reverse of the landscape order. These labels carry no placeholder text.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.ilTitle= new ImageLabel();
			this.lblWMSE= new ImageLabel();
			this.lblVersion= new ImageLabel();
			this.lblFenroFen= new ImageLabel();
			this.lblRegistered= new ImageLabel();
			this.lblEmail= new ImageLabel();
			this.lblWebSite= new ImageLabel();
			this.lblAllRights= new ImageLabel();
			this.mnuBar.MenuItems.Add(this.mitDone);
			this.mitDone.Text = "";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign = ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 3);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "lblTitle";
			this.ilTitle.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblWMSE
			// 
			this.lblWMSE.BackGroundImage = null;
			this.lblWMSE.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblWMSE.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblWMSE.HrzAlign = ImageLabel.HAlign.Left;
			this.lblWMSE.Location = new System.Drawing.Point(5, 56);
			this.lblWMSE.Multiline = false;
			this.lblWMSE.Size = new System.Drawing.Size(230, 16);
			this.lblWMSE.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblVersion
			// 
			this.lblVersion.BackGroundImage = null;
			this.lblVersion.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblVersion.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblVersion.HrzAlign = ImageLabel.HAlign.Left;
			this.lblVersion.Location = new System.Drawing.Point(5, 76);
			this.lblVersion.Multiline = false;
			this.lblVersion.Size = new System.Drawing.Size(230, 16);
			this.lblVersion.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblFenroFen
			// 
			this.lblFenroFen.BackGroundImage = null;
			this.lblFenroFen.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblFenroFen.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblFenroFen.HrzAlign = ImageLabel.HAlign.Left;
			this.lblFenroFen.Location = new System.Drawing.Point(5, 96);
			this.lblFenroFen.Multiline = false;
			this.lblFenroFen.Size = new System.Drawing.Size(230, 16);
			this.lblFenroFen.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblAllRights
			// 
			this.lblAllRights.BackGroundImage = null;
			this.lblAllRights.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblAllRights.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblAllRights.HrzAlign = ImageLabel.HAlign.Left;
			this.lblAllRights.Location = new System.Drawing.Point(5, 116);
			this.lblAllRights.Multiline = false;
			this.lblAllRights.Size = new System.Drawing.Size(230, 19);
			this.lblAllRights.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblRegistered
			// 
			this.lblRegistered.BackGroundImage = null;
			this.lblRegistered.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblRegistered.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblRegistered.HrzAlign = ImageLabel.HAlign.Left;
			this.lblRegistered.Location = new System.Drawing.Point(5, 136);
			this.lblRegistered.Multiline = false;
			this.lblRegistered.Size = new System.Drawing.Size(230, 19);
			this.lblRegistered.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblWebSite
			// 
			this.lblWebSite.BackGroundImage = null;
			this.lblWebSite.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblWebSite.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblWebSite.HrzAlign = ImageLabel.HAlign.Left;
			this.lblWebSite.Location = new System.Drawing.Point(5, 164);
			this.lblWebSite.Multiline = false;
			this.lblWebSite.Size = new System.Drawing.Size(230, 16);
			this.lblWebSite.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// lblEmail
			// 
			this.lblEmail.BackGroundImage = null;
			this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblEmail.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Regular);
			this.lblEmail.HrzAlign = ImageLabel.HAlign.Left;
			this.lblEmail.Location = new System.Drawing.Point(5, 184);
			this.lblEmail.Multiline = false;
			this.lblEmail.Size = new System.Drawing.Size(230, 16);
			this.lblEmail.VrtAlign = ImageLabel.VAlign.Middle;
			// 
			// frmAbout
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.lblWMSE);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblFenroFen);
			this.Controls.Add(this.lblRegistered);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblWebSite);
			this.Controls.Add(this.lblAllRights);
			this.Menu = this.mnuBar;
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAbout_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAbout_Closing);
			
		}
		/// <summary>
		/// Only closes the form; frmAbout_Closing brings the parent back.
		/// </summary>
		private void mitDone_Click (object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Overwrites every placeholder with a resource string. The version line joins two strings
		/// with one space, so "A" and "B" become "A B".
		/// </summary>
		private void InitializeStrings ()
		{
			Text = GlobalFunctions.GetResourceString ("strWorldMate");
			ilTitle.Text = GlobalFunctions.GetResourceString ("strAboutWorldMate");
			lblWMSE.Text = GlobalFunctions.GetResourceString ("strWMSE2005");
			lblVersion.Text = GlobalFunctions.GetResourceString ("strCurrentVersion") + " " + 
							  GlobalFunctions.GetResourceString ("strCurrentVersionNumber");
			lblFenroFen.Text = GlobalFunctions.GetResourceString ("strFenroFen");
			lblAllRights.Text = GlobalFunctions.GetResourceString ("strAllRights");
			lblEmail.Text = GlobalFunctions.GetResourceString ("strWMEmail");
			lblWebSite.Text = GlobalFunctions.GetResourceString ("strFenroFenSite");

            
			mitDone.Text = GlobalFunctions.GetResourceString ("strDone");
			// When IsInEvaluation is true the unregistered string is used, otherwise the
			// registered one. This runs only from the constructor, so the label does not change
			// while the form stays open.
			if (SubscriptionManager.IsInEvaluation()) {
				lblRegistered.Text = GlobalFunctions.GetResourceString ("strUnRegistred");
			}
			else {
				lblRegistered.Text = GlobalFunctions.GetResourceString ("strRegistred");
			}
			
		}

		/// <summary>
		/// Hides the parent at once, with no timer delay, and makes this form
		/// GlobalFunctions.currentForm.
		/// </summary>
		private void frmAbout_Load(object sender, System.EventArgs e) {
			if (mParentForm != null) {
				mParentForm.Hide ();
			}
			GlobalFunctions.currentForm = this;
		}

		/// <summary>
		/// Shows the parent again and hands currentForm back to it; with a null parent, currentForm
		/// stays on this form.
		/// </summary>
		private void frmAbout_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (mParentForm != null) {
				mParentForm.Show ();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		/// <summary>
		/// Each repaint records this form as currentDisplayedForm and calls SendDestroyMessage
		/// before drawing. It then stretches the whole bitmap over ClientRectangle, for example a
		/// source of any size onto 320 x 180 in landscape.
		/// </summary>
		private void frmAbout_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage ();
            e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
        }



		private void lblWebSite_ParentChanged(object sender, System.EventArgs e) {
			
		}

	} // Class
} // Namespace
