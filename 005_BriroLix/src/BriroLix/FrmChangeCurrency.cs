/*
 * A Windows CE dialog that lets the user pick one currency from a searchable combo box and reports
 * whether the choice was confirmed. The constructor builds the controls in one of two layouts,
 * chosen by screen orientation, fills the combo box with currency entities, then applies the
 * background image and the localized texts. A caller can set PrSelectedCurrency to preselect an
 * item, show the form, and read PrIsDone and PrSelectedCurrency after it closes. Done sets the
 * flag before closing, while Back only closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using BriroLix;
using ImageLabelControl;
using SearchComboBoxControl;
using BriroLixLogic.Entities;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for FrmChangeCurrency.
	/// </summary>
	public class FrmChangeCurrency : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;

		/// <summary>
		/// Stays false unless the Done menu item is clicked, so closing by Back or any other way
		/// reads as cancelled.
		/// </summary>
		private bool mIsDone = false;
		private System.Windows.Forms.MenuItem mitDone;
		private System.Windows.Forms.MenuItem mitBack;
		/// <summary>
		/// Loaded once in the constructor, stretched over the client area on every paint, and also
		/// handed to the title label for its transparency.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;
		private ImageLabelControl.ImageLabel ilTitle;
		private SearchComboBox cbCurrency1;

		#region Public Props
		public bool PrIsDone
		{
			get
			{
				return mIsDone;
			}
		}
		
		public object PrSelectedCurrency
		{
			get
			{
				// Returns the selected item object itself, which is a CurrencyEntity when the list
				// was filled by the constructor, or null when nothing is selected.
				if(this.cbCurrency1.SelectedIndex >= 0 && this.cbCurrency1.Items[this.cbCurrency1.SelectedIndex] != null)
				{
					return this.cbCurrency1.Items[this.cbCurrency1.SelectedIndex];
				}

				return null;
			}
			set
			{
				// Matches by ToString text rather than by reference, so a different object with
				// the same text still selects the item. The loop does not break, so with duplicate
				// texts the last match wins. If nothing matches, the earlier selection stays. The
				// value must not be null, since ToString is called on it.
				for(int i = 0; i < this.cbCurrency1.Items.Count; i++)
				{
					if(this.cbCurrency1.Items[i].ToString() == value.ToString())
					{
						this.cbCurrency1.SelectedIndex = i;
					}
				}
				
				// Copies the item text into the editable part so the search box displays the
				// selection.
				if(this.cbCurrency1.SelectedIndex >= 0)
				{
					this.cbCurrency1.Text = this.cbCurrency1.Items[this.cbCurrency1.SelectedIndex].ToString();
				}

				this.cbCurrency1.Invalidate();
			}
		}
		#endregion

		#region Ctors
		public FrmChangeCurrency()
		{
			// Both layouts create the same controls and differ only in font, sizes and client
			// size: landscape is 320x186 with 310-wide controls, portrait is 176x180 with 230-wide
			// controls.
			if(StaticStuff.IsPortrait)
			{
				this.InitializeComponentPort();
			}
			else
			{
				this.InitializeComponentLand();
			}

			#region Configure Portrait
			if (StaticStuff.IsPortrait)
			{
				// For a width of 230 and a LargeMachineX of 240, the new X is (240 - 230) / 2 = 5.
				cbCurrency1 = (SearchComboBox)StaticStuff.fixControlToLargeLocation(cbCurrency1);
				// Center cbCurrency1
				cbCurrency1.Location = new Point((int)((StaticStuff.LargeMachineX - cbCurrency1.Width) / 2d), cbCurrency1.Location.Y);

			}
			#endregion

			// The wait cursor stays on while the currency list is fetched and added.
			BriroLixLogic.General.GlobalFunctions.WaitCursorOn();			

			ArrayList currenciesList = GlobalFunctions.GetCurrenciesArray();
			for (int i = 0; i < currenciesList.Count; ++i)
			{
				CurrencyEntity currency = (CurrencyEntity)currenciesList[i];
				// Items keep the order returned by GetCurrenciesArray, and an element that is not
				// a CurrencyEntity throws at the cast.
				this.cbCurrency1.Items.Add(currency);
			}

			BriroLixLogic.General.GlobalFunctions.WaitCursorOff();


			// Must be set before the first paint, because the Paint handler draws m_BackgroungBmp.
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
			ilTitle.SetTransparentImage(m_BackgroungBmp);

			// Localized Strings
			this.Text							= GlobalFunctions.GetResourceString("strWorldMate");
			this.ilTitle.Text					= GlobalFunctions.GetResourceString("strSelectCurrency");
			this.mitDone.Text					= GlobalFunctions.GetResourceString("strDone");
			this.mitBack.Text					= GlobalFunctions.GetResourceString("strCancel");
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponentLand()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitBack = new System.Windows.Forms.MenuItem();
			this.cbCurrency1 = new SearchComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitDone);
			this.mainMenu1.MenuItems.Add(this.mitBack);
			// 
			// mitDone
			// 
			this.mitDone.Text = "Done";
			// The constructor runs only one layout method, so each handler is wired once per form.
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitBack
			// 
			this.mitBack.Text = "Back";
			this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
			// 
			// cbCurrency1
			// 
			this.cbCurrency1.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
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
			this.ilTitle.Size = new System.Drawing.Size(310, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// FrmChangeCurrency
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCurrency1);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmChangeCurrency_Paint);
			this.Load += new System.EventHandler(this.FrmChangeCurrency_Load);

		}

		private void InitializeComponentPort()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitDone = new System.Windows.Forms.MenuItem();
			this.mitBack = new System.Windows.Forms.MenuItem();
			this.cbCurrency1 = new SearchComboBox();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitDone);
			this.mainMenu1.MenuItems.Add(this.mitBack);
			// 
			// mitDone
			// 
			this.mitDone.Text = "Done";
			this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
			// 
			// mitBack
			// 
			this.mitBack.Text = "Back";
			this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
			// 
			// cbCurrency1
			// 
			this.cbCurrency1.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Regular);
			this.cbCurrency1.Location = new System.Drawing.Point(5, 34);
			this.cbCurrency1.Size = new System.Drawing.Size(230, 23);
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
			// FrmChangeCurrency
			// 
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.cbCurrency1);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmChangeCurrency_Paint);
			this.Load += new System.EventHandler(this.FrmChangeCurrency_Load);
		}

		private void mitDone_Click(object sender, System.EventArgs e)
		{
			// Set before Close so the caller sees the flag once the dialog has returned.
			mIsDone = true;
			this.Close();
		}

		private void mitBack_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FrmChangeCurrency_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Records this form as the currently displayed one on every repaint.
			BriroLixLogic.General.GlobalFunctions.currentDisplayedForm = this;

			// Draw background
			e.Graphics.DrawImage(m_BackgroungBmp, this.ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
			
			GlobalFunctions.SendDestroyMessage();
		}

		private void FrmChangeCurrency_Load(object sender, System.EventArgs e)
		{
			// Gives the combo box focus on load so the user can start typing a search at once.
			cbCurrency1.Focus();
		}
	}
}
