using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	// The currency converter on the data files: USD main, EUR 0.92 and GBP 0.79 a dollar.
	public class CurrencyTests
	{
		/// <summary>
		/// The data folder of the current test, set by each Open.
		/// </summary>
		private static string mDir;

		// The screen as the program opens it; inEuroRate stands in the files for the euro's rate.
		private static frmCurrency Open(string inEuroRate)
		{
			mDir = TestEnv.Fresh();
			foreach (string file in new string[] {"Currencies.xml", "SelectedCurrencies.xml"})
			{
				string path = Path.Combine(mDir, file);
				// Both files are patched before the form reads them. Only the exact text
				// Rate="0.92" is replaced; passing 0.92 leaves the files as they are.
				File.WriteAllText(path, File.ReadAllText(path).Replace("Rate=\"0.92\"", "Rate=\"" + inEuroRate + "\""));
			}
			StaticStuff.SetImagesArray();
			// Cleared so the form loads the patched files, not the lists from an earlier test.
			GlobalFunctions.SelectedCurrencies = null;
			GlobalFunctions.Currencies = null;
			GlobalFunctions.CurrenciesLastUpdateDate = "";
			frmCurrency form = new frmCurrency(null);
			form.Show();
			return form;
		}

		private static void Type(Form inForm, string inBox, string inAmount)
		{
			TextBox box = (TextBox)TestEnv.Get(inForm, inBox);
			// Focused first because the conversion runs from the box that has the focus.
			box.Focus();
			box.Text = inAmount;
		}

		private static string Text(Form inForm, string inName)
		{
			return ((Control)TestEnv.Get(inForm, inName)).Text;
		}

		// Clicks a menu item; inDialog gets the dialog it opens, which is then closed.
		private static void Click(Form inForm, string inItem, Action<Form> inDialog)
		{
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// The first modal form found is taken as the dialog.
					if (form.Modal)
					{
						timer.Stop();
						inDialog(form);
						form.Close();
						return;
					}
				}
			};
			timer.Start();
			((MenuItem)TestEnv.Get(inForm, inItem)).PerformClick();
			// Stopped here too, in case the click opened no dialog.
			timer.Stop();
		}

		[Fact]
		public void AnAmountInTheMainBoxIsConvertedIntoTheOthers()
		{
			frmCurrency form = Open("0.92");
			Type(form, "txtMainCurrencyValue", "100");
			// 100 × 0.92 = 92.00 and 100 × 0.79 = 79.00.
			Assert.Equal("92.00", Text(form, "txtOtherCurrency1Value"));
			Assert.Equal("79.00", Text(form, "txtOtherCurrency2Value"));
			Assert.Equal("1 USD = 0.92 EUR = 0.79 GBP", Text(form, "ilCurrencyData1"));
			form.Close();
		}

		[Fact]
		public void EachBoxConvertsRefusesLettersAndMarksTooLongAmounts()
		{
			frmCurrency form = Open("0.92");
			Type(form, "txtOtherCurrency1Value", "10");
			// 10 / 0.92 = 10.869 gives 10.87 dollars, and 10.869 × 0.79 = 8.587 gives 8.59.
			Assert.Equal("10.87", Text(form, "txtMainCurrencyValue"));
			Assert.Equal("8.59", Text(form, "txtOtherCurrency2Value"));
			Type(form, "txtOtherCurrency2Value", "1");
			// 1 / 0.79 = 1.2658 gives 1.27.
			Assert.Equal("1.27", Text(form, "txtMainCurrencyValue"));
			// 1.164557 rounded to DECIMAL_ROUND places, 1.165, then shown to the cent
			Assert.Equal("1.17", Text(form, "txtOtherCurrency1Value"));
			KeyPressEventArgs letter = new KeyPressEventArgs('a');
			GlobalFunctions.HandleNumericTextBoxKeyPress(TestEnv.Get(form, "txtMainCurrencyValue"), letter);
			Assert.True(letter.Handled);
			Type(form, "txtMainCurrencyValue", "99999999999");
			// An amount too long for its box shows as thirteen '#'.
			Assert.Equal("#############", Text(form, "txtOtherCurrency1Value"));
			form.Close();
		}

		// Change Currency on the main slot: pound for dollar, the rates line rounded to DECIMAL_ROUND places.
		[Fact]
		public void ChangeCurrencyChangesTheSlotTheRatesAndTheAmountsAndKeepsIt()
		{
			frmCurrency form = Open("0.92");
			Type(form, "txtMainCurrencyValue", "100");
			Click(form, "mitChangeCurrency", delegate(Form picker)
			{
				((FrmChangeCurrency)picker).PrSelectedCurrency = "United Kingdom, British Pound (GBP)";
				((MenuItem)TestEnv.Get(picker, "mitDone")).PerformClick();
			});
			Assert.Equal("GBP", Text(form, "ilmainCurrency"));
			// 0.92 / 0.79 = 1.16456, which is 1.165 rounded to DECIMAL_ROUND places. The second
			// slot still holds GBP, so it shows 1.
			Assert.Equal("1 GBP = 1.165 EUR = 1 GBP", Text(form, "ilCurrencyData1"));
			// Computed from the unrounded ratio: 100 × 1.16456 = 116.46. Using the rounded 1.165
			// would give 116.50.
			Assert.Equal("116.46", Text(form, "txtOtherCurrency1Value"));
			form.Close();
			string date = "", value = "";
			// The chosen main currency is the first one saved.
			Assert.Equal("GBP", ((CurrencyEntity)GlobalXmlFunctions.ReadSelectedCurrencies(ref date, ref value)[0]).PrISOcode);
		}

		// A currency the list has not, with none chosen yet, leaves the picker with no choice.
		[Fact]
		public void ChangeCurrencyTakesOneNotInTheListAsNoChoice()
		{
			Open("0.92").Close();
			FrmChangeCurrency picker = new FrmChangeCurrency();
			picker.PrSelectedCurrency = "Nowhere, No Money (NOM)";
			// Setting a name the list does not have leaves the choice null.
			Assert.Null(picker.PrSelectedCurrency);
			picker.Dispose();
		}

		// With no connection the message shows and the old rates and date stay; then the server's rates come in.
		[Fact]
		public void UpdateRatesTakesTheServersRatesAndAFailedOneKeepsTheOld()
		{
			// A rate unlike the server's 0.92, so it is clear which rates are in use.
			frmCurrency form = Open("0.5");
			Type(form, "txtMainCurrencyValue", "100");
			Assert.Equal("50.00", Text(form, "txtOtherCurrency1Value"));
			TestEnv.NoServer();
			string message = null;
			Click(form, "mitUpdateRates", delegate(Form box) { message = (string)TestEnv.Get(box, "msgbox_text"); });
			Assert.Equal(GlobalFunctions.GetResourceString("strConnectionToInternetFailed"), message);
			// The date stays as Open left it, empty.
			Assert.Equal("", GlobalFunctions.CurrenciesLastUpdateDate);
			Assert.Equal("50.00", Text(form, "txtOtherCurrency1Value"));
			TestEnv.UseServer();
			((MenuItem)TestEnv.Get(form, "mitUpdateRates")).PerformClick();
			Assert.Equal("92.00", Text(form, "txtOtherCurrency1Value"));
			// The update date is shown as dd-MMM-yy in the current culture.
			Assert.Equal(DateTime.Now.ToString("dd-MMM-yy"), Text(form, "ilLastUpdateDate"));
			Assert.DoesNotContain("Rate=\"0.5\"", File.ReadAllText(Path.Combine(mDir, "Currencies.xml")) + File.ReadAllText(Path.Combine(mDir, "SelectedCurrencies.xml")));
			form.Close();
		}
	}
}
