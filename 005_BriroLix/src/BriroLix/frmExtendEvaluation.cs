/*
 * Shows a modal form where the user enters an email and password to request an extension of the
 * evaluation period from a server. The constructor builds a portrait or landscape layout and loads
 * one background image, which the labels use for transparency and the paint handler stretches over
 * the form. Load hides the parent form and prefills the email, either from the stored globals or
 * from the device owner's registry entry, and Closing shows the parent again. Done validates the
 * input, stores the credentials, runs the server transaction and closes with OK on success, while
 * Back cancels or exits the application.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
 
namespace BriroLix
{

	using BriroLixLogic.DataExchange;
	using BriroLixLogic.General;
	using BriroLixLogic.Subscription;

	using OpenNETCF.Win32;


	/// <summary>
	/// Form for extending the evaluation period.
	/// </summary>
	public class frmExtendEvaluation : System.Windows.Forms.Form
	{
		#region Private Variables
		/// <summary>
		/// Holds the Done and Back items and becomes the form's menu in either layout method.
		/// </summary>
		private System.Windows.Forms.MainMenu mnuExtendEvaluation;
		private System.Windows.Forms.MenuItem mitDone;
		/// <summary>
		/// Hidden in Load and shown again in Closing; both handlers skip it when the constructor
		/// received null.
		/// </summary>
		private Form mParentForm;
		private System.Windows.Forms.MenuItem mitBack;
		private System.Windows.Forms.TextBox txtPassword;
		private ImageLabelControl.ImageLabel lblPassword;
		private System.Windows.Forms.TextBox txtEmail;
		private ImageLabelControl.ImageLabel lblEmail;
		private ImageLabelControl.ImageLabel lblInstructions;
		private ImageLabelControl.ImageLabel ilTitle;
		/// <summary>
		/// Zero-width text boxes that are never seen, but when one gets focus its handler sends
		/// focus on to the email box.
		/// </summary>
		private TextBox txtForLostFocus1;
		private TextBox txtForLostFocus2;
		/// <summary>
		/// Loaded once in the constructor and used in two places: as the transparency source for
		/// the four image labels and as the picture stretched over the form on each paint.
		/// </summary>
		private Image m_BackgroungBmp; 
		#endregion

		#region Constructors
		/// <summary>
		/// The layout method must run before the background is applied, because the labels it
		/// touches are only created inside that method.
		/// </summary>
		public frmExtendEvaluation(Form inParentForm)
		{
			// Required to support the Smart Device Designer
			if (StaticStuff.IsPortrait)
			{
				// Portrait layout: 240x266 client area, controls stacked below a taller
				// instruction label.
				InitializeComponentPort();
			}
			else
			{
				// Landscape layout: 320x180 client area with wider fields.
				InitializeComponentLand();
			}
			m_BackgroungBmp  = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);

			// Each label draws this image behind its text, so the labels blend into the painted
			// form background.
			ilTitle.SetTransparentImage(m_BackgroungBmp);
			lblInstructions.SetTransparentImage(m_BackgroungBmp);
			lblEmail.SetTransparentImage(m_BackgroungBmp);			
			lblPassword.SetTransparentImage(m_BackgroungBmp);			

			// Kept for Load and Closing, which hide and restore this form.
			mParentForm = inParentForm;

			// Runs last so the localized texts replace the placeholder texts set by the layout
			// method.
			InitializeStrings();
		} 
		#endregion

		/// <summary>
		/// Only forwards to the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the same eleven controls and wires the same handlers as the portrait method,
		/// only with other positions and sizes, so a control or handler added to one must be added
		/// to the other too.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mnuExtendEvaluation = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitBack = new System.Windows.Forms.MenuItem();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblPassword = new ImageLabelControl.ImageLabel();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblEmail = new ImageLabelControl.ImageLabel();
			this.lblInstructions = new ImageLabelControl.ImageLabel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
			this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
			// 
			// mnuExtendEvaluation
			// 
			this.mnuExtendEvaluation.MenuItems.Add(this.mitDone);
			this.mnuExtendEvaluation.MenuItems.Add(this.mitBack);
			// 
			// mitDone
			// 
			this.mitDone.Text = "mitDone";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitBack
			// 
			this.mitBack.Text = "mitBack";
			this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
			// 
			// txtPassword
			// 
			this.txtPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtPassword.Location = new System.Drawing.Point(87, 150);
			// Masks the typed password with asterisks.
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(214, 21);
			// 
			// lblPassword
			// 
			this.lblPassword.BackGroundImage = null;
			this.lblPassword.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblPassword.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblPassword.Location = new System.Drawing.Point(5, 151);
			this.lblPassword.Multiline = false;
			this.lblPassword.Size = new System.Drawing.Size(78, 16);
			this.lblPassword.Text = "lblpass:";
			this.lblPassword.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtEmail
			// 
			this.txtEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtEmail.Location = new System.Drawing.Point(87, 122);
			this.txtEmail.Size = new System.Drawing.Size(214, 21);
			// 
			// lblEmail
			// 
			this.lblEmail.BackGroundImage = null;
			this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblEmail.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblEmail.Location = new System.Drawing.Point(5, 123);
			this.lblEmail.Multiline = false;
			this.lblEmail.Size = new System.Drawing.Size(78, 16);
			this.lblEmail.Text = "lblEmail:";
			this.lblEmail.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// lblInstructions
			// 
			this.lblInstructions.BackGroundImage = null;
			this.lblInstructions.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblInstructions.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblInstructions.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblInstructions.Location = new System.Drawing.Point(5, 29);
			this.lblInstructions.Multiline = true;
			this.lblInstructions.Size = new System.Drawing.Size(310, 87);
			this.lblInstructions.Text = "lblInstructions";
			this.lblInstructions.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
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
			this.ilTitle.Size = new System.Drawing.Size(310, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtForLostFocus2
			// 
			this.txtForLostFocus2.Location = new System.Drawing.Point(2, 170);
			// Zero width keeps the box invisible while it stays in the form's controls and can
			// still take focus.
			this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
			// Shares its handler body with the other hidden box: focus is moved straight to the
			// email field.
			this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// txtForLostFocus1
			// 
			this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
			this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
			// 
			// frmExtendEvaluation
			// 
			this.ClientSize = new System.Drawing.Size(320, 180);
			this.Controls.Add(this.txtForLostFocus2);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtForLostFocus1);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblPassword);
			// Setting the menu shows the Done and Back items on the form.
			this.Menu = this.mnuExtendEvaluation;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmExtendEvaluation_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExtendEvaluation_Closing);
			this.Load += new System.EventHandler(this.frmExtendEvaluation_Load);

		}
		/// <summary>
		/// Portrait counterpart of the landscape method; the two hidden boxes sit at the top-left
		/// corner and at y 260, near the bottom of the 266-pixel client area.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.lblInstructions = new ImageLabelControl.ImageLabel();
			this.lblEmail = new ImageLabelControl.ImageLabel();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.lblPassword = new ImageLabelControl.ImageLabel();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.mnuExtendEvaluation = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitBack = new System.Windows.Forms.MenuItem();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
			this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
			// 
			// lblInstructions
			// 
			this.lblInstructions.BackGroundImage = null;
			this.lblInstructions.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblInstructions.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblInstructions.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblInstructions.Location = new System.Drawing.Point(5, 30);
			this.lblInstructions.Multiline = true;
			this.lblInstructions.Size = new System.Drawing.Size(230, 95);
			this.lblInstructions.Text = "lblInstructions";
			this.lblInstructions.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// lblEmail
			// 
			this.lblEmail.BackGroundImage = null;
			this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblEmail.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblEmail.Location = new System.Drawing.Point(5, 135);
			this.lblEmail.Multiline = false;
			this.lblEmail.Size = new System.Drawing.Size(62, 16);
			this.lblEmail.Text = "lblEmail:";
			this.lblEmail.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtEmail
			// 
			this.txtEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtEmail.Location = new System.Drawing.Point(71, 131);
			this.txtEmail.Size = new System.Drawing.Size(164, 21);
			// 
			// lblPassword
			// 
			this.lblPassword.BackGroundImage = null;
			this.lblPassword.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.lblPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.lblPassword.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.lblPassword.Location = new System.Drawing.Point(5, 158);
			this.lblPassword.Multiline = false;
			this.lblPassword.Size = new System.Drawing.Size(62, 16);
			this.lblPassword.Text = "lblpass:";
			this.lblPassword.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtPassword
			// 
			this.txtPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtPassword.Location = new System.Drawing.Point(71, 158);
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(164, 21);
			// 
			// mnuExtendEvaluation
			// 
			this.mnuExtendEvaluation.MenuItems.Add(this.mitDone);
			this.mnuExtendEvaluation.MenuItems.Add(this.mitBack);
			// 
			// mitDone
			// 
			this.mitDone.Text = "mitDone";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitBack
			// 
			this.mitBack.Text = "mitBack";
			this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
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
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtForLostFocus2
			// 
			this.txtForLostFocus2.Location = new System.Drawing.Point(2, 260);
			this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// txtForLostFocus1
			// 
			this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
			this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
			this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
			// 
			// frmExtendEvaluation
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.txtForLostFocus2);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.txtForLostFocus1);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.lblPassword);
			this.Menu = this.mnuExtendEvaluation;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmExtendEvaluation_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExtendEvaluation_Closing);
			this.Load += new System.EventHandler(this.frmExtendEvaluation_Load);

		}


		#region Initialization methods
		/// <summary>
		/// Replaces every placeholder text with a localized string looked up by resource key; the
		/// Back item is labeled with the cancel string.
		/// </summary>
		private void InitializeStrings()
		{			
			Text = GlobalFunctions.GetResourceString("strWorldMate");
			ilTitle.Text = GlobalFunctions.GetResourceString("strExtendEvaluation");
			lblInstructions.Text = GlobalFunctions.GetResourceString("strExtendInstructions");
			lblEmail.Text = GlobalFunctions.GetResourceString("strEmail");
			lblPassword.Text = GlobalFunctions.GetResourceString("strPassword");
			mitDone.Text = GlobalFunctions.GetResourceString("strDone");
			mitBack.Text = GlobalFunctions.GetResourceString("strCancel");
		} 
		#endregion

		#region Events handling
		/// <summary>
		/// Runs three checks in order (email format, password format, password length); each
		/// failure shows a warning, puts focus back in the offending box and returns, so the
		/// request is only sent once all three pass.
		/// </summary>
		void mitDone_Click(object sender, System.EventArgs e)
		{
			if (!GlobalFunctions.ChkValidEmail(txtEmail.Text))
			{
				MessageBox.Show(GlobalFunctions.GetResourceString("strInvalidEmail"),
					GlobalFunctions.GetResourceString("strWorldMate"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				txtEmail.Focus();
				return;
			}

			if (!GlobalFunctions.ChkValidPassword(txtPassword.Text))
			{
				MessageBox.Show(GlobalFunctions.GetResourceString("strInvalidPassword"),
								GlobalFunctions.GetResourceString("strWorldMate"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1);
				txtPassword.Focus();
				return;
			}
			// Minimum length of four characters: a password "abc" (length 3) is rejected here even
			// if the format check accepted it, while "abcd" passes.
			if (txtPassword.Text.Length < 4)
			{
				MessageBox.Show(GlobalFunctions.GetResourceString("strmbPasswordMinimumLength"),
								GlobalFunctions.GetResourceString("strWorldMate"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1);
				txtPassword.Focus();
				return;
			}
			// The credentials are stored in the globals before the request, so they remain there
			// even when the transaction fails, and Load reuses them the next time the form opens.
			GlobalFunctions.GetGlobals().PrUserEmail = txtEmail.Text;
			GlobalFunctions.GetGlobals().PrUserPassword = txtPassword.Text;

			// On failure the form stays open with the entered values; the transaction method has
			// already shown any server error.
			if (ExtendEvaluationTransaction())
			{
				// Clears the flag and persists the globals before notifying the subscription
				// manager.
				GlobalFunctions.GetGlobals().PrShowExtendTrialMenu = false;
				GlobalXmlFunctions.WriteGlobalEntity();

				SubscriptionManager.ExtendEvaluation();

				// Assigning a dialog result closes the modal form, which raises Closing and
				// restores the parent.
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Hides the parent and registers this form as current before prefilling the fields.
		/// </summary>
		private void frmExtendEvaluation_Load(object sender, System.EventArgs e)
		{
			if (null != mParentForm)
			{
				mParentForm.Hide();
			}
			GlobalFunctions.currentForm = this;

			//in case we get here directly from settings menu
			if(GlobalFunctions.GetGlobals().PrUserEmail.Length > 0)
			{
				txtEmail.Text = GlobalFunctions.GetGlobals().PrUserEmail;
				// The stored password is restored only together with a stored email.
				txtPassword.Text = GlobalFunctions.GetGlobals().PrUserPassword;
			}
			else
			{
				try
				{
					// Fallback when no email is stored: reads the device owner's email from the
					// current user's registry under this path.
					string strRegItem = @"ControlPanel\Owner";
					OpenNETCF.Win32.RegistryKey cpOwnerKey = null; 
					object idVal = null;
					// CreateSubKey opens the key when it exists and creates it otherwise; any
					// exception in this block leaves the email box empty.
					cpOwnerKey = OpenNETCF.Win32.Registry.CurrentUser.CreateSubKey(strRegItem);
					// The value is only read when the key holds at least one value, and is
					// converted to a string only when found.
					if (cpOwnerKey.ValueCount > 0)
					{
						idVal = cpOwnerKey.GetValue("E-mail");
						if(null != idVal)
							this.txtEmail.Text = Convert.ToString(idVal);
					}
				}
				catch
				{
				}
			}
			// Starts the user in the email box whichever source filled it.
			txtEmail.Focus();
		}

		/// <summary>
		/// Does not cancel the close; it makes the parent visible and current again whenever one
		/// was supplied.
		/// </summary>
		private void frmExtendEvaluation_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (null != mParentForm)
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;

			}
		}

		/// <summary>
		/// Stretches the whole background image over the client area, then draws a one-pixel black
		/// frame just outside the email and password boxes.
		/// </summary>
		private void frmExtendEvaluation_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
			Pen penBox = new Pen(Color.Black);
			Rectangle rect;
			foreach (Control aControl in new Control[] {txtEmail,txtPassword})
			{
				rect = aControl.Bounds;
				// Example: an email box at (87,122) sized 214x21 gives the rectangle (86,121)
				// sized 215x22, whose lines fall at x 86 and 301 and y 121 and 143, one pixel
				// outside each edge of the box.
				rect.Offset(-1, -1);
				rect.Width += 1;
				rect.Height += 1;
				e.Graphics.DrawRectangle(penBox, rect);
			}

			//the following code forces send a destroy message for the RemoteServer server
			//so we can have only one instance of this application running at one time.
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();
		}

		/// <summary>
		/// When the subscription manager reports that evaluation is no longer allowed, the
		/// application exits instead of returning to the parent; otherwise the dialog closes with
		/// Cancel.
		/// </summary>
		private void mitBack_Click(object sender, System.EventArgs e)
		{
			if(!SubscriptionManager.CanEvaluate())
			{
				Application.Exit();
			}
			DialogResult = DialogResult.Cancel;
		}

		#endregion

		/// <summary>
		/// Sends the extension request with the device id, parses the reply and returns true only
		/// when the connection succeeded and the server accepted the user. A failed connection
		/// returns false without a message from this method.
		/// </summary>
		bool ExtendEvaluationTransaction()
		{
			bool bRetVal = false;

			// Shows the wait cursor for the duration of the server call and the parsing of the
			// reply.
			GlobalFunctions.WaitCursorOn();

			// The reply string is handed straight to the response parser below.
			string reply = GlobalFunctions.BuildAndSendExtendEvaluationRequest(GlobalFunctions.GetGlobals().PrDeviceId);

			OnlineActivationResponse extResp = new OnlineActivationResponse();
			extResp.Parse(reply);

			GlobalFunctions.WaitCursorOff();

			if (extResp.IsConnectionOK()) 
			{
				if(extResp.IsUserLegal()) 
				{
					// Marks the extended evaluation as active and persists it before showing any
					// messages from the server.
					SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationActive);
					GlobalXmlFunctions.WriteGlobalEntity();

					GlobalFunctions.ShowSubscriptionServerMessages(extResp);

					bRetVal = true;
				}
				else 
				{		// NOT License.IsLegal
					// Error codes at or above this constant also set the state to
					// extended-evaluation expired; lower codes leave the state unchanged, and the
					// server's error text is shown in both cases.
					if(extResp.PrErrorCode >= eSamServerErrorCodes.NOT_ACTIVE_EXPIRED_DAYS)
					{
						SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired);
					}
					MessageBox.Show(extResp.GetSamError(),
									GlobalFunctions.GetResourceString("strWorldMate"),
									MessageBoxButtons.OK, 
									MessageBoxIcon.Asterisk, 
									MessageBoxDefaultButton.Button1);
				}
			}
			GlobalFunctions.WaitCursorOff();
			return bRetVal;

		}

		/// <summary>
		/// Sends focus on to the email box, so moving onto the hidden box lands the user in the
		/// first visible field.
		/// </summary>
		private void txtForLostFocus1_GotFocus(object sender, System.EventArgs e)
		{
			txtEmail.Focus(); //windows does not focus first control if the form has no menu
		}

		/// <summary>
		/// Same redirection for the second hidden box.
		/// </summary>
		private void txtForLostFocus_GotFocus(object sender, System.EventArgs e)
		{
			txtEmail.Focus(); //windows does not focus first control if the form has no menu
		}
	}
}
