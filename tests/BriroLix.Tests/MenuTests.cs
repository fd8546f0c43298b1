/*
 * These tests drive the shared menu screens through their private controls, using TestEnv.Get, and
 * then check the files, registry values and globals those screens leave behind. Choose shows a
 * screen, sets its combo boxes and clicks a menu item. Each test begins with TestEnv.Fresh, so the
 * saved settings, the home layout and the registry start clean for every test. The home screen
 * test also points the special folder at the test's data folder and writes its own layout file
 * there before the screen runs.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Classes;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;
using Xunit;

namespace BriroLix.Tests
{
	// The services' common menu (MenuHandler): Settings, Home Screen, Help, About, and the auto-update message.
	public class MenuTests
	{
		/// <summary>
		/// The named private field must be a Control, and the method returns its current text.
		/// </summary>
		private static string Text(Form inForm, string inName)
		{
			return ((Control)TestEnv.Get(inForm, inName)).Text;
		}

		// Opens the screen, picks the combo boxes' indexes (name, index pairs) and clicks inItem.
		private static void Choose(Form inScreen, string inItem, params object[] inChoices)
		{
			inScreen.Show();
			// The choices alternate between a combo box name and an index, so the loop steps by
			// two. An odd count would make inChoices[i + 1] throw an IndexOutOfRangeException.
			for (int i = 0; i < inChoices.Length; i += 2)
			{
				((ComboBox)TestEnv.Get(inScreen, (string)inChoices[i])).SelectedIndex = (int)inChoices[i + 1];
			}
			((MenuItem)TestEnv.Get(inScreen, inItem)).PerformClick();
		}

		[Fact]
		public void SettingsSavesTheUnitsTheWeatherShows()
		{
			TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			Choose(new frmSettings(null), "mitDone", "comboUnits", 0);
			// The settings are read back from the file the screen saved, so the temperature text
			// below reflects the saved units rather than any in-memory copy.
			GlobalXmlFunctions.ReadGlobalEntity();
			Assert.Equal("50°F", GlobalWeatherFunctions.GetTemperatureText("50", false, true));
			Choose(new frmSettings(null), "mitDone", "comboUnits", 1);
			GlobalXmlFunctions.ReadGlobalEntity();
			// After switching units, the same input of 50 reads as Celsius: (50 - 32) × 5 / 9 =
			// 10.
			Assert.Equal("10°C", GlobalWeatherFunctions.GetTemperatureText("50", false, true));
		}

		[Fact]
		public void HomeScreenAddsThePluginAtThePositionAndRemovesIt()
		{
			string dir = TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			// The environment variable points the screen at the test's folder, so both layout
			// files are created there.
			Environment.SetEnvironmentVariable("BRIROLIX_SPECIAL_FOLDER", dir);
			string main = Path.Combine(dir, "Home", "main_layout.lmh"), second = Path.Combine(dir, "Home", "_secondary.lmh");
			Directory.CreateDirectory(Path.Combine(dir, "Home"));
			File.WriteAllText(main, "<home><title>Old</title>\n<plugin clsid=\"{A}\">\n</plugin>\n<plugin clsid=\"{B}\">\n</plugin>\n</home>");
			// The registry value names the layout currently in use. The screen starts from the
			// file named here.
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"ControlPanel\Home").SetValue("Scheme", main);
			// Order index 1 puts the plugin (marked by 3D13F573) between {A} and {B}. The result
			// goes to _secondary.lmh, the registry switches to that file and the title is
			// replaced.
			Choose(new frmHomeScreen(null), "mitDone", "comboAddRemove", 0, "comboOrder", 1);
			string layout = File.ReadAllText(second);
			Assert.Equal(second, Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"ControlPanel\Home").GetValue("Scheme"));
			Assert.True(layout.IndexOf("{A}") < layout.IndexOf("3D13F573") && layout.IndexOf("3D13F573") < layout.IndexOf("{B}"));
			Assert.Contains("<title lang =\"0x0409\">BriroLix</title>", layout);
			Assert.Equal(1, GlobalFunctions.GetGlobals().PrPluginPosition);
			// Removing the plugin takes the marker out of the main layout, points the registry
			// back at that layout and resets the saved position to 0.
			Choose(new frmHomeScreen(null), "mitDone", "comboAddRemove", 1);
			Assert.DoesNotContain("3D13F573", File.ReadAllText(main));
			Assert.Equal(main, Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"ControlPanel\Home").GetValue("Scheme"));
			Assert.Equal(0, GlobalFunctions.GetGlobals().PrPluginPosition);
			// a position past the plugins puts it last; a layout with none, inside the layout
			Choose(new frmHomeScreen(null), "mitDone", "comboAddRemove", 0, "comboOrder", 4);
			layout = File.ReadAllText(second);
			Assert.True(layout.IndexOf("{B}") < layout.IndexOf("3D13F573") && layout.IndexOf("3D13F573") < layout.IndexOf("</home>"));
			File.WriteAllText(main, "<home><title>Old</title>\n</home>");
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"ControlPanel\Home").SetValue("Scheme", main);
			// In a layout with no plugins at all, the plugin still goes between the opening and
			// closing home tags.
			Choose(new frmHomeScreen(null), "mitDone", "comboAddRemove", 0, "comboOrder", 0);
			layout = File.ReadAllText(second);
			Assert.True(layout.IndexOf("<home>") < layout.IndexOf("3D13F573") && layout.IndexOf("3D13F573") < layout.IndexOf("</home>"));
		}

		[Fact]
		public void HelpOpensAtTheCallersAnchorAndDownStepsOn()
		{
			TestEnv.Fresh();
			frmHelp help = new frmHelp("Currency");
			help.Show();
			HTMLViewer viewer = (HTMLViewer)TestEnv.Get(help, "htmlViewer");
			TextBox text = (TextBox)viewer.Controls[0];
			// The caret must already sit at the "Currency" anchor when the screen opens, before
			// any key is pressed.
			Assert.StartsWith("Currency", text.Text.Substring(text.SelectionStart).TrimStart());
			// at once, with no click first (the text box's own Down may take the caret a line on)
			TestEnv.Press(help, Keys.Down);
			Hashtable anchors = (Hashtable)TestEnv.Get(viewer, "mAnchors");
			// After Down, the caret's line must be the line of the anchor stored under "23" or the
			// line after it.
			Assert.InRange(text.GetLineFromCharIndex(text.SelectionStart) - text.GetLineFromCharIndex((int)anchors["23"]), 0, 1);
			help.Close();
		}

		[Fact]
		public void AboutShowsTheEvaluationState()
		{
			TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			Assert.Equal(GlobalFunctions.GetResourceString("strUnRegistred"), Text(new frmAbout(null), "lblRegistered"));
			// Only the subscription state changes between the two screens, and it decides which
			// resource string the label shows.
			SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusSubscribedActive);
			Assert.Equal(GlobalFunctions.GetResourceString("strRegistred"), Text(new frmAbout(null), "lblRegistered"));
		}

		[Fact]
		public void AutoUpdateMessageRefreshesTheCurrencyScreensRates()
		{
			string dir = TestEnv.Fresh();
			foreach (string file in new string[] {"Currencies.xml", "SelectedCurrencies.xml"})
			{
				string path = Path.Combine(dir, file);
				// Both copied currency files get the rate 0.5 in place of 0.92, so the screen
				// first shows the edited value.
				File.WriteAllText(path, File.ReadAllText(path).Replace("Rate=\"0.92\"", "Rate=\"0.5\""));
			}
			StaticStuff.SetImagesArray();
			// Clearing the cached lists and the update date makes the screen load the edited files
			// instead of data left over from earlier tests.
			GlobalFunctions.SelectedCurrencies = null;
			GlobalFunctions.Currencies = null;
			GlobalFunctions.CurrenciesLastUpdateDate = "";
			frmCurrency form = new frmCurrency(null);
			form.Show();
			// Registering the screen as the displayed form lets the message handler find it and
			// refresh it.
			GlobalFunctions.currentDisplayedForm = form;
			Assert.StartsWith("1 USD = 0.5 EUR", Text(form, "ilCurrencyData1"));
			TestEnv.UseServer();
			Microsoft.WindowsCE.Forms.Message message = Microsoft.WindowsCE.Forms.Message.Create(StaticStuff.messageWindow.Hwnd, 0x0401, IntPtr.Zero, IntPtr.Zero);
			Microsoft.WindowsCE.Forms.MessageWindow.SendMessage(ref message);
			// After the message, the rates from the server replace the edited 0.5, and the update
			// date is today's, formatted as dd-MMM-yy.
			Assert.Equal("1 USD = 0.92 EUR = 0.79 GBP", Text(form, "ilCurrencyData1"));
			Assert.Equal(DateTime.Now.ToString("dd-MMM-yy"), Text(form, "ilLastUpdateDate"));
			form.Close();
		}
	}
}
