using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	public class WeatherMapTests
	{
		// The maps screen on the saved map (US satellite), animated, last updated inMinutesAgo.
		private static frmImageryWeather Open(int inMinutesAgo)
		{
			TestEnv.Fresh();
			TestEnv.UseServer();
			StaticStuff.SetImagesArray();
			GlobalXmlFunctions.ReadGlobalEntity();
			GlobalFunctions.GetGlobals().PrImageryFirstIn = false;
			GlobalFunctions.GetGlobals().PrImageryIsAnimated = true;
			// Fifteen minutes is the limit: Open(14) is still up to date, and Open(60) is past it.
			GlobalFunctions.GetGlobals().PrImageryLastUpdateDate = DateTime.UtcNow.AddMinutes(-inMinutesAgo);
			frmImageryWeather screen = new frmImageryWeather(null, false, "");
			screen.Show();
			return screen;
		}

		// Clicks the menu item, picks inCountry and map type inType in Change Map, closes the message boxes
		// (their texts returned) and waits for the download to end.
		private static ArrayList Click(frmImageryWeather inScreen, string inItem, string inCountry = null, int inType = 0)
		{
			return Do(inScreen, ((MenuItem)TestEnv.Get(inScreen, inItem)).PerformClick, inCountry, inType);
		}

		// Presses inKey on the screen, as Click does its menu item.
		private static void Press(frmImageryWeather inScreen, Keys inKey)
		{
			Do(inScreen, delegate { TestEnv.Press(inScreen, inKey); }, null, 0);
		}

		private static ArrayList Do(frmImageryWeather inScreen, Action inAction, string inCountry, int inType)
		{
			ArrayList messages = new ArrayList();
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				// Copied because closing a message box changes Application.OpenForms during the
				// loop.
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add(TestEnv.Get(form, "msgbox_text"));
						form.Close();
					}
					else if (form is frmMapSelection)
					{
						// With no country of that ISO code, the selection is left unchanged.
						ComboBox countries = (ComboBox)TestEnv.Get(form, "cmbCountries");
						foreach (CountryEntity country in countries.Items)
						{
							if (country.PrISOCode == inCountry)
								countries.SelectedItem = country;
						}
						((ComboBox)TestEnv.Get(form, "cmbMapType")).SelectedIndex = inType;
						((MenuItem)TestEnv.Get(form, "mitUpdate")).PerformClick();
					}
				}
			};
			timer.Start();
			inAction();
			DateTime end = DateTime.Now.AddSeconds(30);
			// Waits while the download timer runs or the info panel shows, for at most 30 s,
			// pumping messages so the download can go on. Running out of time fails nothing here;
			// the asserts after it do.
			while ((((Timer)TestEnv.Get(inScreen, "DownloadTimer")).Enabled || ((Panel)TestEnv.Get(inScreen, "pnlWeatherInfo")).Visible) && DateTime.Now < end)
			{
				Application.DoEvents();
			}
			timer.Dispose();
			return messages;
		}

		[Fact]
		public void UpdateDownloadsTheFramesAndShowsTheFirst()
		{
			frmImageryWeather screen = Open(60);
			Assert.Empty(Click(screen, "mitUpdate"));
			// frames differ by 12 in each colour
			Color shown = ((Bitmap)TestEnv.Get(screen, "mOffScreenBmp")).GetPixel(150, 100);
			// Frames differ by 12 per colour, so a blue within ±4 of frame 0's tells that the
			// first frame is shown.
			Assert.InRange(shown.B - ((Bitmap)GlobalFunctions.mMapsArray[0]).GetPixel(220, 150).B, -4, 4);
			Assert.Equal("United States, Satellite", ((Control)TestEnv.Get(screen, "ilHeader")).Text);
			screen.Close();
			// opened again: the 5 frames read back from beside the program
			screen = new frmImageryWeather(null, false, "");
			screen.Show();
			foreach (Image frame in GlobalFunctions.mMapsArray)
			{
				// These frames are read from files written by the first download, not downloaded
				// again.
				Assert.Equal(440, frame.Width);
			}
			screen.Close();
		}

		// After a download, Enter zooms (its first time with a hint), the arrows pan the zoomed map and Enter zooms out;
		// after the up-to-date message the keys still reach the map.
		[Fact]
		public void KeysZoomAndPanAfterADownloadAndAMessage()
		{
			frmImageryWeather screen = Open(60);
			GlobalFunctions.GetGlobals().PrImageryFirstZoom = true;
			Click(screen, "mitUpdate");
			Press(screen, Keys.Enter);
			Assert.True((bool)TestEnv.Get(screen, "mZoomed"));
			int x = ((Rectangle)TestEnv.Get(screen, "mActualSizeZoomRect")).X;
			Press(screen, Keys.Left);
			Assert.True(((Rectangle)TestEnv.Get(screen, "mActualSizeZoomRect")).X < x);
			Press(screen, Keys.Enter);
			Assert.False((bool)TestEnv.Get(screen, "mZoomed"));

			// The map was just updated, so this Update gives one message, the up-to-date one.
			Assert.Single(Click(screen, "mitUpdate"));
			Press(screen, Keys.Enter);
			Assert.True((bool)TestEnv.Get(screen, "mZoomed"));
			screen.Close();
		}

		[Fact]
		public void UpdateIsRefusedWithinFifteenMinutes()
		{
			frmImageryWeather screen = Open(14);
			DateTime last = GlobalFunctions.GetGlobals().PrImageryLastUpdateDate;
			Assert.Equal(new object[] {GlobalFunctions.GetResourceString("strMapUpToDate")}, Click(screen, "mitUpdate").ToArray());
			Assert.Equal(last, GlobalFunctions.GetGlobals().PrImageryLastUpdateDate);
			screen.Close();
		}

		// No connection, then a map type the server has not for the country: each its message, the map kept.
		[Fact]
		public void FailedUpdatesShowTheirMessageAndKeepTheMap()
		{
			frmImageryWeather screen = Open(60);
			TestEnv.NoServer();
			Assert.Equal(new object[] {GlobalFunctions.GetResourceString("strProblemConnecting")}, Click(screen, "mitUpdate").ToArray());
			// A failed connection leaves the saved country in place.
			Assert.Equal("US", GlobalFunctions.GetGlobals().PrImageryCountry);

			TestEnv.UseServer();
			ArrayList messages = Click(screen, "mitChangeMap", "GB", 2);
			Assert.Contains("Doppler Radar map is not available for GB", (string)messages[0]);
			Assert.Equal("US", GlobalFunctions.GetGlobals().PrImageryCountry);
			// A map type the server refuses leaves both the country and the map type as before.
			Assert.Equal("irsat", GlobalFunctions.GetGlobals().PrImageryMapType);
			screen.Close();
		}
	}
}
