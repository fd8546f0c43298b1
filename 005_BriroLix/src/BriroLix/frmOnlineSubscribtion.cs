/*
 * Shows subscription instructions in place of the form that opened it and reports a DialogResult
 * to that caller. Done opens the online purchase page, and Back closes without doing anything
 * else; both report Cancel. "No, already have" shows frmSubscription modally over this form and
 * passes that dialog's result on as this form's own. Load hides the parent and Closing shows it
 * again, so every way out of the form restores the parent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for frmOnlineSubscribtion.
	/// </summary>
	public class frmOnlineSubscribtion : System.Windows.Forms.Form
	{
        private ImageLabelControl.ImageLabel ilSubscribtionInstructions;
        private System.Windows.Forms.MainMenu SubscribtionMenu;
        private System.Windows.Forms.MenuItem mitDone;
        private System.Windows.Forms.MenuItem mitMenu;
        private System.Windows.Forms.MenuItem mitBack;
        private System.Windows.Forms.MenuItem mitNoAlreadyHave;
        private System.Windows.Forms.Panel OnlineSubscribtionPanel;
        private System.Windows.Forms.Form mParentForm = null;
        private string OnlinePurchaseURL = "www.fenrofen.example/sp-or-uk.shtml";

		#region Constructor
		public frmOnlineSubscribtion(Form parent)
		{
			InitializeComponent();
            mParentForm = parent;

            ilSubscribtionInstructions.BackColor = GlobalFunctions.Background_RGB;
            this.BackColor = GlobalFunctions.Background_RGB;
            OnlineSubscribtionPanel.BackColor = GlobalFunctions.Background_RGB;
            // InitializeComponent sized the panel at 184x184 and the label at 178x80. These lines
            // stretch both to the form's actual size so the instructions fill the screen.
            OnlineSubscribtionPanel.Height = this.Height;
            OnlineSubscribtionPanel.Width = this.Width;
            ilSubscribtionInstructions.Width = this.Width;
            ilSubscribtionInstructions.Height = this.Height;
            this.Text = GlobalFunctions.GetResourceString("strWorldMate");

            mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
            mitDone.Text = GlobalFunctions.GetResourceString("strDone");
            mitBack.Text = GlobalFunctions.GetResourceString("strBack");
            mitNoAlreadyHave.Text = GlobalFunctions.GetResourceString("strNoAlreadyHave");
            // Line breaks in the resource text are written as *NewLine* and become real newlines
            // here.
            ilSubscribtionInstructions.Text = GlobalFunctions.GetResourceString("strSubscriptionInstructions").Replace("*NewLine*", "\n");
        }
        #endregion

        #region Overrides

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.OnlineSubscribtionPanel = new System.Windows.Forms.Panel();
            this.ilSubscribtionInstructions = new ImageLabelControl.ImageLabel();
            this.SubscribtionMenu = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            this.mitMenu = new System.Windows.Forms.MenuItem();
            this.mitNoAlreadyHave = new System.Windows.Forms.MenuItem();
            this.mitBack = new System.Windows.Forms.MenuItem();
            // 
            // OnlineSubscribtionPanel
            // 
            this.OnlineSubscribtionPanel.Controls.Add(this.ilSubscribtionInstructions);
            this.OnlineSubscribtionPanel.Size = new System.Drawing.Size(184, 184);
            // 
            // ilSubscribtionInstructions
            // 
            this.ilSubscribtionInstructions.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(212)), ((System.Byte)(102)));
            this.ilSubscribtionInstructions.BackGroundImage = null;
            this.ilSubscribtionInstructions.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilSubscribtionInstructions.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilSubscribtionInstructions.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
            this.ilSubscribtionInstructions.Size = new System.Drawing.Size(178, 80);
            this.ilSubscribtionInstructions.Text = "ilSubscribtionInstructions";
            this.ilSubscribtionInstructions.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Top;
            // 
            // SubscribtionMenu
            // 
            this.SubscribtionMenu.MenuItems.Add(this.mitDone);
            this.SubscribtionMenu.MenuItems.Add(this.mitMenu);
            // 
            // mitDone
            // 
            this.mitDone.Text = "mitDone";
            this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
            // 
            // mitMenu
            // 
            this.mitMenu.MenuItems.Add(this.mitNoAlreadyHave);
            this.mitMenu.MenuItems.Add(this.mitBack);
            this.mitMenu.Text = "mitMenu";
            // 
            // mitNoAlreadyHave
            // 
            this.mitNoAlreadyHave.Text = "mitNoAlreadyHave";
            this.mitNoAlreadyHave.Click += new System.EventHandler(this.mitNoAlreadyHave_Click);
            // 
            // mitBack
            // 
            this.mitBack.Text = "mitBack";
            this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
            // 
            // frmOnlineSubscribtion
            // 
            this.Controls.Add(this.OnlineSubscribtionPanel);
            this.Menu = this.SubscribtionMenu;
            this.Text = "frmOnlineSubscribtion";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmOnlineSubscribtion_Closing);
            this.Load += new System.EventHandler(this.frmOnlineSubscribtion_Load);

        }
        #endregion

        #region Event Handlers

        private void frmOnlineSubscribtion_Load(object sender, System.EventArgs e)
        {
            if (mParentForm != null) mParentForm.Hide();
            GlobalFunctions.currentForm = this;
        }

        private void frmOnlineSubscribtion_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
        }

        private void mitNoAlreadyHave_Click(object sender, System.EventArgs e)
        {
            frmSubscription frm = new frmSubscription(this);
            // The subscription form's result replaces this form's result. A caller that showed
            // this form with ShowDialog therefore sees what happened in the subscription form, not
            // Cancel.
            DialogResult = frm.ShowDialog();
            // Dispose is called right after ShowDialog returns, because a form shown modally is
            // not disposed when it closes.
            frm.Dispose();
            Close();
        }

        private void mitDone_Click(object sender, System.EventArgs e)
        {
            GlobalFunctions.LoadWebPage(OnlinePurchaseURL);
            // Opening the page does not record any subscription, so the caller gets Cancel, the
            // same result that Back gives.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void mitBack_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

    #endregion
	}
}
