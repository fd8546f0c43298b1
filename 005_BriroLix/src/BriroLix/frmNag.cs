/*
 * Shows a subscription prompt before the rest of the application can be used. The form builds a
 * portrait or landscape layout, then picks menu labels, enabled items and message text from the
 * state SubscriptionManager reports. On load it hides the form it was given and records itself as
 * the current form; if no form was given, it creates a frmServices instead. The menu handlers set
 * mCanUseApplication and close the form. The Closing handler then reads that flag: it either shows
 * the parent form again and makes it current, or exits the whole application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Text;

using BriroLixLogic.General;
using BriroLixLogic.Subscription;

namespace BriroLix
{
	public class frmNag: System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuNag;
		private System.Windows.Forms.MenuItem mitSubscribe;
		/// <summary>
		/// Form hidden while the prompt is up and shown again on close when use is allowed; when
		/// the constructor receives null, Load fills this with a new frmServices.
		/// </summary>
		private System.Windows.Forms.Form mParentForm;
		/// <summary>
		/// Starts false, so any close that no handler has approved, such as the window being closed
		/// without a menu choice, ends the application in frmNag_Closing.
		/// </summary>
		private bool mCanUseApplication = false;
		private System.Windows.Forms.MenuItem mitMenu;
		private System.Windows.Forms.MenuItem mitExtendTrial;
		private System.Windows.Forms.MenuItem mitLater;
		private ImageLabelControl.ImageLabel ilTitle;
		private ImageLabelControl.ImageLabel ilNagMessage;
		/// <summary>
		/// Background image fitted to the screen; Paint stretches it over the client area, and both
		/// labels get it as their transparency source.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;
		public frmNag(System.Windows.Forms.Form inForm)
		{
			// The layout method must run first, because every following line writes to menu items
			// and labels that only these methods create.
			if(StaticStuff.IsPortrait)
			{
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}
			mParentForm = inForm;
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			this.ilTitle.Text = GlobalFunctions.GetResourceString("IDS_WELCOME");
			this.mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
			this.mitExtendTrial.Text = GlobalFunctions.GetResourceString("strExtendTrial");
			this.mitLater.Text = GlobalFunctions.GetResourceString("strFreeEvaluation");

			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
			// In portrait the message label is resized against the form's outer size, overriding
			// the designer values; for a Width of 240 it becomes 230 wide with 5-pixel side
			// margins, starting 30 pixels down.
			if(StaticStuff.IsPortrait)
			{
				this.ilNagMessage.Location = new Point(5,30);
				this.ilNagMessage.Size = new Size(this.Width-10,this.Height-30);
			}
			ilNagMessage.SetTransparentImage(this.m_BackgroungBmp);
			ilTitle.SetTransparentImage(this.m_BackgroungBmp);
			
			// While evaluation is allowed, Later stays enabled, so the user can continue free and
			// Extend is offered only if an extension is possible.
			if(SubscriptionManager.CanEvaluate())
			{
				mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
				mitExtendTrial.Enabled = SubscriptionManager.CanExtendEvaluation();
				this.ilNagMessage.Text = this.BuildSubscriptionText();
			}
			else
			{
				// An expired trial or expired extended trial disables Later, leaving Subscribe or
				// Extend as the only ways to keep using the application.
				if( SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusEvaluationExpired || SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusExtendedEvaluationExpired)
				{
					mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
					mitExtendTrial.Enabled = SubscriptionManager.CanExtendEvaluation();
					mitLater.Enabled = false;
					this.ilNagMessage.Text = this.BuildSubscriptionText();
				}
				else
				{
					// An expired paid subscription offers only Renew; both submenu items are
					// disabled, and the message comes from a resource string.
					if( SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusSubscribedExpired)
					{
						mitSubscribe.Text = GlobalFunctions.GetResourceString("strRenew");
						mitExtendTrial.Enabled = false;
						mitLater.Enabled = false;
						string st =  GlobalFunctions.GetResourceString("strSubscriptionOver");
						// The resource marks line breaks with the literal token *NewLine*, which
						// becomes a real newline for the multiline label.
						st = st.Replace("*NewLine*","\n");
						this.ilNagMessage.Text = st;
					}
				}
			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// Landscape layout: 320x186 client area. It creates and wires the same controls as the
		/// portrait method and differs only in positions and sizes.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mnuNag = new System.Windows.Forms.MainMenu();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitExtendTrial = new System.Windows.Forms.MenuItem();
			this.mitLater = new System.Windows.Forms.MenuItem();
			this.ilNagMessage = new ImageLabelControl.ImageLabel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mnuNag
			// 
			this.mnuNag.MenuItems.Add(this.mitSubscribe);
			this.mnuNag.MenuItems.Add(this.mitMenu);
			// 
			// mitSubscribe
			// 
			this.mitSubscribe.Text = "mitSubscribe";
			this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitExtendTrial);
			this.mitMenu.MenuItems.Add(this.mitLater);
			this.mitMenu.Text = "mitMenu";
			// 
			// mitExtendTrial
			// 
			this.mitExtendTrial.Text = "mitExtendTrial";
			this.mitExtendTrial.Click += new System.EventHandler(this.mitEvaluate_Click);
			// 
			// mitLater
			// 
			this.mitLater.Text = "mitLater";
			this.mitLater.Click += new System.EventHandler(this.mitLater_Click);
			
			this.ilNagMessage.BackGroundImage = null;
			this.ilNagMessage.BdrStyle  = System.Windows.Forms.BorderStyle.None;
			this.ilNagMessage.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilNagMessage.HrzAlign  = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilNagMessage.Location = new System.Drawing.Point(5, 30);
			this.ilNagMessage.Multiline = true;
			this.ilNagMessage.Size = new System.Drawing.Size(310, 162);
			this.ilNagMessage.Text = "ilNagMessage";
			this.ilNagMessage.VrtAlign  = ImageLabelControl.ImageLabel.VAlign.Bottom;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle  = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign  = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(310, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign  = ImageLabelControl.ImageLabel.VAlign.Bottom;

			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.ilNagMessage);
			this.Menu = this.mnuNag;
			// Paint draws the background, Closing decides between returning to the parent and
			// exiting, and Load hides the parent.
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmNag_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNag_Closing);
			this.Load += new System.EventHandler(this.frmNag_Load);
		}

		/// <summary>
		/// Portrait layout: 240x266 client area. Only positions and sizes differ from the landscape
		/// method; the constructor adjusts the message label further afterward.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.mnuNag = new System.Windows.Forms.MainMenu();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitExtendTrial = new System.Windows.Forms.MenuItem();
			this.mitLater = new System.Windows.Forms.MenuItem();
			this.ilNagMessage = new ImageLabelControl.ImageLabel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mnuNag
			// 
			this.mnuNag.MenuItems.Add(this.mitSubscribe);
			this.mnuNag.MenuItems.Add(this.mitMenu);
			// 
			// mitSubscribe
			// 
			this.mitSubscribe.Text = "mitSubscribe";
			this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitExtendTrial);
			this.mitMenu.MenuItems.Add(this.mitLater);
			this.mitMenu.Text = "mitMenu";
			// 
			// mitExtendTrial
			// 
			this.mitExtendTrial.Text = "mitExtendTrial";
			this.mitExtendTrial.Click += new System.EventHandler(this.mitEvaluate_Click);
			// 
			// mitLater
			// 
			this.mitLater.Text = "mitLater";
			this.mitLater.Click += new System.EventHandler(this.mitLater_Click);
			
			this.ilNagMessage.BackGroundImage = null;
			this.ilNagMessage.BdrStyle  = System.Windows.Forms.BorderStyle.None;
			this.ilNagMessage.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilNagMessage.HrzAlign  = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilNagMessage.Location = new System.Drawing.Point(3, 33);
			this.ilNagMessage.Multiline = true;
			this.ilNagMessage.Size = new System.Drawing.Size(234, 187);
			this.ilNagMessage.Text = "ilNagMessage";
			this.ilNagMessage.VrtAlign  = ImageLabelControl.ImageLabel.VAlign.Bottom;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle  = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign  = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilTitle.Location = new System.Drawing.Point(5, 4);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(232, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign  = ImageLabelControl.ImageLabel.VAlign.Bottom;

			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.ilNagMessage);
			this.Menu = this.mnuNag;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmNag_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNag_Closing);
			this.Load += new System.EventHandler(this.frmNag_Load);
		}

		private void frmNag_Load(object sender,System.EventArgs e)
		{
			GlobalFunctions.SendDestroyMessage();
			// The created frmServices is not shown here; it only becomes the form that
			// frmNag_Closing shows if the user is allowed to continue.
			if (mParentForm != null)
				mParentForm.Hide();
			else
			{
				frmServices services = new frmServices(null);
				mParentForm = services;
			}

			GlobalFunctions.currentForm = this;
		}

		/// <summary>
		/// Runs on every close, including those the menu handlers trigger, and never sets e.Cancel,
		/// so the form always closes.
		/// </summary>
		private void frmNag_Closing(object sender,System.ComponentModel.CancelEventArgs e)
		{
			if(mCanUseApplication)
			{
				if (mParentForm != null)
				{
					mParentForm.Show();
					GlobalFunctions.currentForm = mParentForm;
				}
			}
			else
			{
				Application.Exit();
			}
		}
		
		/// <summary>
		/// The dialog is modal and disposed as soon as it returns. Cancel keeps the prompt open;
		/// any other result lets the application continue.
		/// </summary>
		private void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			frmSubscription frmSubscription  =new frmSubscription(this);;
			DialogResult dlg = frmSubscription.ShowDialog();
			frmSubscription.Dispose();
			if(dlg == DialogResult.Cancel)
				return;
			mCanUseApplication = true;
			this.Close();
		}

		/// <summary>
		/// If CanExtendEvaluation is false, no dialog opens and the form closes with
		/// mCanUseApplication unchanged, which is false unless set earlier.
		/// </summary>
		private void mitEvaluate_Click(object sender, System.EventArgs e)
		{
			if(SubscriptionManager.CanExtendEvaluation())
			{
				try
				{
					frmExtendEvaluation frmEE = new frmExtendEvaluation(this);;

					DialogResult dlg = frmEE.ShowDialog();
					frmEE.Dispose();

					if(dlg == DialogResult.OK)
					{
						mCanUseApplication = true;
						this.Close();
					}
					// After a cancelled extension, continuing is allowed only if the
					// free-evaluation item was enabled by the constructor's state checks.
					if(dlg == DialogResult.Cancel)
					{
						mCanUseApplication = mitLater.Enabled;
					}
				}
				catch
				{
				}

			}
			// Reached on every path, including after an exception the empty catch swallows; the
			// flag as it stands then decides between showing the parent and exiting.
			this.Close();
		}

		private void mitLater_Click(object sender, System.EventArgs e)
		{
			mCanUseApplication = true;
			this.Close();
		}

		/// <summary>
		/// Each repaint records this form as the displayed one and stretches the whole background
		/// bitmap over the client rectangle.
		/// </summary>
		private void frmNag_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();
			e.Graphics.DrawImage(this.m_BackgroungBmp,this.ClientRectangle,new Rectangle(0,0,m_BackgroungBmp.Width,m_BackgroungBmp.Height),GraphicsUnit.Pixel);
		}
		/// <summary>
		/// The message is the SubscriptionA2 text, a newline, then the SubscriptionA3 text, as
		/// SubscriptionManager returns them.
		/// </summary>
		private string BuildSubscriptionText()
		{
			StringBuilder stb = new StringBuilder();
			stb.Append(SubscriptionManager.GetSubscriptionA2Text());
			stb.Append("\n");
			stb.Append(SubscriptionManager.GetSubscriptionA3Text());
			return stb.ToString();

		}
	}

	/// <summary>
	/// Holds no state, and its constructor does nothing.
	/// </summary>
	public class frmServicesX
		{

			public frmServicesX()
			{
				
			}
		}
}
