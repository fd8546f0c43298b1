using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	public class WeatherTests
	{
		private static object Call(object inObj, string inName, params object[] inArgs)
		{
			// Finds a private instance method by name only; an overloaded name makes GetMethod
			// ambiguous.
			return inObj.GetType().GetMethod(inName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inObj, inArgs);
		}

		// The weather screen as Services opens it, on fresh data, after Menu > Update through the stand-in.
		private static frmWeather Open()
		{
			TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			// An empty list, so no city left by an earlier test is shown.
			GlobalFunctions.WeatherList = new ArrayList();
			TestEnv.UseServer();
			frmWeather weather = new frmWeather(null);
			((MenuItem)TestEnv.Get(weather, "mitUpdate")).PerformClick();
			return weather;
		}

		private static string Text(frmWeather inWeather, string inLabel)
		{
			return ((Control)TestEnv.Get(inWeather, inLabel)).Text;
		}

		[Fact]
		public void UpdateShowsTheWeatherCitysConditions()
		{
			frmWeather weather = Open();
			Assert.Equal("New York", Text(weather, "ilTitle"));
			Assert.Contains("12°C", Text(weather, "ilTemp"));
			weather.Dispose();
		}

		// Change City through the dialog: a failed search or zip keeps the dialog open after its message, for Cancel
		// to leave the weather city; a found one takes it. The dialog is disposed on return, and with it the message
		// box it owns, not later from the finalizer.
		[Fact]
		public void ChangeCityTakesOnlyAFoundCity()
		{
			frmWeather weather = Open();
			// Each try is the select-by index, the text to enter and the weather code expected
			// afterwards. Index 1 searches by city name and 2 by US zip. The two failures must
			// keep the first city's code.
			string[][] tries = { new string[] {"1", "Nowhere", "USNY0996"}, new string[] {"2", "99999", "USNY0996"},
				new string[] {"1", "Par", "FRXX0076"} };
			foreach (string[] attempt in tries)
			{
				Form dialog = null;
				bool failed = false, stayed = false;
				Timer timer = new Timer();
				timer.Tick += delegate
				{
					foreach (Form form in Application.OpenForms)
					{
						// Message box forms are nested types of MessageBox.
						if (form.GetType().DeclaringType == typeof(MessageBox))
						{
							form.Close();
							failed = true;
							// One box per tick; the next tick sees what follows its close.
							return;
						}
						// On a tick after the failure message is closed, Cancel is clicked once.
						if (form == dialog && failed && !stayed)
						{
							stayed = true;
							form.BeginInvoke(new MethodInvoker(((MenuItem)TestEnv.Get(form, "mitCancel")).PerformClick));
						}
						// Tag marks a dialog already filled, so each dialog is filled and
						// submitted only once.
						if (form is frmChangeWeatherCity && form.Tag == null)
						{
							form.Tag = attempt;
							dialog = form;
							((ComboBox)TestEnv.Get(form, "cbxSelectBy")).SelectedIndex = int.Parse(attempt[0]);
							ComboBox countries = (ComboBox)TestEnv.Get(form, "cbxCountry");
							foreach (CountryEntity country in countries.Items)
								if (country.PrISOCode == "FR")
									countries.SelectedItem = country;
							((Control)TestEnv.Get(form, attempt[0] == "1" ? "txtCityName" : "txtUsZipCode")).Text = attempt[1];
							// BeginInvoke runs Done after the tick returns, so its search and any
							// message box do not run inside the timer handler.
							form.BeginInvoke(new MethodInvoker(((MenuItem)TestEnv.Get(form, "mitDone")).PerformClick));
						}
					}
				};
				timer.Interval = 200;
				timer.Start();
				((MenuItem)TestEnv.Get(weather, "mitChangeCity")).PerformClick();
				timer.Stop();
				Assert.Equal(attempt[2], GlobalFunctions.CurrentWeatherFormWeatherCode);
				Assert.Equal(failed, stayed);
				Assert.True(dialog.IsDisposed && dialog.OwnedForms.Length == 0);
			}
			// Running the finalizers now lets a dialog or message box that was not disposed show
			// up before the last check.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.Equal("FR", Call(weather, "GetCountryIsoCode"));
			weather.Dispose();
		}

		// Settings' units: the server's Fahrenheit, mph, millibars and inches shown as they are or in metric.
		[Fact]
		public void UnitsFollowSettings()
		{
			frmWeather weather = Open();
			GlobalFunctions.GetGlobals().PrDataUnits = GlobalFunctions.GetResourceString("strMetricUnits");
			weather.DrawCurrentScreen();
			Assert.Contains("12°C", Text(weather, "ilTemp"));
			// Metric shows the server's millibars; English shows its 30 inches.
			Assert.Contains(": 1016.3 ", Text(weather, "ilPressure"));
			// 12 mph × 1.609344 = 19.31 km/h.
			Assert.Equal("19.31 " + GlobalFunctions.GetResourceString("strKmPerH"), Call(weather, "GetWindSpeedString", "12"));
			GlobalFunctions.GetGlobals().PrDataUnits = GlobalFunctions.GetResourceString("strEnglishUnits");
			weather.DrawCurrentScreen();
			// 54°F is shown as it is. In metric it is (54 - 32) × 5 / 9 ≈ 12°C.
			Assert.Contains("54°F", Text(weather, "ilTemp"));
			Assert.Contains(": 30 ", Text(weather, "ilPressure"));
			Assert.Equal("12 " + GlobalFunctions.GetResourceString("strMph"), Call(weather, "GetWindSpeedString", "12"));
			weather.Dispose();
		}

		// A record missing from the reply keeps the older one of the same city, else an empty one.
		[Fact]
		public void AMissingRecordKeepsTheOlderData()
		{
			TestEnv.Fresh();
			WeatherEntity older = new WeatherEntity();
			older.PrWeatherCode = "A";
			WeatherEntity other = new WeatherEntity();
			other.PrWeatherCode = "X";
			WeatherEntity got = new WeatherEntity();
			got.PrWeatherCode = "C";
			GlobalFunctions.WeatherList = new ArrayList(new object[] {older, other});
			// The returned codes are those with no record in the reply (A, B). The list follows
			// the order of the codes asked for: A keeps its older record, B gets a new empty one,
			// and C takes the record received.
			ArrayList missing = GlobalFunctions.FixWeatherList(new string[] {"A", "B", "C"}, new ArrayList(new object[] {got}));
			Assert.Equal(new object[] {"A", "B"}, missing.ToArray());
			Assert.Same(older, GlobalFunctions.WeatherList[0]);
			Assert.Equal("B", ((WeatherEntity)GlobalFunctions.WeatherList[1]).PrWeatherCode);
			Assert.Same(got, GlobalFunctions.WeatherList[2]);
			// Reset so later tests start with no cities.
			GlobalFunctions.WeatherList = new ArrayList();
		}
	}
}
