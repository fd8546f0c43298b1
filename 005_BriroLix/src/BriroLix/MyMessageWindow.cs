/*
 * Listens on a message-only window for two custom message IDs. The auto-update message rereads the
 * saved currency and weather selections and refreshes the shared rate and weather data through
 * GlobalFunctions. It then redraws GlobalFunctions.currentDisplayedForm if that form is the
 * currency, weather or clocks form, and finally refreshes the home screen. The splash message
 * shows the splash form modally. StaticStuff writes this window's handle to the registry.
 */
using BriroLixLogic.General;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;

namespace BriroLix
{
	public class MyMessageWindow : MessageWindow
	{
		/// <summary>
		/// Senders must post exactly these IDs, because WndProc compares them with msg.Msg and
		/// ignores every other message.
		/// </summary>
		private const int WM_AUTOUPDATE = 0x0401;
		private const int WM_SPLAHS_ACTIVATE = 0x0403;
	
		public MyMessageWindow()
		{		
		}
		#region WndProc
		protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
		{
			if( msg.Msg == WM_AUTOUPDATE)
			{
				#region Update Currency

				// Currency and weather each have their own try, so an error in the currency
				// refresh still lets the weather refresh run; every exception is swallowed.
				try
				{
					string sCurrencyQueryDate = "";
					string sSelectedCurrencies = "";
					GlobalXmlFunctions.ReadSelectedCurrencies(ref sCurrencyQueryDate, ref sSelectedCurrencies);
					GlobalFunctions.UpdateRates(sSelectedCurrencies, false);
					// The form is matched by its full type-name string, so renaming the class or
					// namespace silently skips this refresh.
					if(GlobalFunctions.currentDisplayedForm != null && GlobalFunctions.currentDisplayedForm.GetType().ToString() == "BriroLix.frmCurrency")
					{
						frmCurrency currency = (frmCurrency)GlobalFunctions.currentDisplayedForm;
						currency.RefreshUI();
					}	
				}
				catch{}
				#endregion Currency

				#region Update Weather

				try
				{
					int iSelectByIndex = 0;
					int iListIndex = 0;
					string sCountryWeatherCode = "";
					string sUSZip = "";
					string sWeatherQueryCode = "";
					string sCityName = ""; // for change cities while we are waiting at the splash screen.
					int iCountryIndex = 0;
					// The weather code is written straight into the shared
					// GlobalFunctions.CurrentWeatherFormWeatherCode through ref, so it is current
					// before GetUpdatedWeatherFromSam runs.
					GlobalXmlFunctions.ReadWeatherMoreInfo(ref iSelectByIndex, ref iListIndex, 
						ref sCountryWeatherCode, ref sUSZip, 
						ref GlobalFunctions.CurrentWeatherFormWeatherCode, ref sCityName, ref iCountryIndex);

					GlobalFunctions.GetUpdatedWeatherFromSam();

					// Update Weather Form
					// Handle 06 hour problem
					if(GlobalFunctions.currentDisplayedForm != null && GlobalFunctions.currentDisplayedForm.GetType().ToString() == "BriroLix.frmWeather")
					{
						frmWeather weather = (frmWeather) GlobalFunctions.currentDisplayedForm;
						weather.InitialCurrentWeatherEntityAndDates();
						weather.DrawCurrentScreen();
					}
					// Update MainClock for WOEID times. Update all their bounderiess etc.
					if(GlobalFunctions.currentDisplayedForm != null && GlobalFunctions.currentDisplayedForm.GetType().ToString() == "BriroLix.frmClocks")
					{
						frmClocks clock = (frmClocks) GlobalFunctions.currentDisplayedForm;
						clock.UpdateWeatherOnMainClock();				
					}
					// Runs whichever form is shown, but only if nothing earlier in this try threw.
					GlobalFunctions.UpdateHomeScreen();

				}
				catch{}
				#endregion
				
			}
			else if( msg.Msg == WM_SPLAHS_ACTIVATE)
			{
				// ShowDialog blocks WndProc until the splash closes; only then is the form
				// disposed.
				frmSplash splash = new frmSplash();
				splash.ShowDialog();
				splash.Dispose();
			}
		}
		#endregion
	}
}
