/*
 * Lets the user choose the data units and when weather is downloaded, starting from the values
 * stored in the global settings, and on Done writes both back and saves them. Load hides the
 * parent and makes this form current; Closing reverses that whether Done or Cancel closed the
 * form. The background bitmap is loaded once and used by both the paint handler and the
 * transparent labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ImageLabelControl;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// The settings the other screens read from GlobalEntity: the data units and the weather download.
	/// </summary>
	public class frmSettings : System.Windows.Forms.Form
	{
		// Members
		Form mParent = null;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mitDone;
		private System.Windows.Forms.MenuItem mitCancel;

		private System.Drawing.Image m_BackgroungBmp = null;

		private ImageLabelControl.ImageLabel ilTitle;
		private ImageLabelControl.ImageLabel labelUnits;
		private System.Windows.Forms.ComboBox comboUnits;
		private ImageLabelControl.ImageLabel labelDownload;
		private System.Windows.Forms.ComboBox comboDownload;

		public frmSettings(Form inParent)
		{
			mParent = inParent;
			// Width 230 or 310 leaves 5 pixels on each side of the 240- or 320-pixel-wide client
			// area that InitializeComponent sets.
			InitializeComponent(StaticStuff.IsPortrait ? 230 : 310);

			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.SettingsBackground);

			this.Text = GlobalFunctions.GetResourceString("strMelteRex");
			this.ilTitle.Text = GlobalFunctions.GetResourceString("strSettings");
			this.labelUnits.Text = GlobalFunctions.GetResourceString("strDataUnits");
			this.labelDownload.Text = GlobalFunctions.GetResourceString("strWeatherDownload");
			this.mitDone.Text = GlobalFunctions.GetResourceString("strDone");
			this.mitCancel.Text = GlobalFunctions.GetResourceString("strCancel");
			// The labels draw over the same bitmap that Paint stretches across the form, so it
			// must already be loaded when this loop runs.
			foreach (ImageLabel label in new ImageLabel[] {ilTitle, labelUnits, labelDownload})
			{
				label.SetTransparentImage(m_BackgroungBmp);
			}

			comboUnits.Items.Add(GlobalFunctions.GetResourceString("strEnglishUnits"));
			comboUnits.Items.Add(GlobalFunctions.GetResourceString("strMetricUnits"));
			comboDownload.Items.Add(GlobalFunctions.GetResourceString("strOnDemand"));
			comboDownload.Items.Add(GlobalFunctions.GetResourceString("strUponChangeCity"));
			// The stored setting is the displayed text itself, so IndexOf finds it only when it
			// equals one of the current texts; a miss returns -1 and Math.Max selects the first
			// item.
			comboUnits.SelectedIndex = Math.Max(0, comboUnits.Items.IndexOf(GlobalFunctions.GetGlobals().PrDataUnits));
			comboDownload.SelectedIndex = Math.Max(0, comboDownload.Items.IndexOf(GlobalFunctions.GetGlobals().PrAutoWeatherDownload));

			comboUnits.Focus();
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Stacks the five controls from y = 4, adding 25 after a label and 35 after a combo box,
		/// so their tops are 4, 29, 54, 89 and 114.
		/// </summary>
		private void InitializeComponent(int inWidth)
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitCancel = new System.Windows.Forms.MenuItem();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.labelUnits = new ImageLabelControl.ImageLabel();
			this.comboUnits = new System.Windows.Forms.ComboBox();
			this.labelDownload = new ImageLabelControl.ImageLabel();
			this.comboDownload = new System.Windows.Forms.ComboBox();
			this.mainMenu1.MenuItems.Add(this.mitDone);
			this.mainMenu1.MenuItems.Add(this.mitCancel);
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
			int y = 4;
			foreach (Control control in new Control[] {ilTitle, labelUnits, comboUnits, labelDownload, comboDownload})
			{
				control.Location = new System.Drawing.Point(5, y);
				control.Size = new System.Drawing.Size(inWidth, 23);
				y += (control is ImageLabel) ? 25 : 35;
				this.Controls.Add(control);
			}
			foreach (ImageLabel label in new ImageLabel[] {ilTitle, labelUnits, labelDownload})
			{
				label.BdrStyle = System.Windows.Forms.BorderStyle.None;
				label.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
				label.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
				label.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			}
			this.comboUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboDownload.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ClientSize = StaticStuff.IsPortrait ? new System.Drawing.Size(240, 266) : new System.Drawing.Size(320, 180);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSettings_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSettings_Closing);
			this.Load += new System.EventHandler(this.frmSettings_Load);
		}
		#endregion

		private void frmSettings_Load(object sender, System.EventArgs e)
		{
			if (mParent != null)
			{
				mParent.Hide();
			}
			GlobalFunctions.currentForm = this;
		}

		private void mitCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void mitDone_Click(object sender, System.EventArgs e)
		{
			GlobalFunctions.GetGlobals().PrDataUnits = (string)comboUnits.SelectedItem;
			GlobalFunctions.GetGlobals().PrAutoWeatherDownload = (string)comboDownload.SelectedItem;
			// Saves the global settings before closing, so the new values persist.
			GlobalXmlFunctions.WriteGlobalEntity();
			this.Close();
		}

		private void frmSettings_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
			// This call runs on every repaint, not only the first.
			GlobalFunctions.SendDestroyMessage();
		}

		private void frmSettings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With no parent, closing leaves no form shown and currentForm unchanged.
			if (mParent != null)
			{
				mParent.Show();
				GlobalFunctions.currentForm = mParent;
			}
		}
	}
}
