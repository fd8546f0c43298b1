/*
 * Runs a three-way currency converter with one main currency and two others. Each row has an
 * image-label button showing the currency's ISO code and a numeric text box. Typing in any box
 * recomputes the other two from the PrRate values of the currencies in the list returned by
 * GlobalFunctions.GetSelectedCurrenciesArray, and FixValueString formats the results. Enter on a
 * button or box, or the Change Currency menu item, opens FrmChangeCurrency to replace that row's
 * currency; the selection and main value are then saved through
 * GlobalXmlFunctions.WriteSelctedCurrencies. Menu commands that open other screens wrap the call
 * in LeaveForm and ReEnterForm, which stop the one-shot timer and detach focus handlers, then
 * restore them afterwards.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BriroLixLogic.General;
using BriroLixLogic.Entities;

namespace BriroLix
{
	/// <summary>
	/// Builds its controls in one of two layouts chosen by StaticStuff.IsPortrait. Both layout
	/// methods create the same fields and wire the same handlers, so the rest of the class works
	/// with either. The one layout-specific branch is in the constructor, which hides
	/// ilCurrencyData2 and ilCurrencyData3 in landscape.
	/// </summary>
	public class frmCurrency : System.Windows.Forms.Form
	{
		#region CommonParameters

		/// <summary>
		/// Widest text FixValueString will put in a value box; anything longer becomes a row of 13
		/// '#' characters. Typed input is capped lower, by each box's MaxLength of 11, so only
		/// computed values can reach this limit.
		/// </summary>
		private const int MAX_VAL_STRING_LENGTH = 13;
		private ImageLabelControl.ImageLabel imageLabelTitle;

		/// <summary>
		/// Button for the main currency. Like the two buttons below, it can take focus, redraws its
		/// image on focus and Enter, and opens the currency picker when Enter is released.
		/// </summary>
		private ImageLabelControl.ImageLabel ilmainCurrency;

		/// <summary>
		/// Buttons for the two other currencies, in the same row order as txtOtherCurrency1Value
		/// and txtOtherCurrency2Value.
		/// </summary>
		private ImageLabelControl.ImageLabel ilOtherCurrency1;
		private ImageLabelControl.ImageLabel ilOtherCurrency2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mitServices;
		private System.Windows.Forms.MenuItem mitMenu;
		private System.Windows.Forms.MenuItem mitUpdateRates;
		private System.Windows.Forms.MenuItem mitClear;
		private System.Windows.Forms.MenuItem mitChangeCurrency;
		private System.Windows.Forms.MenuItem mitSettings;
		private System.Windows.Forms.MenuItem mitHomeScreen;
		private System.Windows.Forms.MenuItem mitAboutWorldMate;

		/// <summary>
		/// Background image, drawn stretched over the client area in frmCurrency_Paint and passed
		/// to SetTransparentImage on every ImageLabel. It is fetched once in the constructor and
		/// reused for each redraw and each button state change.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;

		/// <summary>
		/// Form that opened this one; it is hidden on load and shown again on closing. It may be
		/// null, in which case both steps are skipped.
		/// </summary>
		private System.Windows.Forms.Form mParentForm;


		/// <summary>
		/// Created in frmCurrency_Load; the Settings, Home Screen, Subscribe, Help and About menu
		/// items forward their clicks to it.
		/// </summary>
		private MenuHandler menuHandler;

		private System.Windows.Forms.TextBox txtMainCurrencyValue;
		private System.Windows.Forms.TextBox txtOtherCurrency1Value;
		/// <summary>
		/// Last value box or currency button that received focus, set by the GotFocus handlers.
		/// Code that shows a dialog refocuses it afterwards. It is seeded in the constructor, so it
		/// already holds a control when the first dialog returns.
		/// </summary>
		private System.Windows.Forms.Control LastFocusedControl;
		private System.Windows.Forms.TextBox txtOtherCurrency2Value;
		/// <summary>
		/// Labels showing the rounded exchange ratios. ilCurrencyData1 also receives focus in
		/// LeaveForm, which takes focus off every value box and button.
		/// </summary>
		private ImageLabelControl.ImageLabel ilCurrencyData1;
		private ImageLabelControl.ImageLabel ilCurrencyData2;
		/// <summary>
		/// Caption and value of the last rate update. The value label's text is what each call to
		/// WriteSelctedCurrencies saves as the update date.
		/// </summary>
		private ImageLabelControl.ImageLabel ilLastUpdate;
		private ImageLabelControl.ImageLabel ilLastUpdateDate;
		private System.Windows.Forms.MenuItem mitSubscribe;
		/// <summary>
		/// Zero-width text boxes added to Controls just before the main box and just after the
		/// second other box. Their GotFocus handlers pass focus straight on, so focus that lands on
		/// them ends on the first or last value box.
		/// </summary>
		private System.Windows.Forms.TextBox txtForFocusUp;
		private System.Windows.Forms.TextBox txtForFocusDown;
		private System.Windows.Forms.MenuItem mitHelp;
		/// <summary>
		/// One-shot timer with a 500 ms interval. It is enabled in the constructor and ReEnterForm,
		/// and disabled by its own first tick, by LeaveForm and on closing.
		/// </summary>
		private System.Windows.Forms.Timer FrmUsertimer;
		private ImageLabelControl.ImageLabel ilCurrencyData3;

		#endregion

		/// <summary>
		/// Unrounded factors from the main currency to the first and second other currency, set by
		/// calculateAndShowCurrencyRelations and read only when the main value changes. Their
		/// starting value of 1 means a conversion run before the first calculation copies the main
		/// value unchanged.
		/// </summary>
		private double currency1Relation=1,currency2Relation=1;
		/// <summary>
		/// Builds the layout for the current orientation, fills the captions from resource strings,
		/// layers button images over the background, then applies the stored selection and values
		/// through FixSelectedCurrenciesData. The layout call must come first, since every later
		/// line sets properties on controls it creates.
		/// </summary>
		public frmCurrency(System.Windows.Forms.Form inParentForm)
		{
			mParentForm = inParentForm;

			GlobalFunctions.GetSelectedCurrenciesArray();

			if (StaticStuff.IsPortrait)
			{
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}
			imageLabelTitle.Text = GlobalFunctions.GetResourceString("StrCurrencyConverter");

			this.Text = GlobalFunctions.GetResourceString("strWorldMate");

			this.mitServices.Text = GlobalFunctions.GetResourceString("strServices");
			this.mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");

			this.mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
			this.mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			this.mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
			this.mitAboutWorldMate.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");

			this.mitUpdateRates.Text = GlobalFunctions.GetResourceString("strUpdateRates");
			this.mitClear.Text = GlobalFunctions.GetResourceString("strClear");
			this.mitChangeCurrency.Text = GlobalFunctions.GetResourceString("strChangeCurrency");

			this.ilLastUpdate.Text = GlobalFunctions.GetResourceString("strLastUpdate");
			// FixSelectedCurrenciesData replaces this value further down, and substitutes the
			// not-available text when it is empty.
			this.ilLastUpdateDate.Text = GlobalFunctions.CurrenciesLastUpdateDate;

			this.mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");


			// back ground Image
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.CurrencyBackground);
			// The title gets only the background. The three currency buttons below also get the
			// small button image composited on top, passing Color.Magenta.
			imageLabelTitle.SetTransparentImage(m_BackgroungBmp);

			#region currencyLabels
			// Plain button state. The focus handlers swap in Button_Small_Focus and the Enter key
			// swaps in Button_Small_Down, each re-applying the background first so every state
			// starts from the plain background.
			Image itemImage = StaticStuff.getImage(eImages.Button_Small);
			ilmainCurrency.SetTransparentImage(m_BackgroungBmp);
			ilmainCurrency.AddTransparentImageToExistingBackground(itemImage,Color.Magenta);

			ilOtherCurrency1.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency1.AddTransparentImageToExistingBackground(itemImage,Color.Magenta);

			ilOtherCurrency2.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency2.AddTransparentImageToExistingBackground(itemImage,Color.Magenta);

			#endregion

			ilCurrencyData1.SetTransparentImage(m_BackgroungBmp);
			// In portrait the ratio text is split over three labels. In landscape
			// calculateAndShowCurrencyRelations writes the whole line into ilCurrencyData1, so
			// that label is widened to 310 pixels and the other two are hidden.
			if (StaticStuff.IsPortrait)
			{
				ilCurrencyData2.SetTransparentImage(m_BackgroungBmp);
				ilCurrencyData3.SetTransparentImage(m_BackgroungBmp);
			}
			else
			{
				this.ilCurrencyData1.Size = new Size(310,23);
				this.ilCurrencyData2.Visible = false;
				this.ilCurrencyData3.Visible = false;

			}
			ilLastUpdate.SetTransparentImage(m_BackgroungBmp);
			ilLastUpdateDate.SetTransparentImage(m_BackgroungBmp);

			// Runs after the layout and captions so the ISO-code labels and value boxes exist when
			// the stored selection is applied.
			FixSelectedCurrenciesData();


			// Focus starts on the main value box, and LastFocusedControl is seeded with it so the
			// first dialog to close has a control to return to.
			this.ActiveControl = txtMainCurrencyValue;
			LastFocusedControl = this.txtMainCurrencyValue;
			// Starts the one-shot timer whose tick reports this form through
			// WriteUserLastFormToRegistry.
			FrmUsertimer.Enabled =true;
		}

		/// <summary>
		/// Applies the stored state: the last-update date, or a not-available text when the date is
		/// empty, the stored main value, or "0" when it is empty, and the three ISO codes. The list
		/// must hold CurrencyEntity objects at the MainCurrency, OtherCurrency1 and OtherCurrency2
		/// indexes. The label casts sit outside the try block, so a list that breaks this rule
		/// throws from the constructor.
		/// </summary>
		private void FixSelectedCurrenciesData()
		{
			ArrayList currenciesAL = GlobalFunctions.GetSelectedCurrenciesArray();
			// Comparing to "" means only an empty string selects the not-available text; any other
			// stored text is shown as it is.
			if (GlobalFunctions.CurrenciesLastUpdateDate == "")
			{
				ilLastUpdateDate.Text = GlobalFunctions.GetResourceString("strNotAvailable");
			}
			else
			{
				ilLastUpdateDate.Text = GlobalFunctions.CurrenciesLastUpdateDate.ToString();
			}
			if (GlobalFunctions.CurrenciesMainCurrencyValue == "")
			{
				txtMainCurrencyValue.Text = "0";
			}
			else
			{
				txtMainCurrencyValue.Text = GlobalFunctions.CurrenciesMainCurrencyValue;
			}
			// Codes are read straight from the list entries. fixCurrencyChange repeats these three
			// lines on every paint, so the labels follow later changes to the list.
			ilmainCurrency.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrISOcode;
			ilOtherCurrency1.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrISOcode;
			ilOtherCurrency2.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrISOcode;
			
			// Any exception from the two calls is swallowed, so a failure here leaves the form
			// showing whatever those calls had written before it.
			try
			{
				calculateAndShowCurrencyRelations();

				// Only the main value is kept in GlobalFunctions and passed to
				// WriteSelctedCurrencies, so the two other boxes are rebuilt from it here.
				CalculateCurrencyValues(eCurrenciesIndex.MainCurrency);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Computes how many units of each other currency one unit of the main currency buys: that
		/// currency's PrRate divided by the main PrRate. It stores the unrounded factors in
		/// currency1Relation and currency2Relation and writes rounded versions into the ratio
		/// labels. Example: main PrRate 2 and OtherCurrency1 PrRate 5 give currency1Relation 2.5.
		/// </summary>
		private void calculateAndShowCurrencyRelations()
		{
			// The list is read again on each call, so a currency just stored by the picker is used
			// at once.
			ArrayList currenciesAL = GlobalFunctions.GetSelectedCurrenciesArray();
			double tmpCurrency1Relation, tmpCurrency2Relation;
			tmpCurrency1Relation = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrRate;
			tmpCurrency2Relation = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrRate;
			// The division is done in double arithmetic, so a main PrRate of 0 yields infinity or
			// NaN rather than an exception, and that value then flows into the labels and the
			// conversions.
			currency1Relation = tmpCurrency1Relation / ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrRate;
			currency2Relation = tmpCurrency2Relation / ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrRate;

			// Rounding to GlobalFunctions.DECIMAL_ROUND places applies only to the displayed text.
			// The fields keep full precision, and CalculateCurrencyValues multiplies by the exact
			// ratio.
			double curr1Rel = Math.Round(currency1Relation , GlobalFunctions.DECIMAL_ROUND);
			double curr2Rel = Math.Round(currency2Relation , GlobalFunctions.DECIMAL_ROUND);

			if (StaticStuff.IsPortrait)
			{
				// Portrait layout: ilCurrencyData1 holds the "1 code" side, ilCurrencyData3 sits
				// on the same row to its right with the first other currency, and ilCurrencyData2
				// takes the row below with the second.
				this.ilCurrencyData1.Text = "1 " + ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrISOcode;
				this.ilCurrencyData3.Text = "= " + curr1Rel.ToString()  + " " + ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrISOcode;
				this.ilCurrencyData2.Text = "= " + curr2Rel.ToString() + " "+ ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrISOcode;
			}
			else
			{
				// Landscape builds the whole line in one label, e.g. "1 X = 2.5 Y = 40 Z", where
				// the first ratio is for OtherCurrency1 and the second for OtherCurrency2.
				this.ilCurrencyData1.Text = "1 " + ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrISOcode;
				this.ilCurrencyData1.Text += " = " + curr1Rel.ToString()  + " " + ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrISOcode;
				this.ilCurrencyData1.Text += " = " + curr2Rel.ToString() + " "+ ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrISOcode;
			}
		}

		/// <summary>
		/// Recomputes the two boxes other than the given one from the text in that box. The main
		/// path multiplies by the stored relation fields. The two other paths rebuild ratios from
		/// the current PrRate values on each call and also copy the new main value into
		/// GlobalFunctions.CurrenciesMainCurrencyValue. Each result is rounded, turned to text and
		/// passed to FixValueString.
		/// </summary>
		private void CalculateCurrencyValues(eCurrenciesIndex changedCurrencyValue)
		{
			if (changedCurrencyValue == eCurrenciesIndex.MainCurrency)
			{
				
				double currencyValue=0;
				try
				{
					if (txtMainCurrencyValue.Text != string.Empty)
					{
						currencyValue = Convert.ToDouble(this.txtMainCurrencyValue.Text);
					}
				}
				catch
				{
					currencyValue = 0;
				}

				// Example: currency1Relation 2.5 and a main value of 10 give 25 for
				// OtherCurrency1.
				double Cur1 = Math.Round(currency1Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);
				double Cur2 = Math.Round(currency2Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);

				string CurrValueString1 = Cur1.ToString();
				string CurrValueString2 = Cur2.ToString();


				// Writing the other boxes fires their TextChanged handlers, but those recalculate
				// only while their own box has focus, so these writes do not start another
				// conversion.
				FixValueString(eCurrenciesIndex.OtherCurrency1,CurrValueString1);
				FixValueString(eCurrenciesIndex.OtherCurrency2,CurrValueString2);
			}
			if (changedCurrencyValue == eCurrenciesIndex.OtherCurrency1)
			{
				double currencyValue=0;
				try
				{
					currencyValue = Convert.ToDouble(this.txtOtherCurrency1Value.Text);
				}
				catch
				{
					currencyValue = 0;
				}

				ArrayList currenciesAL = GlobalFunctions.GetSelectedCurrenciesArray();
			
				// All three rates are read fresh, so this path does not depend on the relation
				// fields being current.
				double currencyValue0 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrRate;
				double currencyValue1 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrRate;
				double currencyValue2 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrRate;


				double tmpCurrency0Relation, tmpCurrency2Relation;

				// Ratios are taken relative to the edited currency. With main PrRate 2 and
				// OtherCurrency1 PrRate 5, typing 25 gives 25 * 2 / 5 = 10 for the main box, the
				// inverse of the main-path example.
				tmpCurrency0Relation = currencyValue0 / currencyValue1;
				tmpCurrency2Relation = currencyValue2 / currencyValue1;
				


				double Cur0 = Math.Round(tmpCurrency0Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);
				double Cur2 = Math.Round(tmpCurrency2Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);

				string CurrValueString0 = Cur0.ToString();
				string CurrValueString2 = Cur2.ToString();


				// The global main value receives the rounded but unformatted text, such as "10".
				// The main box shows the number-formatted form that FixValueString produces.
				GlobalFunctions.CurrenciesMainCurrencyValue = CurrValueString0;

				FixValueString(eCurrenciesIndex.MainCurrency,CurrValueString0);
				FixValueString(eCurrenciesIndex.OtherCurrency2,CurrValueString2);

			}
			// Same as the OtherCurrency1 path with the second other currency as reference: ratios
			// are divided by OtherCurrency2's PrRate, and results go to the main box and
			// OtherCurrency1.
			if (changedCurrencyValue == eCurrenciesIndex.OtherCurrency2)
			{
				double currencyValue=0;
				try
				{
					currencyValue = Convert.ToDouble(this.txtOtherCurrency2Value.Text);
				}
				catch
				{
					currencyValue = 0;
				}

				ArrayList currenciesAL = GlobalFunctions.GetSelectedCurrenciesArray();


				double currencyValue0 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrRate;
				double currencyValue1 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrRate;
				double currencyValue2 = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrRate;


				double tmpCurrency0Relation,tmpCurrency1Relation;

				// Example: main PrRate 2, OtherCurrency1 PrRate 5, OtherCurrency2 PrRate 80 and a
				// typed 40 give 40 * 2 / 80 = 1 for main and 40 * 5 / 80 = 2.5 for OtherCurrency1.
				tmpCurrency0Relation = currencyValue0 / currencyValue2;
				tmpCurrency1Relation = currencyValue1 / currencyValue2;
				


				double Cur0 = Math.Round(tmpCurrency0Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);
				double Cur1 = Math.Round(tmpCurrency1Relation*currencyValue , GlobalFunctions.DECIMAL_ROUND);

				string CurrValueString0 = Cur0.ToString();
				string CurrValueString1 = Cur1.ToString();


				GlobalFunctions.CurrenciesMainCurrencyValue = CurrValueString0;

				FixValueString(eCurrenciesIndex.MainCurrency,CurrValueString0);
				FixValueString(eCurrenciesIndex.OtherCurrency1,CurrValueString1);
			}

		}
		
		/// <summary>
		/// Formats a computed value for display and writes it to the box for the given row. Text
		/// longer than MAX_VAL_STRING_LENGTH, before or after formatting with the "n" pattern,
		/// becomes 13 '#' characters. Example, with ',' for groups and '.' for decimals:
		/// "1234567.5" becomes "1,234,567.50" (12 characters, kept). "12345678901.5" passes the
		/// first check at 13 characters but becomes "12,345,678,901.50" (17, replaced).
		/// </summary>
		private void FixValueString(eCurrenciesIndex index,string inValString)
		{
			if (inValString.Length > MAX_VAL_STRING_LENGTH)
			{
				// Raw text over the limit is replaced without parsing.
				inValString = "#############";
			}
			else
			{
				double tmpVal = 0;
				try
				{
					tmpVal = Convert.ToDouble(inValString);
				}
				catch
				{
					tmpVal = 0;
				}
				// "n" adds group separators and the current culture's default number of decimal
				// places, so the formatted text can be several characters longer than the raw
				// number.
				inValString = tmpVal.ToString("n");
				if (inValString.Length > MAX_VAL_STRING_LENGTH)
				{
					inValString = "#############";
				}

			}
			// Zero is shown as a bare "0". This match needs "n" to produce exactly "0.00" in the
			// current culture. It pairs with the GotFocus handlers, which clear a box holding
			// exactly "0" so typing starts in an empty box.
			if (inValString == "0.00")
				inValString = "0";
			// An index other than the three rows writes nothing.
			if (index == eCurrenciesIndex.MainCurrency)
			{
				this.txtMainCurrencyValue.Text = inValString;
			}
			else if (index == eCurrenciesIndex.OtherCurrency1)
			{
				this.txtOtherCurrency1Value.Text = inValString;
			}
			else if (index == eCurrenciesIndex.OtherCurrency2)
			{
				this.txtOtherCurrency2Value.Text = inValString;
			}
		}


		/// <summary>
		/// Runs on every repaint. It sets GlobalFunctions.currentDisplayedForm, calls
		/// SendDestroyMessage, stretches the background over the client area, refreshes codes and
		/// values through fixCurrencyChange, then draws a one-pixel black frame around each value
		/// box.
		/// </summary>
		private void frmCurrency_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();

			e.Graphics.DrawImage( 
				m_BackgroungBmp, 
				this.ClientRectangle, 
				new Rectangle( 0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height ), 
				GraphicsUnit.Pixel );
			
			// Each paint rereads the selection list, relabels the buttons and recalculates from
			// whichever box or button has focus, so the displayed codes and values match the list
			// as it stands at that paint.
			fixCurrencyChange();


			Pen drawPen = new Pen(Color.Black);
			Rectangle tmpRectangle;
			
			Control[] itemsArray = new Control[] {this.txtMainCurrencyValue,this.txtOtherCurrency1Value,this.txtOtherCurrency2Value};
			
			foreach (Control valueBox in itemsArray)
			{
				tmpRectangle = valueBox.Bounds;
				// Offsetting by -1 and growing by 1 puts the frame just outside the box. A box at
				// x=83 with width 97 covers pixels 83 to 179; the frame rectangle starts at x=82
				// with width 98, so its sides are drawn at x=82 and x=180.
				tmpRectangle.Offset(-1,-1);
				tmpRectangle.Width += 1;
				tmpRectangle.Height += 1;

				e.Graphics.DrawRectangle(drawPen,tmpRectangle);
			}
			// The pen is created on each paint and released here.
			drawPen.Dispose();
		}


		/// <summary>
		/// Forwards disposal to the base form, which disposes the controls held in its Controls
		/// collection.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// Creates the menu handler for this screen, hides the parent form and records this form in
		/// GlobalFunctions.currentForm. frmCurrency_Closing reverses the last two steps.
		/// </summary>
		private void frmCurrency_Load(object sender, System.EventArgs e)
		{
			menuHandler = new MenuHandler(this,"Currency");

			if (mParentForm != null)
			{
				// Skipped when no parent was passed to the constructor.
				mParentForm.Hide();
			}
			GlobalFunctions.currentForm = this;
		}

		/// <summary>
		/// Saves the selected currencies, the displayed last-update text and the main value before
		/// the form goes. It then stops the timer in case its single tick has not run yet, and
		/// hands GlobalFunctions.currentForm back to the parent when there is one.
		/// </summary>
		private void frmCurrency_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			GlobalXmlFunctions.WriteSelctedCurrencies(
				GlobalFunctions.GetSelectedCurrenciesArray(),
				this.ilLastUpdateDate.Text,
				this.txtMainCurrencyValue.Text);

			// Stopping the timer here keeps a pending tick from reporting this form after it has
			// started closing.
			this.FrmUsertimer.Enabled = false;
			

			// With no parent, currentForm keeps pointing at this form.
			if (mParentForm != null)
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		/// <summary>
		/// Creates every control, the menu and the timer for a 320 by 180 landscape client area,
		/// and wires all event handlers. It sets the same fields and handlers as
		/// InitializeComponentPort, differing in positions, sizes and a few placeholder texts, so
		/// either can run from the constructor. Most of the texts assigned here are replaced later
		/// by the constructor, FixSelectedCurrenciesData or calculateAndShowCurrencyRelations.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.imageLabelTitle = new ImageLabelControl.ImageLabel();
			this.ilmainCurrency = new ImageLabelControl.ImageLabel();
			this.ilOtherCurrency1 = new ImageLabelControl.ImageLabel();
			this.ilOtherCurrency2 = new ImageLabelControl.ImageLabel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitUpdateRates = new System.Windows.Forms.MenuItem();
			this.mitClear = new System.Windows.Forms.MenuItem();
			this.mitChangeCurrency = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitAboutWorldMate = new System.Windows.Forms.MenuItem();
			this.txtMainCurrencyValue = new System.Windows.Forms.TextBox();
			this.txtOtherCurrency1Value = new System.Windows.Forms.TextBox();
			this.txtOtherCurrency2Value = new System.Windows.Forms.TextBox();
			this.ilCurrencyData1 = new ImageLabelControl.ImageLabel();
			this.ilCurrencyData2 = new ImageLabelControl.ImageLabel();
			this.ilLastUpdate = new ImageLabelControl.ImageLabel();
			this.ilLastUpdateDate = new ImageLabelControl.ImageLabel();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.txtForFocusUp = new System.Windows.Forms.TextBox();
			this.txtForFocusDown = new System.Windows.Forms.TextBox();
			this.ilCurrencyData3 = new ImageLabelControl.ImageLabel();
			// 
			// imageLabelTitle
			// 
			this.imageLabelTitle.BackGroundImage = null;
			this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
			this.imageLabelTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.imageLabelTitle.Location = new System.Drawing.Point(5, 2);
			this.imageLabelTitle.Multiline = false;
			this.imageLabelTitle.Size = new System.Drawing.Size(225, 23);
			this.imageLabelTitle.Text = "lblTitle";
			this.imageLabelTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilmainCurrency
			// 
			this.ilmainCurrency.BackGroundImage = null;
			this.ilmainCurrency.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilmainCurrency.ForeColor = System.Drawing.Color.Black;
			this.ilmainCurrency.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilmainCurrency.Location = new System.Drawing.Point(17, 37);
			this.ilmainCurrency.Multiline = false;
			this.ilmainCurrency.Size = new System.Drawing.Size(46, 23);
			this.ilmainCurrency.Text = "USD";
			this.ilmainCurrency.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// The currency buttons handle their own focus and arrow keys. KeyDown shows the
			// pressed image on Enter and KeyUp opens the picker, so the dialog opens when the key
			// is released.
			this.ilmainCurrency.LostFocus += new System.EventHandler(this.ilmainCurrency_LostFocus);
			this.ilmainCurrency.GotFocus += new System.EventHandler(this.ilmainCurrency_GotFocus);
			this.ilmainCurrency.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilmainCurrency_KeyDown);
			this.ilmainCurrency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilmainCurrency_KeyUp);
			// 
			// ilOtherCurrency1
			// 
			this.ilOtherCurrency1.BackGroundImage = null;
			this.ilOtherCurrency1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOtherCurrency1.ForeColor = System.Drawing.Color.Black;
			this.ilOtherCurrency1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOtherCurrency1.Location = new System.Drawing.Point(17, 66);
			this.ilOtherCurrency1.Multiline = false;
			this.ilOtherCurrency1.Size = new System.Drawing.Size(46, 23);
			this.ilOtherCurrency1.Text = "EUR";
			this.ilOtherCurrency1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOtherCurrency1.LostFocus += new System.EventHandler(this.ilOtherCurrency1_LostFocus);
			this.ilOtherCurrency1.GotFocus += new System.EventHandler(this.ilOtherCurrency1_GotFocus);
			this.ilOtherCurrency1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency1_KeyDown);
			this.ilOtherCurrency1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency1_KeyUp);
			// 
			// ilOtherCurrency2
			// 
			this.ilOtherCurrency2.BackGroundImage = null;
			this.ilOtherCurrency2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOtherCurrency2.ForeColor = System.Drawing.Color.Black;
			this.ilOtherCurrency2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOtherCurrency2.Location = new System.Drawing.Point(17, 94);
			this.ilOtherCurrency2.Multiline = false;
			this.ilOtherCurrency2.Size = new System.Drawing.Size(46, 23);
			this.ilOtherCurrency2.Text = "YEN";
			this.ilOtherCurrency2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOtherCurrency2.LostFocus += new System.EventHandler(this.ilOtherCurrency2_LostFocus);
			this.ilOtherCurrency2.GotFocus += new System.EventHandler(this.ilOtherCurrency2_GotFocus);
			this.ilOtherCurrency2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency2_KeyDown);
			this.ilOtherCurrency2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency2_KeyUp);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitServices);
			this.mainMenu1.MenuItems.Add(this.mitMenu);
			// 
			// mitServices
			// 
			this.mitServices.Text = "Services";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitUpdateRates);
			this.mitMenu.MenuItems.Add(this.mitClear);
			this.mitMenu.MenuItems.Add(this.mitChangeCurrency);
			// This item has the text "-" and no Click handler; it sits between the converter
			// commands and the general ones.
			this.mitMenu.MenuItems.Add(this.menuItem6);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAboutWorldMate);
			this.mitMenu.Text = "Menu";
			// 
			// mitUpdateRates
			// 
			this.mitUpdateRates.Text = "Update Rates";
			this.mitUpdateRates.Click += new System.EventHandler(this.mitUpdateRates_Click);
			// 
			// mitClear
			// 
			this.mitClear.Text = "Clear";
			this.mitClear.Click += new System.EventHandler(this.mitClear_Click);
			// 
			// mitChangeCurrency
			// 
			this.mitChangeCurrency.Text = "Change Currency";
			this.mitChangeCurrency.Click += new System.EventHandler(this.mitChangeCurrency_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// mitSettings
			// 
			this.mitSettings.Text = "Settings";
			this.mitSettings.Click += new System.EventHandler(this.mitSettings_Click);
			// 
			// mitHomeScreen
			// 
			this.mitHomeScreen.Text = "mitHomeScreen";
			this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
			// 
			// mitSubscribe
			// 
			this.mitSubscribe.Text = "mitSubscribe";
			this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitAboutWorldMate
			// 
			this.mitAboutWorldMate.Text = "About WorldMate ";
			this.mitAboutWorldMate.Click += new System.EventHandler(this.mitAboutWorldMate_Click);
			// 
			// txtMainCurrencyValue
			// 
			this.txtMainCurrencyValue.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtMainCurrencyValue.Location = new System.Drawing.Point(83, 37);
			// MaxLength bounds what the user types; text set by code, such as results from
			// FixValueString, is not limited by it.
			this.txtMainCurrencyValue.MaxLength = 11;
			this.txtMainCurrencyValue.Size = new System.Drawing.Size(97, 21);
			this.txtMainCurrencyValue.Text = "0";
			this.txtMainCurrencyValue.LostFocus += new System.EventHandler(this.txtMainCurrencyValue_LostFocus);
			this.txtMainCurrencyValue.GotFocus += new System.EventHandler(this.txtMainCurrencyValue_GotFocus);
			this.txtMainCurrencyValue.TextChanged += new System.EventHandler(this.txtMainCurrencyValue_TextChanged);
			// Key presses go to a shared handler in GlobalFunctions, while the form's own KeyDown
			// handler deals with navigation and Enter.
			this.txtMainCurrencyValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			this.txtMainCurrencyValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMainCurrencyValue_KeyDown);
			// 
			// txtOtherCurrency1Value
			// 
			this.txtOtherCurrency1Value.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtOtherCurrency1Value.Location = new System.Drawing.Point(83, 66);
			this.txtOtherCurrency1Value.MaxLength = 11;
			this.txtOtherCurrency1Value.Size = new System.Drawing.Size(97, 21);
			this.txtOtherCurrency1Value.Text = "0";
			this.txtOtherCurrency1Value.LostFocus += new System.EventHandler(this.txtOtherCurrency1Value_LostFocus);
			this.txtOtherCurrency1Value.GotFocus += new System.EventHandler(this.txtOtherCurrency1Value_GotFocus);
			this.txtOtherCurrency1Value.TextChanged += new System.EventHandler(this.txtOtherCurrency1Value_TextChanged);
			this.txtOtherCurrency1Value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOtherCurrency1Value_KeyDown);
			this.txtOtherCurrency1Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// txtOtherCurrency2Value
			// 
			this.txtOtherCurrency2Value.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtOtherCurrency2Value.Location = new System.Drawing.Point(83, 95);
			this.txtOtherCurrency2Value.MaxLength = 11;
			this.txtOtherCurrency2Value.Size = new System.Drawing.Size(97, 21);
			this.txtOtherCurrency2Value.Text = "0";
			this.txtOtherCurrency2Value.LostFocus += new System.EventHandler(this.txtOtherCurrency2Value_LostFocus);
			this.txtOtherCurrency2Value.GotFocus += new System.EventHandler(this.txtOtherCurrency2Value_GotFocus);
			this.txtOtherCurrency2Value.TextChanged += new System.EventHandler(this.txtOtherCurrency2Value_TextChanged);
			this.txtOtherCurrency2Value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOtherCurrency2Value_KeyDown);
			this.txtOtherCurrency2Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// ilCurrencyData1
			// 
			this.ilCurrencyData1.BackGroundImage = null;
			this.ilCurrencyData1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData1.Location = new System.Drawing.Point(5, 130);
			this.ilCurrencyData1.Multiline = false;
			this.ilCurrencyData1.Size = new System.Drawing.Size(48, 23);
			this.ilCurrencyData1.Text = "1 USD ";
			this.ilCurrencyData1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilCurrencyData2
			// 
			this.ilCurrencyData2.BackGroundImage = null;
			this.ilCurrencyData2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData2.Location = new System.Drawing.Point(59, 130);
			this.ilCurrencyData2.Multiline = false;
			this.ilCurrencyData2.Size = new System.Drawing.Size(121, 23);
			this.ilCurrencyData2.Text = "= 18.5 YEN";
			this.ilCurrencyData2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilLastUpdate
			// 
			this.ilLastUpdate.BackGroundImage = null;
			this.ilLastUpdate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilLastUpdate.ForeColor = System.Drawing.Color.White;
			this.ilLastUpdate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilLastUpdate.Location = new System.Drawing.Point(5, 159);
			this.ilLastUpdate.Multiline = false;
			this.ilLastUpdate.Size = new System.Drawing.Size(109, 23);
			this.ilLastUpdate.Text = "Last Update: 10/12/04";
			this.ilLastUpdate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilLastUpdateDate
			// 
			this.ilLastUpdateDate.BackGroundImage = null;
			this.ilLastUpdateDate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilLastUpdateDate.ForeColor = System.Drawing.Color.White;
			this.ilLastUpdateDate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilLastUpdateDate.Location = new System.Drawing.Point(120, 159);
			this.ilLastUpdateDate.Multiline = false;
			this.ilLastUpdateDate.Size = new System.Drawing.Size(153, 23);
			this.ilLastUpdateDate.Text = "10/12/04";
			this.ilLastUpdateDate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// txtForFocusUp
			// 
			this.txtForFocusUp.Location = new System.Drawing.Point(80, 8);
			// Zero width keeps this box from showing while it can still take focus; see
			// txtForFocusUp_GotFocus.
			this.txtForFocusUp.Size = new System.Drawing.Size(0, 24);
			this.txtForFocusUp.Text = "textBox1";
			this.txtForFocusUp.GotFocus += new System.EventHandler(this.txtForFocusUp_GotFocus);
			// 
			// txtForFocusDown
			// 
			this.txtForFocusDown.Location = new System.Drawing.Point(128, 0);
			this.txtForFocusDown.Size = new System.Drawing.Size(0, 24);
			this.txtForFocusDown.Text = "textBox1";
			this.txtForFocusDown.GotFocus += new System.EventHandler(this.txtForFocusDown_GotFocus);
			// 
			// ilCurrencyData3
			// 
			this.ilCurrencyData3.BackGroundImage = null;
			this.ilCurrencyData3.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData3.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData3.Location = new System.Drawing.Point(184, 130);
			this.ilCurrencyData3.Multiline = false;
			this.ilCurrencyData3.Size = new System.Drawing.Size(114, 23);
			this.ilCurrencyData3.Text = "= 18.5 YEN";
			this.ilCurrencyData3.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmCurrency
			// 
			this.ClientSize = new System.Drawing.Size(320, 180);
			this.Controls.Add(this.imageLabelTitle);
			this.Controls.Add(this.ilCurrencyData3);
			this.Controls.Add(this.ilLastUpdateDate);
			this.Controls.Add(this.ilLastUpdate);
			this.Controls.Add(this.ilCurrencyData2);
			this.Controls.Add(this.ilCurrencyData1);
			this.Controls.Add(this.ilOtherCurrency2);
			this.Controls.Add(this.ilmainCurrency);
			this.Controls.Add(this.ilOtherCurrency1);
			this.Controls.Add(this.txtForFocusUp);
			this.Controls.Add(this.txtMainCurrencyValue);
			this.Controls.Add(this.txtOtherCurrency1Value);
			this.Controls.Add(this.txtOtherCurrency2Value);
			this.Controls.Add(this.txtForFocusDown);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmCurrency_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCurrency_Closing);
			this.Load += new System.EventHandler(this.frmCurrency_Load);

		}
		/// <summary>
		/// Portrait counterpart of InitializeComponentLand for a 240 by 266 client area. The
		/// currency buttons are wider, the value boxes start at x=89, the ratio labels use two
		/// rows, and the last-update labels sit near the bottom.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.imageLabelTitle = new ImageLabelControl.ImageLabel();
			this.ilmainCurrency = new ImageLabelControl.ImageLabel();
			this.ilOtherCurrency1 = new ImageLabelControl.ImageLabel();
			this.ilOtherCurrency2 = new ImageLabelControl.ImageLabel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitUpdateRates = new System.Windows.Forms.MenuItem();
			this.mitClear = new System.Windows.Forms.MenuItem();
			this.mitChangeCurrency = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitAboutWorldMate = new System.Windows.Forms.MenuItem();
			this.txtMainCurrencyValue = new System.Windows.Forms.TextBox();
			this.txtOtherCurrency1Value = new System.Windows.Forms.TextBox();
			this.txtOtherCurrency2Value = new System.Windows.Forms.TextBox();
			this.ilCurrencyData1 = new ImageLabelControl.ImageLabel();
			this.ilCurrencyData2 = new ImageLabelControl.ImageLabel();
			this.ilLastUpdate = new ImageLabelControl.ImageLabel();
			this.ilLastUpdateDate = new ImageLabelControl.ImageLabel();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.txtForFocusUp = new System.Windows.Forms.TextBox();
			this.txtForFocusDown = new System.Windows.Forms.TextBox();
			this.ilCurrencyData3 = new ImageLabelControl.ImageLabel();
			// 
			// imageLabelTitle
			// 
			this.imageLabelTitle.BackGroundImage = null;
			this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
			this.imageLabelTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.imageLabelTitle.Location = new System.Drawing.Point(5, 3);
			this.imageLabelTitle.Multiline = false;
			this.imageLabelTitle.Size = new System.Drawing.Size(230, 23);
			this.imageLabelTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilmainCurrency
			// 
			this.ilmainCurrency.BackGroundImage = null;
			this.ilmainCurrency.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilmainCurrency.ForeColor = System.Drawing.Color.Black;
			this.ilmainCurrency.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilmainCurrency.Location = new System.Drawing.Point(5, 33);
			this.ilmainCurrency.Multiline = false;
			this.ilmainCurrency.Size = new System.Drawing.Size(78, 23);
			this.ilmainCurrency.Text = "USD";
			this.ilmainCurrency.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilmainCurrency.LostFocus += new System.EventHandler(this.ilmainCurrency_LostFocus);
			this.ilmainCurrency.GotFocus += new System.EventHandler(this.ilmainCurrency_GotFocus);
			this.ilmainCurrency.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilmainCurrency_KeyUp);
			this.ilmainCurrency.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilmainCurrency_KeyDown);
			// 
			// ilOtherCurrency1
			// 
			this.ilOtherCurrency1.BackGroundImage = null;
			this.ilOtherCurrency1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOtherCurrency1.ForeColor = System.Drawing.Color.Black;
			this.ilOtherCurrency1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOtherCurrency1.Location = new System.Drawing.Point(5, 62);
			this.ilOtherCurrency1.Multiline = false;
			this.ilOtherCurrency1.Size = new System.Drawing.Size(78, 23);
			this.ilOtherCurrency1.Text = "EUR";
			this.ilOtherCurrency1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOtherCurrency1.LostFocus += new System.EventHandler(this.ilOtherCurrency1_LostFocus);
			this.ilOtherCurrency1.GotFocus += new System.EventHandler(this.ilOtherCurrency1_GotFocus);
			this.ilOtherCurrency1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency1_KeyUp);
			this.ilOtherCurrency1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency1_KeyDown);
			// 
			// ilOtherCurrency2
			// 
			this.ilOtherCurrency2.BackGroundImage = null;
			this.ilOtherCurrency2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOtherCurrency2.ForeColor = System.Drawing.Color.Black;
			this.ilOtherCurrency2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOtherCurrency2.Location = new System.Drawing.Point(5, 91);
			this.ilOtherCurrency2.Multiline = false;
			this.ilOtherCurrency2.Size = new System.Drawing.Size(78, 23);
			this.ilOtherCurrency2.Text = "YEN";
			this.ilOtherCurrency2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOtherCurrency2.LostFocus += new System.EventHandler(this.ilOtherCurrency2_LostFocus);
			this.ilOtherCurrency2.GotFocus += new System.EventHandler(this.ilOtherCurrency2_GotFocus);
			this.ilOtherCurrency2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency2_KeyUp);
			this.ilOtherCurrency2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilOtherCurrency2_KeyDown);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitServices);
			this.mainMenu1.MenuItems.Add(this.mitMenu);
			// 
			// mitServices
			// 
			this.mitServices.Text = "Services";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitUpdateRates);
			this.mitMenu.MenuItems.Add(this.mitClear);
			this.mitMenu.MenuItems.Add(this.mitChangeCurrency);
			this.mitMenu.MenuItems.Add(this.menuItem6);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAboutWorldMate);
			this.mitMenu.Text = "Menu";
			// 
			// mitUpdateRates
			// 
			this.mitUpdateRates.Text = "Update Rates";
			this.mitUpdateRates.Click += new System.EventHandler(this.mitUpdateRates_Click);
			// 
			// mitClear
			// 
			this.mitClear.Text = "Clear";
			this.mitClear.Click += new System.EventHandler(this.mitClear_Click);
			// 
			// mitChangeCurrency
			// 
			this.mitChangeCurrency.Text = "Change Currency";
			this.mitChangeCurrency.Click += new System.EventHandler(this.mitChangeCurrency_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "-";
			// 
			// mitSettings
			// 
			this.mitSettings.Text = "Settings";
			this.mitSettings.Click += new System.EventHandler(this.mitSettings_Click);
			// 
			// mitHomeScreen
			// 
			this.mitHomeScreen.Text = "mitHomeScreen";
			this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
			// 
			// mitSubscribe
			// 
			this.mitSubscribe.Text = "mitSubscribe";
			this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitAboutWorldMate
			// 
			this.mitAboutWorldMate.Text = "About WorldMate ";
			this.mitAboutWorldMate.Click += new System.EventHandler(this.mitAboutWorldMate_Click);
			// 
			// txtMainCurrencyValue
			// 
			this.txtMainCurrencyValue.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtMainCurrencyValue.Location = new System.Drawing.Point(89, 33);
			this.txtMainCurrencyValue.MaxLength = 11;
			this.txtMainCurrencyValue.Size = new System.Drawing.Size(141, 21);
			this.txtMainCurrencyValue.Text = "0";
			this.txtMainCurrencyValue.LostFocus += new System.EventHandler(this.txtMainCurrencyValue_LostFocus);
			this.txtMainCurrencyValue.GotFocus += new System.EventHandler(this.txtMainCurrencyValue_GotFocus);
			this.txtMainCurrencyValue.TextChanged += new System.EventHandler(this.txtMainCurrencyValue_TextChanged);
			this.txtMainCurrencyValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMainCurrencyValue_KeyDown);
			this.txtMainCurrencyValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// txtOtherCurrency1Value
			// 
			this.txtOtherCurrency1Value.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtOtherCurrency1Value.Location = new System.Drawing.Point(89, 62);
			this.txtOtherCurrency1Value.MaxLength = 11;
			this.txtOtherCurrency1Value.Size = new System.Drawing.Size(141, 21);
			this.txtOtherCurrency1Value.Text = "0";
			this.txtOtherCurrency1Value.LostFocus += new System.EventHandler(this.txtOtherCurrency1Value_LostFocus);
			this.txtOtherCurrency1Value.GotFocus += new System.EventHandler(this.txtOtherCurrency1Value_GotFocus);
			this.txtOtherCurrency1Value.TextChanged += new System.EventHandler(this.txtOtherCurrency1Value_TextChanged);
			this.txtOtherCurrency1Value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOtherCurrency1Value_KeyDown);
			this.txtOtherCurrency1Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// txtOtherCurrency2Value
			// 
			this.txtOtherCurrency2Value.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.txtOtherCurrency2Value.Location = new System.Drawing.Point(89, 91);
			this.txtOtherCurrency2Value.MaxLength = 11;
			this.txtOtherCurrency2Value.Size = new System.Drawing.Size(141, 21);
			this.txtOtherCurrency2Value.Text = "0";
			this.txtOtherCurrency2Value.LostFocus += new System.EventHandler(this.txtOtherCurrency2Value_LostFocus);
			this.txtOtherCurrency2Value.GotFocus += new System.EventHandler(this.txtOtherCurrency2Value_GotFocus);
			this.txtOtherCurrency2Value.TextChanged += new System.EventHandler(this.txtOtherCurrency2Value_TextChanged);
			this.txtOtherCurrency2Value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtOtherCurrency2Value_KeyDown);
			this.txtOtherCurrency2Value.KeyPress += new System.Windows.Forms.KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// ilCurrencyData1
			// 
			this.ilCurrencyData1.BackGroundImage = null;
			this.ilCurrencyData1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData1.Location = new System.Drawing.Point(28, 123);
			this.ilCurrencyData1.Multiline = false;
			this.ilCurrencyData1.Size = new System.Drawing.Size(48, 23);
			this.ilCurrencyData1.Text = "1 USD ";
			this.ilCurrencyData1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilCurrencyData2
			// 
			this.ilCurrencyData2.BackGroundImage = null;
			this.ilCurrencyData2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData2.Location = new System.Drawing.Point(89, 142);
			this.ilCurrencyData2.Multiline = false;
			this.ilCurrencyData2.Size = new System.Drawing.Size(141, 23);
			this.ilCurrencyData2.Text = "= 18.5 YEN";
			this.ilCurrencyData2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilLastUpdate
			// 
			this.ilLastUpdate.BackGroundImage = null;
			this.ilLastUpdate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilLastUpdate.ForeColor = System.Drawing.Color.White;
			this.ilLastUpdate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilLastUpdate.Location = new System.Drawing.Point(5, 238);
			this.ilLastUpdate.Multiline = false;
			this.ilLastUpdate.Size = new System.Drawing.Size(103, 23);
			this.ilLastUpdate.Text = "Last Update: 10/12/04";
			this.ilLastUpdate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilLastUpdateDate
			// 
			this.ilLastUpdateDate.BackGroundImage = null;
			this.ilLastUpdateDate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilLastUpdateDate.ForeColor = System.Drawing.Color.White;
			this.ilLastUpdateDate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilLastUpdateDate.Location = new System.Drawing.Point(114, 238);
			this.ilLastUpdateDate.Multiline = false;
			this.ilLastUpdateDate.Size = new System.Drawing.Size(116, 23);
			this.ilLastUpdateDate.Text = "10/12/04";
			this.ilLastUpdateDate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// txtForFocusUp
			// 
			this.txtForFocusUp.Location = new System.Drawing.Point(80, 8);
			this.txtForFocusUp.Size = new System.Drawing.Size(0, 24);
			this.txtForFocusUp.Text = "textBox1";
			this.txtForFocusUp.GotFocus += new System.EventHandler(this.txtForFocusUp_GotFocus);
			// 
			// txtForFocusDown
			// 
			this.txtForFocusDown.Location = new System.Drawing.Point(128, 0);
			this.txtForFocusDown.Size = new System.Drawing.Size(0, 24);
			this.txtForFocusDown.Text = "textBox1";
			this.txtForFocusDown.GotFocus += new System.EventHandler(this.txtForFocusDown_GotFocus);
			// 
			// ilCurrencyData3
			// 
			this.ilCurrencyData3.BackGroundImage = null;
			this.ilCurrencyData3.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilCurrencyData3.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilCurrencyData3.Location = new System.Drawing.Point(89, 123);
			this.ilCurrencyData3.Multiline = false;
			this.ilCurrencyData3.Size = new System.Drawing.Size(141, 23);
			this.ilCurrencyData3.Text = "= 18.5 YEN";
			this.ilCurrencyData3.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmCurrency
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.imageLabelTitle);
			this.Controls.Add(this.ilCurrencyData3);
			this.Controls.Add(this.ilLastUpdateDate);
			this.Controls.Add(this.ilLastUpdate);
			this.Controls.Add(this.ilCurrencyData2);
			this.Controls.Add(this.ilCurrencyData1);
			this.Controls.Add(this.ilOtherCurrency2);
			this.Controls.Add(this.ilmainCurrency);
			this.Controls.Add(this.ilOtherCurrency1);
			this.Controls.Add(this.txtForFocusUp);
			this.Controls.Add(this.txtMainCurrencyValue);
			this.Controls.Add(this.txtOtherCurrency1Value);
			this.Controls.Add(this.txtOtherCurrency2Value);
			this.Controls.Add(this.txtForFocusDown);
			this.Menu = this.mainMenu1;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmCurrency_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCurrency_Closing);
			this.Load += new System.EventHandler(this.frmCurrency_Load);
		}

		/// <summary>
		/// Puts "0" back into a box left empty when focus leaves, undoing the clearing done by the
		/// GotFocus handler when nothing was typed.
		/// </summary>
		private void txtMainCurrencyValue_LostFocus(object sender, System.EventArgs e)
		{
			if (txtMainCurrencyValue.Text == "")
			{
				txtMainCurrencyValue.Text = "0";
			}
		}
		
		/// <summary>
		/// Left with the caret at the start moves focus to the button on the same row. Enter acts
		/// like releasing Enter on that button, which opens the currency picker for this row. Up
		/// and Down move to the previous or next tab-stop control without wrapping.
		/// </summary>
		private void txtMainCurrencyValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Left)
			{
				if (this.txtMainCurrencyValue.SelectionStart == 0)
					this.ilmainCurrency.Focus();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				KeyEventArgs ae = new KeyEventArgs(Keys.Enter);
				// A null sender is acceptable because ilmainCurrency_KeyUp reads only the key
				// code.
				ilmainCurrency_KeyUp(null, ae);
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				this.SelectNextControl(this.txtMainCurrencyValue, e.KeyCode == Keys.Down, true, false, false);
		}
		
		/// <summary>
		/// Same navigation as txtMainCurrencyValue_KeyDown, for the OtherCurrency1 row.
		/// </summary>
		private void txtOtherCurrency1Value_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Left)
			{
				if (this.txtOtherCurrency1Value.SelectionStart == 0)
					this.ilOtherCurrency1.Focus();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				KeyEventArgs ae = new KeyEventArgs(Keys.Enter);
				ilOtherCurrency1_KeyUp(null, ae);
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				this.SelectNextControl(this.txtOtherCurrency1Value, e.KeyCode == Keys.Down, true, false, false);
		}
		
		/// <summary>
		/// Same navigation as txtMainCurrencyValue_KeyDown, for the OtherCurrency2 row.
		/// </summary>
		private void txtOtherCurrency2Value_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Left)
			{
				if (this.txtOtherCurrency2Value.SelectionStart == 0)
					this.ilOtherCurrency2.Focus();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				KeyEventArgs ae = new KeyEventArgs(Keys.Enter);
				ilOtherCurrency2_KeyUp(null, ae);
			}
			else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				this.SelectNextControl(this.txtOtherCurrency2Value, e.KeyCode == Keys.Down, true, false, false);
		}


		/// <summary>
		/// Recalculates only while this box has focus. Typing drives the conversion, but text that
		/// code writes into an unfocused box does not start another one.
		/// </summary>
		private void txtMainCurrencyValue_TextChanged(object sender, System.EventArgs e)
		{
			if (txtMainCurrencyValue.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.MainCurrency);
			}
		}
		
		/// <summary>
		/// The same focus rule holds for both other boxes, each passing its own row to
		/// CalculateCurrencyValues.
		/// </summary>
		private void txtOtherCurrency1Value_TextChanged(object sender, System.EventArgs e)
		{
			if (txtOtherCurrency1Value.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency1);
			}
		}
		private void txtOtherCurrency2Value_TextChanged(object sender, System.EventArgs e)
		{
			if (txtOtherCurrency2Value.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency2);
			}
		}
		/// <summary>
		/// Opens the services dialog modally between LeaveForm and ReEnterForm, so the selection is
		/// saved and focus handlers are detached while it is up. The dialog is disposed once it
		/// closes.
		/// </summary>
		private void mitServices_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			frmServices frmSer = new frmServices(this);
			frmSer.ShowDialog();
			frmSer.Dispose();
			ReEnterForm();
		}

		/// <summary>
		/// Records this box as LastFocusedControl, then asks GlobalFunctions for numeric input and
		/// no auto-complete on the focused control. A lone "0" is cleared so typing replaces it
		/// rather than appending to it, and the caret goes after any remaining text.
		/// </summary>
		private void txtMainCurrencyValue_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = this.txtMainCurrencyValue;
			GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_NUMBERS);
			GlobalFunctions.DisableFoucusedControlAutoComplete();
			if (txtMainCurrencyValue.Text == "0")
			{
				txtMainCurrencyValue.Text = "" ;
			}
			this.txtMainCurrencyValue.SelectionStart = this.txtMainCurrencyValue.Text.Length;
		}

		/// <summary>
		/// Same steps as txtMainCurrencyValue_GotFocus for the OtherCurrency1 box.
		/// </summary>
		private void txtOtherCurrency1Value_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = this.txtOtherCurrency1Value;
			GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_NUMBERS);
			GlobalFunctions.DisableFoucusedControlAutoComplete();
			if (txtOtherCurrency1Value.Text == "0")
			{
				txtOtherCurrency1Value.Text = "" ;
			}
			this.txtOtherCurrency1Value.SelectionStart = this.txtOtherCurrency1Value.Text.Length;
		}

		/// <summary>
		/// Same steps as txtMainCurrencyValue_GotFocus for the OtherCurrency2 box.
		/// </summary>
		private void txtOtherCurrency2Value_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = this.txtOtherCurrency2Value;
			GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_NUMBERS);
			GlobalFunctions.DisableFoucusedControlAutoComplete();
			if (txtOtherCurrency2Value.Text == "0")
			{
				txtOtherCurrency2Value.Text = "" ;
			}
			this.txtOtherCurrency2Value.SelectionStart = this.txtOtherCurrency2Value.Text.Length;
		}

		/// <summary>
		/// Refreshes the three ISO-code labels and the ratio text from the current selection list,
		/// then recalculates from the row whose box or button has focus. When none of the six has
		/// focus, as after LeaveForm moves focus to ilCurrencyData1, the values stay as they are.
		/// </summary>
		private void fixCurrencyChange()
		{
			ArrayList currenciesAL = GlobalFunctions.GetSelectedCurrenciesArray();
			ilmainCurrency.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.MainCurrency]).PrISOcode;
			ilOtherCurrency1.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency1]).PrISOcode;
			ilOtherCurrency2.Text = ((CurrencyEntity)currenciesAL[(int)eCurrenciesIndex.OtherCurrency2]).PrISOcode;

			calculateAndShowCurrencyRelations();

			// The main row is checked first, so it wins whenever its button or box has focus.
			if (txtMainCurrencyValue.Focused || ilmainCurrency.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.MainCurrency);
			}
			else if (txtOtherCurrency1Value.Focused || ilOtherCurrency1.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency1);
			}
			else if (txtOtherCurrency2Value.Focused || ilOtherCurrency2.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency2);
			}

		}

		/// <summary>
		/// Right moves into this row's value box and Down to the next button; the top button has no
		/// Up branch. Enter only swaps in the pressed image here. The picker opens in
		/// ilmainCurrency_KeyUp when the key is released.
		/// </summary>
		private void ilmainCurrency_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Right)
			{
				txtMainCurrencyValue.Focus();
			}
            if (e.KeyCode == Keys.Down)
				this.ilOtherCurrency1.Focus();		
            
            if (e.KeyCode == Keys.Enter)
            {
                // The background is applied before the pressed image so the new image replaces the
                // focus image rather than being laid over it.
                ilmainCurrency.SetTransparentImage(m_BackgroungBmp);
                ilmainCurrency.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Down), Color.Magenta);
            }

		}

		/// <summary>
		/// Opens FrmChangeCurrency preset to the main row's currency, waits for it to close and
		/// returns focus to LastFocusedControl. If the dialog reports PrIsDone and its currency's
		/// ToString differs from the current entry, the entry is replaced and the selection saved.
		/// fixCurrencyChange then relabels and recomputes, and RefreshUI recomputes and saves once
		/// more.
		/// </summary>
		private void ilmainCurrency_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				FrmChangeCurrency frmChange = new FrmChangeCurrency();
				frmChange.PrSelectedCurrency = GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.MainCurrency];
				frmChange.ShowDialog();
				// Focus returns before the list is updated, so the fixCurrencyChange call below
				// recalculates from the row of that control.
				LastFocusedControl.Focus();
				// Comparing ToString values means a currency with the same string form counts as
				// unchanged, and nothing is saved or recomputed.
				if ((frmChange.PrIsDone ==true) &&
					(GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.MainCurrency].ToString() !=
						frmChange.PrSelectedCurrency.ToString()))
				{
					// The chosen entity is stored into the list returned by
					// GetSelectedCurrenciesArray. The save and fixCurrencyChange then read the
					// selection through that same call.
					GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.MainCurrency] = frmChange.PrSelectedCurrency;
					GlobalXmlFunctions.WriteSelctedCurrencies(
						GlobalFunctions.GetSelectedCurrenciesArray(),
						this.ilLastUpdateDate.Text,
						this.txtMainCurrencyValue.Text);
					fixCurrencyChange();
					RefreshUI();
				}
				frmChange.Dispose();
			}
		}

		/// <summary>
		/// Right enters the value box, Up and Down move to the neighbouring buttons, and Enter
		/// shows the pressed image.
		/// </summary>
		private void ilOtherCurrency1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Right)
			{
				txtOtherCurrency1Value.Focus();
			}
			if (e.KeyCode == Keys.Up)
			{
				ilmainCurrency.Focus();
			}
			if (e.KeyCode == Keys.Down)
			{
				ilOtherCurrency2.Focus();
			}

			if (e.KeyCode == Keys.Enter)
            {
                ilOtherCurrency1.SetTransparentImage(m_BackgroungBmp);
                ilOtherCurrency1.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Down), Color.Magenta);
            }
		}

		/// <summary>
		/// Same flow as ilmainCurrency_KeyUp for OtherCurrency1, without the RefreshUI call, so the
		/// last-update label is not reread and the selection is saved once.
		/// </summary>
		private void ilOtherCurrency1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				FrmChangeCurrency frmChange = new FrmChangeCurrency();
				frmChange.PrSelectedCurrency = GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency1];
				frmChange.ShowDialog();
				LastFocusedControl.Focus();
				if ((frmChange.PrIsDone ==true) &&
					(GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency1].ToString() !=
					frmChange.PrSelectedCurrency.ToString()))
				{
					GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency1] = frmChange.PrSelectedCurrency;
					GlobalXmlFunctions.WriteSelctedCurrencies(
						GlobalFunctions.GetSelectedCurrenciesArray(),
						this.ilLastUpdateDate.Text,
						this.txtMainCurrencyValue.Text);
					fixCurrencyChange();
				}
				frmChange.Dispose();
			}
		}
		
		/// <summary>
		/// Bottom button: Right and Up navigate and there is no Down branch; Enter shows the
		/// pressed image.
		/// </summary>
		private void ilOtherCurrency2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Right)
			{
				txtOtherCurrency2Value.Focus();
			}
			if (e.KeyCode == Keys.Up)
			{
				ilOtherCurrency1.Focus();
			}

			if (e.KeyCode == Keys.Enter)
            {
                ilOtherCurrency2.SetTransparentImage(m_BackgroungBmp);
                ilOtherCurrency2.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Down), Color.Magenta);
            }
		}

		/// <summary>
		/// Same flow as ilOtherCurrency1_KeyUp for the OtherCurrency2 row.
		/// </summary>
		private void ilOtherCurrency2_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				FrmChangeCurrency frmChange = new FrmChangeCurrency();
				frmChange.PrSelectedCurrency = GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency2];
				frmChange.ShowDialog();
				LastFocusedControl.Focus();
				if ((frmChange.PrIsDone ==true) &&
					(GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency2].ToString() !=
					frmChange.PrSelectedCurrency.ToString()))
				{
					GlobalFunctions.GetSelectedCurrenciesArray()[(int)eCurrenciesIndex.OtherCurrency2] = frmChange.PrSelectedCurrency;
					GlobalXmlFunctions.WriteSelctedCurrencies(
						GlobalFunctions.GetSelectedCurrenciesArray(),
						this.ilLastUpdateDate.Text,
						this.txtMainCurrencyValue.Text);
					fixCurrencyChange();
				}
				frmChange.Dispose();
			}
		}

		/// <summary>
		/// Same empty-to-"0" rule as txtMainCurrencyValue_LostFocus, for the two other boxes.
		/// </summary>
		private void txtOtherCurrency1Value_LostFocus(object sender, System.EventArgs e)
		{
			if (txtOtherCurrency1Value.Text == "")
			{
				txtOtherCurrency1Value.Text = "0";
			}
		}

		private void txtOtherCurrency2Value_LostFocus(object sender, System.EventArgs e)
		{
			if (txtOtherCurrency2Value.Text == "")
			{
				txtOtherCurrency2Value.Text = "0";
			}
		}

		/// <summary>
		/// Detaches the GotFocus and LostFocus handlers of all six focusable controls, so focus
		/// changes while another screen is open neither redraw the buttons, clear a "0" nor
		/// overwrite LastFocusedControl. Removing with a newly built delegate works because removal
		/// matches on target and method.
		/// </summary>
		private void DisableControlsFocusEvents()
		{
			try
			{
				this.ilmainCurrency.GotFocus -= new System.EventHandler(this.ilmainCurrency_GotFocus);
				this.ilmainCurrency.LostFocus -= new System.EventHandler(this.ilmainCurrency_LostFocus);
				this.ilOtherCurrency1.GotFocus -= new System.EventHandler(this.ilOtherCurrency1_GotFocus);
				this.ilOtherCurrency1.LostFocus -= new System.EventHandler(this.ilOtherCurrency1_LostFocus);
				this.ilOtherCurrency2.GotFocus -= new System.EventHandler(this.ilOtherCurrency2_GotFocus);
				this.ilOtherCurrency2.LostFocus -= new System.EventHandler(this.ilOtherCurrency2_LostFocus);
				this.txtMainCurrencyValue.GotFocus -= new System.EventHandler(this.txtMainCurrencyValue_GotFocus);
				this.txtMainCurrencyValue.LostFocus -= new System.EventHandler(this.txtMainCurrencyValue_LostFocus);
				this.txtOtherCurrency1Value.GotFocus -= new System.EventHandler(this.txtOtherCurrency1Value_GotFocus);
				this.txtOtherCurrency1Value.LostFocus -= new System.EventHandler(this.txtOtherCurrency1Value_LostFocus);
				this.txtOtherCurrency2Value.GotFocus -= new System.EventHandler(this.txtOtherCurrency2Value_GotFocus);
				this.txtOtherCurrency2Value.LostFocus -= new System.EventHandler(this.txtOtherCurrency2Value_LostFocus);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Reattaches the same twelve handlers. Each += adds another subscription, so every call
		/// needs a preceding DisableControlsFocusEvents to keep each handler attached once;
		/// LeaveForm and ReEnterForm keep that pairing.
		/// </summary>
		private void EnableControlsFocusEvents()
		{
			try
			{
				this.ilmainCurrency.GotFocus += new System.EventHandler(this.ilmainCurrency_GotFocus);
				this.ilmainCurrency.LostFocus += new System.EventHandler(this.ilmainCurrency_LostFocus);
				this.ilOtherCurrency1.GotFocus += new System.EventHandler(this.ilOtherCurrency1_GotFocus);
				this.ilOtherCurrency1.LostFocus += new System.EventHandler(this.ilOtherCurrency1_LostFocus);
				this.ilOtherCurrency2.GotFocus += new System.EventHandler(this.ilOtherCurrency2_GotFocus);
				this.ilOtherCurrency2.LostFocus += new System.EventHandler(this.ilOtherCurrency2_LostFocus);
				this.txtMainCurrencyValue.GotFocus += new System.EventHandler(this.txtMainCurrencyValue_GotFocus);
				this.txtMainCurrencyValue.LostFocus += new System.EventHandler(this.txtMainCurrencyValue_LostFocus);
				this.txtOtherCurrency1Value.GotFocus += new System.EventHandler(this.txtOtherCurrency1Value_GotFocus);
				this.txtOtherCurrency1Value.LostFocus += new System.EventHandler(this.txtOtherCurrency1Value_LostFocus);
				this.txtOtherCurrency2Value.GotFocus += new System.EventHandler(this.txtOtherCurrency2Value_GotFocus);
				this.txtOtherCurrency2Value.LostFocus += new System.EventHandler(this.txtOtherCurrency2Value_LostFocus);
			}
			catch
			{
			}
		}


		/// <summary>
		/// Restores the plain button image over the background when the button loses focus.
		/// </summary>
		private void ilmainCurrency_LostFocus(object sender, System.EventArgs e)
		{
			ilmainCurrency.SetTransparentImage(m_BackgroungBmp);
			ilmainCurrency.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small),Color.Magenta);
		}

		/// <summary>
		/// Records this button as LastFocusedControl, so dialogs return focus here, and shows the
		/// focus image. The other two buttons' handlers below do the same for their rows.
		/// </summary>
		private void ilmainCurrency_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = ilmainCurrency;

			ilmainCurrency.SetTransparentImage(m_BackgroungBmp);
			ilmainCurrency.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Focus),Color.Magenta);
		}

		private void ilOtherCurrency1_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = ilOtherCurrency1;

			ilOtherCurrency1.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency1.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Focus),Color.Magenta);
		}

		private void ilOtherCurrency1_LostFocus(object sender, System.EventArgs e)
		{
			ilOtherCurrency1.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency1.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small),Color.Magenta);
		}

		private void ilOtherCurrency2_GotFocus(object sender, System.EventArgs e)
		{
			LastFocusedControl = ilOtherCurrency2;
			ilOtherCurrency2.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency2.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Focus),Color.Magenta);
		}

		private void ilOtherCurrency2_LostFocus(object sender, System.EventArgs e)
		{
			ilOtherCurrency2.SetTransparentImage(m_BackgroungBmp);
			ilOtherCurrency2.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small),Color.Magenta);
		}

		/// <summary>
		/// Shows the wait cursor while GlobalFunctions.UpdateRates runs with the main value text
		/// and true. On failure it shows a connection warning built from resource strings and
		/// returns focus to LastFocusedControl. On success it refreshes the form through RefreshUI.
		/// </summary>
		private void mitUpdateRates_Click(object sender, System.EventArgs e)
		{
			GlobalFunctions.WaitCursorOn();
			bool success = GlobalFunctions.UpdateRates(txtMainCurrencyValue.Text, true);

			if (!success) //updates currency rates
			{
				// Each branch turns the wait cursor off once, before anything else is shown.
				GlobalFunctions.WaitCursorOff();

				MessageBox.Show(GlobalFunctions.GetResourceString("strConnectionToInternetFailed"), GlobalFunctions.GetResourceString("strWorldMateDesktopCompanion"),MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1);
				LastFocusedControl.Focus();
				return;
			}

			GlobalFunctions.WaitCursorOff();
			if (success)
			{
				RefreshUI();
			}
		}
		
		/// <summary>
		/// Public entry point that rereads the last-update text, rebuilds the ratio labels,
		/// recalculates from the focused row and saves the selection. Relations are recomputed
		/// before CalculateCurrencyValues because its main path reads the relation fields. The save
		/// comes last so it stores the recalculated main text.
		/// </summary>
		public void RefreshUI()
		{
			this.ilLastUpdateDate.Text = GlobalFunctions.CurrenciesLastUpdateDate;
			calculateAndShowCurrencyRelations();


			if (txtMainCurrencyValue.Focused || ilmainCurrency.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.MainCurrency);
			}
			else if (txtOtherCurrency1Value.Focused || ilOtherCurrency1.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency1);
			}
			else if (txtOtherCurrency2Value.Focused || ilOtherCurrency2.Focused)
			{
				CalculateCurrencyValues(eCurrenciesIndex.OtherCurrency2);
			}
			
			GlobalXmlFunctions.WriteSelctedCurrencies(
				GlobalFunctions.GetSelectedCurrenciesArray(),
				this.ilLastUpdateDate.Text,
				this.txtMainCurrencyValue.Text);
		}
		
		/// <summary>
		/// Undoes LeaveForm after another screen closes. Handlers are reattached first, so focusing
		/// the main box runs its GotFocus handler and updates LastFocusedControl. The timer is
		/// restarted, and codes and values are refreshed from the main row, which now holds focus.
		/// </summary>
		private void ReEnterForm()
		{
			EnableControlsFocusEvents();


			this.FrmUsertimer.Enabled =true;

			this.txtMainCurrencyValue.Focus();
			fixCurrencyChange();
		}

		/// <summary>
		/// Prepares for another screen: stops the timer, saves the selection and main value, moves
		/// focus to ilCurrencyData1 so no value box or button holds it, and detaches their focus
		/// handlers.
		/// </summary>
		private void LeaveForm()
		{
			this.FrmUsertimer.Enabled = false;
			GlobalXmlFunctions.WriteSelctedCurrencies(
				GlobalFunctions.GetSelectedCurrenciesArray(),
				this.ilLastUpdateDate.Text,
				this.txtMainCurrencyValue.Text);

			// LastFocusedControl is saved and restored around the focus move, so no handler
			// running during it can change which control dialogs later return to.
			Control tmpControl = LastFocusedControl;

			// Focus moves before the handlers are detached, so the current control's LostFocus
			// handler still runs. For a button, that restores its plain image; for a value box, it
			// refills an empty box with "0".
			this.ilCurrencyData1.Focus();
			DisableControlsFocusEvents();

			LastFocusedControl = tmpControl;
		}

		/// <summary>
		/// Runs once per enable: passes the eBriroLixForms.Currency value to
		/// WriteUserLastFormToRegistry, then disables the timer. The call therefore happens 500 ms
		/// after the form opens or returns from another screen.
		/// </summary>
		private void FrmUsertimer_Tick(object sender, System.EventArgs e)
		{
			GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.Currency );
			this.FrmUsertimer.Enabled =false;

		}

		/// <summary>
		/// Zeroes the stored main value and all three boxes. If one box has focus, its TextChanged
		/// recalculation runs with 0 and writes zero results to the other two.
		/// </summary>
		private void mitClear_Click(object sender, System.EventArgs e)
		{
			GlobalFunctions.CurrenciesMainCurrencyValue = "0";
			txtMainCurrencyValue.Text = "0";
			txtOtherCurrency1Value.Text = "0";
			txtOtherCurrency2Value.Text = "0";
		}

		/// <summary>
		/// Chooses the row from whichever button or value box has focus, defaulting to the main row
		/// when none does. It then runs the same picker flow as the button KeyUp handlers, without
		/// their refocus-first ordering differing and without the RefreshUI call.
		/// </summary>
		private void mitChangeCurrency_Click(object sender, System.EventArgs e)
		{
			eCurrenciesIndex  changedCurrency = eCurrenciesIndex.MainCurrency;
			if (ilmainCurrency.Focused || txtMainCurrencyValue.Focused)
			{
				changedCurrency = eCurrenciesIndex.MainCurrency;
			}
			else if (ilOtherCurrency1.Focused || txtOtherCurrency1Value.Focused)
			{
				changedCurrency = eCurrenciesIndex.OtherCurrency1;
			}
			else if (ilOtherCurrency2.Focused || txtOtherCurrency2Value.Focused)
			{
				changedCurrency = eCurrenciesIndex.OtherCurrency2;
			}
			FrmChangeCurrency frmChange = new FrmChangeCurrency();
			frmChange.PrSelectedCurrency = GlobalFunctions.GetSelectedCurrenciesArray()[(int)changedCurrency];
			frmChange.ShowDialog();
			LastFocusedControl.Focus();
			if ((frmChange.PrIsDone ==true) &&
				(GlobalFunctions.GetSelectedCurrenciesArray()[(int)changedCurrency].ToString() !=
				frmChange.PrSelectedCurrency.ToString()))
			{
				GlobalFunctions.GetSelectedCurrenciesArray()[(int)changedCurrency] = frmChange.PrSelectedCurrency;
				GlobalXmlFunctions.WriteSelctedCurrencies(
					GlobalFunctions.GetSelectedCurrenciesArray(),
					this.ilLastUpdateDate.Text,
					this.txtMainCurrencyValue.Text);
				fixCurrencyChange();
			}
			frmChange.Dispose();
		}

		/// <summary>
		/// This menu command and the four below wrap their MenuHandler call in LeaveForm and
		/// ReEnterForm. The selection is saved before the other screen opens, and focus handlers,
		/// timer and values are restored after it returns.
		/// </summary>
		private void mitAboutWorldMate_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitAboutWorldMate_Click(sender,e);
			ReEnterForm();
		}

		/// <summary>
		/// Settings may change state read by this form; ReEnterForm's fixCurrencyChange rereads the
		/// selection list afterwards.
		/// </summary>
		private void mitSettings_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSettings_Click(sender,e);
			ReEnterForm();

		}

		private void mitHomeScreen_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHomeScreen_Click(sender,e);
			ReEnterForm();

		}

		private void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSubscribe_Click(sender,e);
			ReEnterForm();

		}

		/// <summary>
		/// Focus that lands on the hidden top box goes straight to the main value box.
		/// </summary>
		private void txtForFocusUp_GotFocus(object sender, System.EventArgs e)
		{
			txtMainCurrencyValue.Focus();
		}

		/// <summary>
		/// Focus that lands on the hidden bottom box goes straight to the second other value box.
		/// </summary>
		private void txtForFocusDown_GotFocus(object sender, System.EventArgs e)
		{
		
			txtOtherCurrency2Value.Focus();
		}

		private void mitHelp_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHelp_Click(sender,e);
			ReEnterForm();
		}
		
	}
}
