using System;
using System.Windows.Forms;

namespace BriroLix
{
	/// <summary>
	/// Menu handlers shared by a form. Each opens a modal screen and then returns focus to the
	/// control that had it.
	/// </summary>
	public class MenuHandler
	{

		#region private members
		private Form mActiveForm;
		private string mHelp;
		#endregion



		#region Constructors
		public  MenuHandler(Form activeForm, string helpTag)
		{
			this.mActiveForm = activeForm;
			this.mHelp = helpTag;
		}
		#endregion




		#region events
		public void mitServices_Click(object sender, System.EventArgs e)
		{
			// Closes the active form first. ShowDialog then blocks until Services is closed.
			this.mActiveForm.Close();
			frmServices frmService = new frmServices(null);
			frmService.ShowDialog();
			frmService.Dispose();
		}


		public void mitAboutWorldMate_Click(object sender, System.EventArgs e)
		{
			// Save the focused control BEFORE we open the new form - will be restored when we come back from it
			Control oCurrentFocusedControl = getFocusedControl();

			frmAbout frmAbout = new frmAbout(this.mActiveForm);
			frmAbout.ShowDialog();
			frmAbout.Dispose();

			// Restore the Focused Control
			if (oCurrentFocusedControl != null)
				oCurrentFocusedControl.Focus();
		}

		public void mitSettings_Click(object sender, System.EventArgs e)
		{
			// Save the focused control BEFORE we open the new form - will be restored when we come back from it
			Control oCurrentFocusedControl = getFocusedControl();

			frmSettings frmSetting = new frmSettings(this.mActiveForm);
			frmSetting.ShowDialog();
			frmSetting.Dispose();

			// Restore the Focused Control
			if (oCurrentFocusedControl != null)
				oCurrentFocusedControl.Focus();
		}

		public void mitHomeScreen_Click(object sender, System.EventArgs e)
		{
			// Focus is saved before the new form opens, as in the other handlers.
			Control oCurrentFocusedControl = getFocusedControl();

			frmHomeScreen frmHomeScreen = new frmHomeScreen(this.mActiveForm);
			frmHomeScreen.ShowDialog();
			frmHomeScreen.Dispose();

			// Restore the Focused Control
			if (oCurrentFocusedControl != null)
				oCurrentFocusedControl.Focus();
		}

		public void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			// Save the focused control BEFORE we open the new form - will be restored when we come back from it
			Control oCurrentFocusedControl = getFocusedControl();

			frmSubscription frmSubscribe = new frmSubscription(this.mActiveForm);
			frmSubscribe.ShowDialog();
			frmSubscribe.Dispose();

			// Restore the Focused Control
			if (oCurrentFocusedControl != null)
				oCurrentFocusedControl.Focus();
		}

		public void mitHelp_Click(object sender, System.EventArgs e)
		{
			// Save the focused control BEFORE we open the new form - will be restored when we come back from it
			Control oCurrentFocusedControl = getFocusedControl();

			// Help opens with the tag given at construction.
			frmHelp frmHelpForm = new frmHelp(this.mHelp);
			frmHelpForm.ShowDialog();
			frmHelpForm.Dispose();

			// Restore the Focused Control
			if (oCurrentFocusedControl != null)
				oCurrentFocusedControl.Focus();
		}
		#endregion events

		#region private methods
		/// <summary>
		/// Looks only at the form's direct children, so a focused control inside a container is not
		/// found and null is returned.
		/// </summary>
		private Control getFocusedControl()
		{
			foreach (Control oCtrl in mActiveForm.Controls)
				if (oCtrl.Focused)
					return oCtrl;

			return null;
		}
		#endregion
	}
}
