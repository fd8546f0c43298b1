/*
 * Shows a yes/no prompt with caller-supplied text, hiding a given parent form while it is open and
 * showing it again when it closes. Callers read IsYesClick after ShowDialog returns. Yes sets it
 * and closes; No or any other close leaves it false. The title and menu captions come from
 * resource strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;
using OpenNETCF.Win32;


namespace BriroLix
{
	public class frmYesNoAlert : System.Windows.Forms.Form
	{
		#region private members
		private System.Windows.Forms.MainMenu mnuBar;
		private System.Windows.Forms.MenuItem mitYes;
		private System.Windows.Forms.Label lblMapOld;
		private System.Windows.Forms.Form mParentForm;
		private System.Windows.Forms.MenuItem mitNo;
		public bool IsYesClick=false;
		#endregion
		public frmYesNoAlert(System.Windows.Forms.Form inParent,string InText)
		{
			InitializeComponent();

			this.mParentForm = inParent;
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			// Stretches the label over the whole form, replacing the size set in
			// InitializeComponent.
			lblMapOld.Size = new Size(this.Width, this.Height);
			lblMapOld.Text =InText;
			lblMapOld.BackColor = GlobalFunctions.Background_RGB;
			this.mitYes.Text = GlobalFunctions.GetResourceString("strYes");
			this.mitNo.Text = GlobalFunctions.GetResourceString("strNo");
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitYes = new System.Windows.Forms.MenuItem();
			this.lblMapOld = new System.Windows.Forms.Label();
			this.mitNo = new System.Windows.Forms.MenuItem();
			// 
			// mnuBar
			// 
			this.mnuBar.MenuItems.Add(this.mitYes);
			this.mnuBar.MenuItems.Add(this.mitNo);
			// 
			// mitYes
			// 
			this.mitYes.Text = "mitYes";
			this.mitYes.Click += new System.EventHandler(this.mitYes_Click);
			// 
			// lblMapOld
			// 
			this.lblMapOld.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblMapOld.Location = new System.Drawing.Point(2, 2);
			this.lblMapOld.Size = new System.Drawing.Size(172, 176);
			this.lblMapOld.Text = "lblMapOld";
			// 
			// mitNo
			// 
			this.mitNo.Text = "mitNo";
			this.mitNo.Click += new System.EventHandler(this.mitNo_Click);
			// 
			// frmImageryOldMapAlert
			// 
			this.Controls.Add(this.lblMapOld);
			this.Menu = this.mnuBar;
			this.Text = "frmImageryOldMapAlert";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmImageryOldMapAlert_Closing);
			this.Load += new System.EventHandler(this.frmImageryOldMapAlert_Load);

		}
		#endregion

		private void mitYes_Click(object sender, System.EventArgs e)
		{
			IsYesClick = true;
			this.Close();
		}

		private void mitNo_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Hides the parent only once the alert loads; a null parent is allowed.
		/// </summary>
		private void frmImageryOldMapAlert_Load(object sender, System.EventArgs e)
		{
			if(mParentForm!=null)
				mParentForm.Hide();
		}

		/// <summary>
		/// Runs on every close path, so the parent is shown again whichever way the alert ends.
		/// </summary>
		private void frmImageryOldMapAlert_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(mParentForm != null)
				mParentForm.Show();
		}
	}
}
