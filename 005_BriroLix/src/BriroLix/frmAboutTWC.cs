/*
 * Shows an About screen with a logo and a multi-line text from resources in place of the screen
 * that opened it. Load hides the parent and makes this the current form. Closing, reached through
 * the single Done menu item, shows the parent again and hands the current form back to it. Each
 * paint records this as the displayed form and then calls SendDestroyMessage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for frmAboutTWC.
	/// </summary>
	public class frmAboutTWC : System.Windows.Forms.Form
	{
        private ImageLabelControl.ImageLabel ilTwcIcon;
        private System.Windows.Forms.MainMenu mnuBar;
        private System.Windows.Forms.MenuItem mitDone;
        private static Color TransparentTWC_ICON = Color.FromArgb(255,0,255);
        private ImageLabelControl.ImageLabel ilTwcText;
        private Form mParentForm = null;

		public frmAboutTWC(Form inParentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            // Set redering color
            BackColor = GlobalFunctions.Background_RGB;
            // The text label gets the same background as the form, so the label does not stand out
            // as a separate block.
            ilTwcText.BackColor = GlobalFunctions.Background_RGB;

            mParentForm = inParentForm;
            Text = GlobalFunctions.GetResourceString("strWorldMate");

            string txtInfo = GlobalFunctions.GetResourceString("strTWCvisitUs");
            // The resource text marks line breaks with *NewLine*, and the label needs real
            // newlines. For example, "Visit us*NewLine*online" shows as two lines.
            txtInfo = txtInfo.Replace("*NewLine*", "\n");
            mitDone.Text   = GlobalFunctions.GetResourceString("strDone");

            ilTwcText.Text = txtInfo;
            ilTwcIcon.BackGroundImage = StaticStuff.getImage(eImages.TWClogo);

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
		private void InitializeComponent()
		{
            this.ilTwcIcon = new ImageLabelControl.ImageLabel();
            this.ilTwcText = new ImageLabelControl.ImageLabel();
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            // 
            // ilTwcIcon
            // 
            this.ilTwcIcon.BackGroundImage = null;
            this.ilTwcIcon.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilTwcIcon.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTwcIcon.Location = new System.Drawing.Point(45, 8);
            this.ilTwcIcon.Size = new System.Drawing.Size(81, 60);
            this.ilTwcIcon.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilTwcText
            // 
            this.ilTwcText.BackGroundImage = null;
            this.ilTwcText.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilTwcText.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTwcText.Location = new System.Drawing.Point(16, 80);
            this.ilTwcText.Size = new System.Drawing.Size(144, 94);
            this.ilTwcText.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // mnuBar
            // 
            this.mnuBar.MenuItems.Add(this.mitDone);
            // 
            // mitDone
            // 
            this.mitDone.Text = "mitDone";
            this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
            // 
            // frmAboutTWC
            // 
            this.Controls.Add(this.ilTwcText);
            this.Controls.Add(this.ilTwcIcon);
            this.Menu = this.mnuBar;
            this.Text = "frmAboutTWC";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAboutTWC_Closing);
            this.Load += new System.EventHandler(this.frmAboutTWC_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAboutTWC_Paint);

        }
        #endregion

        private void frmAboutTWC_Load(object sender, System.EventArgs e)
        {
            // With no parent (null), there is nothing to hide here and nothing to restore on
            // closing.
            if (mParentForm != null) mParentForm.Hide();
            GlobalFunctions.currentForm = this;
        }

        private void frmAboutTWC_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            GlobalFunctions.currentDisplayedForm = this;
            // This runs on every repaint, not only the first, because the Paint handler stays
            // attached for the form's whole life.
            GlobalFunctions.SendDestroyMessage();
        }

        private void frmAboutTWC_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This is the mirror of Load: the hidden parent comes back and becomes the current
            // form again, whichever menu item closed this one.
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
        }

        private void mitDone_Click(object sender, System.EventArgs e)
        {
            Close();
        }
	}
}
