/*
 * Shows the given text as HTML in a viewer that fills the form, with one menu item that closes it.
 * On load it hides the parent form and records itself as the current form. On closing it shows the
 * parent again and makes the parent current. Each paint marks this form as the displayed one and
 * calls the shared destroy-message routine.
 */
using System;
using System.Windows.Forms;
using BriroLixLogic.Classes;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for frmHowToSubscribe.
	/// </summary>
	public class frmHowToSubscribe : Form
	{
		private MainMenu mnuBar;
		private MenuItem mitDone;
		private Form mParentForm = null;
		private HTMLViewer htmlViewer;

		public frmHowToSubscribe(Form inParent, string inText)
		{
			this.InitializeComponent();

			// WM2003-3916 - August 2008 - fix some translation problems within our application
			this.Text = GlobalFunctions.GetResourceString("strMelteRex");

			this.mParentForm = inParent;

			this.htmlViewer = new HTMLViewer();
			this.htmlViewer.Parent = this;
			// The viewer takes the form's size only once, here, after InitializeComponent has run.
			this.htmlViewer.Width  = this.Width;
			this.htmlViewer.Height = this.Height;
			this.htmlViewer.Source = inText;

			mitDone.Text = GlobalFunctions.GetResourceString("strDone");
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.mnuBar = new MainMenu();
			this.mitDone = new MenuItem();

			this.mnuBar.MenuItems.Add(this.mitDone);

			// 
			// mitDone
			// 
			this.mitDone.Text = "mitDone";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);

			this.Menu = this.mnuBar;

			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHowToSubscribe_Closing);
			this.Load += new System.EventHandler(this.frmHowToSubscribe_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmHowToSubscribe_Paint);
		}

		private void mitDone_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void frmHowToSubscribe_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With a null parent, nothing is shown again and the current form stays set to this
			// form.
			if (mParentForm != null)
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		private void frmHowToSubscribe_Load(object sender, System.EventArgs e)
		{
			if (mParentForm != null)
			{
				mParentForm.Hide();
			}
			GlobalFunctions.currentForm = this;
		}

		private void frmHowToSubscribe_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();
		}

	}
}
