using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using ClockControl;
using Xunit;

namespace BriroLix.Tests
{
	public class ClocksTests
	{
		/// <summary>
		/// Reads a private instance field. inType must be the class that declares the field,
		/// because reflection on a derived type does not return its base class's private fields.
		/// For example, m_Bmp on a ClockCtrlLand is read through ClockCtrlBase.
		/// </summary>
		private static object Get(object inObj, Type inType, string inName)
		{
			return inType.GetField(inName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inObj);
		}

		/// <summary>
		/// Invokes a non-public instance method declared on inType. An exception thrown inside it
		/// reaches the test wrapped in a TargetInvocationException.
		/// </summary>
		private static void Call(object inObj, Type inType, string inName, params object[] inArgs)
		{
			inType.GetMethod(inName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inObj, inArgs);
		}

		// The Clocks screen as the program opens it, on fresh data.
		private static frmClocks Open()
		{
			// The data files are reset first. The static lists and globals are cleared after, so
			// nothing an earlier test loaded carries into this one.
			TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			StaticStuff.ChangeCityForm = null;
			GlobalFunctions.Globals = null;
			GlobalFunctions.Cities.Clear();
			GlobalFunctions.clocksCities.Clear();
			GlobalFunctions.WeatherList.Clear();
			return new frmClocks(null);
		}

		// Right to the first small clock, Enter, type the first letters of a city of another time zone, Done: the clock shows
		// that city's local time and name, the choice is saved, and Clocks is the form to reopen.
		[Fact]
		public void EnterOnAClockChangesItsCityAndShowsItsTime()
		{
			frmClocks clocks = Open();
			// The target must lie in another time zone than the city at index 1, which the first
			// small clock shows. If that city is at GMT 9 the target is Paris, otherwise Tokyo.
			string target = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1]).PrGMT == "9" ? "Paris" : "Tokyo";
			// The Enter call below opens the city picker and does not return while it is open. A
			// Forms timer ticks on this thread inside whatever message loop is running, so it can
			// work the picker from there.
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is frmChangeCity)
					{
						// Stopped first, so a later tick does not find the picker again while it
						// is closing.
						timer.Stop();
						SearchComboBoxControl.SearchComboBox box = ((frmChangeCity)form).cbCity1;
						// The box must be a list, not an editable text, so that typed letters
						// select an item instead of becoming text.
						Assert.Equal(ComboBoxStyle.DropDownList, box.DropDownStyle);
						// Only two letters are typed, in lower case, so the box has to select by
						// prefix and ignore case.
						foreach (char letter in target.Substring(0, 2).ToLower())
						{
							Call(box, typeof(SearchComboBoxControl.SearchComboBox), "OnKeyPress", new KeyPressEventArgs(letter));
						}
						((MenuItem)Get(form, typeof(frmChangeCity), "miDone")).PerformClick();
						return;
					}
				}
			};
			timer.Start();
			// The key handlers are called directly with no sender: Right moves from the main clock
			// to the first small clock, and Enter on it opens the picker.
			Call(clocks, typeof(frmClocks), "mainClock_KeyDown", null, new KeyEventArgs(Keys.Right));
			Call(clocks, typeof(frmClocks), "UpLeftClock_KeyDown", null, new KeyEventArgs(Keys.Enter));
			// Pumps messages for a second, about ten ticks at the timer's default 100 ms, so the
			// picker is handled and the form's changes are processed.
			for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; )
			{
				Application.DoEvents();
			}

			ClockCtrlBase clock = (ClockCtrlBase)Get(clocks, typeof(frmClocks), "UpLeftClock");
			// The cached list is cleared so the city read next is the one saved, not the one in
			// memory.
			GlobalFunctions.clocksCities.Clear();
			cityEntity city = (cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1];
			Assert.Equal(target, city.PrName);
			Assert.Equal(target, clock.CityName);
			// The clock's time was taken before this UtcNow, so the gap is never negative. Five
			// seconds leaves room for the pumping above.
			Assert.InRange((GlobalFunctions.GetTimeforCity(city, DateTime.UtcNow) - clock.DateAndTime).TotalSeconds, 0, 5);
			Assert.Equal(clock.DateAndTime.ToString(GlobalFunctions.GetShortTimeFormat()), Get(clock, typeof(ClockCtrlBase), "m_Time"));
			Assert.NotEqual(0, ((Rectangle)Get(clock, typeof(ClockCtrlBase), "m_TimeRect")).Width);
			Assert.NotEqual(0, ((Rectangle)Get(clock, typeof(ClockCtrlBase), "m_CityNameRect")).Width);
			// 1 is the value that reopens Clocks.
			Assert.Equal(1, Convert.ToInt32(GlobalFunctions.GetValFromRegistry("UserLastForm")));
			clocks.Dispose();
		}

		// Update Forecast through the server: the main clock shows its city's temperature and icon, drawn;
		// without a server it keeps showing none.
		[Fact]
		public void UpdateForecastShowsTheMainCitysWeather()
		{
			// Set before the screen opens, so the first update has no server to reach.
			TestEnv.NoServer();
			frmClocks clocks = Open();
			MainClockControl.MainClockCtrlBase main = (MainClockControl.MainClockCtrlBase)Get(clocks, typeof(frmClocks), "mainClock");
			((MenuItem)Get(clocks, typeof(frmClocks), "mitUpdateForecast")).PerformClick();
			// "*" is what the clock shows for no temperature.
			Assert.Equal("*", main.MaxTemp);
			Assert.Equal("*", main.MinTemp);

			TestEnv.UseServer();
			((MenuItem)Get(clocks, typeof(frmClocks), "mitUpdateForecast")).PerformClick();
			Assert.False(main.MaxTemp == "*" && main.MinTemp == "*");
			Assert.NotNull(main.WeatherIcon);
			Rectangle weather = (Rectangle)Get(main, typeof(MainClockControl.MainClockCtrlBase), "m_WeatherRect");
			// A colour nothing else in the control uses. Any magenta pixel inside the weather
			// rectangle shows the weather text was drawn there in ForeColor.
			main.ForeColor = Color.Magenta;
			Bitmap shot = new Bitmap(main.Width, main.Height);
			main.DrawToBitmap(shot, new Rectangle(0, 0, main.Width, main.Height));
			bool painted = false;
			for (int x = weather.Left; x < weather.Right; x++)
			{
				// The bottom is clamped to the control's height because GetPixel throws outside
				// the bitmap.
				for (int y = weather.Top; y < Math.Min(weather.Bottom, main.Height); y++)
				{
					painted |= shot.GetPixel(x, y).ToArgb() == Color.Magenta.ToArgb();
				}
			}
			Assert.True(painted);
			clocks.Dispose();
		}

		// A clock runs on across the spring change (an hour ahead from the switch day on) and, in the
		// southern summer, across the new year without losing or doubling its saving hour.
		[Fact]
		public void ClockAcrossDaylightSavingChangeAndTheNewYear()
		{
			cityEntity london = new cityEntity();
			// Offset 0, saving from the last (4) Sunday of month 2, March, to the last Sunday of
			// month 9, October. In 2026 that is 29 March, so 00:30 UTC that day is already 01:30.
			london.PrGMT = "0"; london.PrIsDst = "true";
			london.PrSWN = "4"; london.PrSDN = "0"; london.PrSMN = "2";
			london.PrEWN = "4"; london.PrEDN = "0"; london.PrEMN = "9";
			Assert.Equal(new DateTime(2026, 3, 28, 23, 30, 0), GlobalFunctions.GetTimeforCity(london, new DateTime(2026, 3, 28, 23, 30, 0)));
			Assert.Equal(new DateTime(2026, 3, 29, 1, 30, 0), GlobalFunctions.GetTimeforCity(london, new DateTime(2026, 3, 29, 0, 30, 0)));

			cityEntity sydney = new cityEntity();
			// Offset 10, saving from the first (0) Sunday of October to the first Sunday of April.
			// Because the start month is after the end month, the saving period spans the year
			// end.
			sydney.PrGMT = "10"; sydney.PrIsDst = "true";
			sydney.PrSWN = "0"; sydney.PrSDN = "0"; sydney.PrSMN = "9";
			sydney.PrEWN = "0"; sydney.PrEDN = "0"; sydney.PrEMN = "3";
			// 12:30 UTC + 10 h + 1 h = 23:30 on 31 Dec. The two hours after land in 2027 and must
			// still carry the saving hour.
			Assert.Equal(new DateTime(2026, 12, 31, 23, 30, 0), GlobalFunctions.GetTimeforCity(sydney, new DateTime(2026, 12, 31, 12, 30, 0)));
			Assert.Equal(new DateTime(2027, 1, 1, 0, 30, 0), GlobalFunctions.GetTimeforCity(sydney, new DateTime(2026, 12, 31, 13, 30, 0)));
			Assert.Equal(new DateTime(2027, 1, 1, 1, 30, 0), GlobalFunctions.GetTimeforCity(sydney, new DateTime(2026, 12, 31, 14, 30, 0)));
		}

		// Without a background image a clock redrawn at a new time shows that time alone: the small and the main
		// clock's back buffers end as those of clocks drawn at the new time only, with no old text or hands left.
		[Fact]
		public void ClocksWithoutBackgroundRedrawOnlyTheNewTime()
		{
			DateTime first = new DateTime(2026, 3, 1, 4, 10, 0), second = new DateTime(2026, 3, 1, 9, 55, 30);
			// Pairs of the same kind. The even one is drawn at first and then at second; the odd
			// one is drawn at second twice, so it shows the new time only.
			Control[] clocks = { new ClockCtrlLand(), new ClockCtrlLand(), new MainClockControl.MainClockControlLand(), new MainClockControl.MainClockControlLand() };
			for (int i = 0; i < clocks.Length; i++)
			{
				clocks[i].Size = new Size(160, 62);
				clocks[i].GetType().GetProperty("DateAndTime").SetValue(clocks[i], i % 2 == 0 ? first : second);
				clocks[i].GetType().GetProperty("DateAndTime").SetValue(clocks[i], second);
			}
			for (int i = 0; i < clocks.Length; i += 2)
			{
				// m_Bmp is private to the base classes, so it is read through them.
				Type type = i == 0 ? typeof(ClockCtrlBase) : typeof(MainClockControl.MainClockCtrlBase);
				Bitmap redrawn = (Bitmap)Get(clocks[i], type, "m_Bmp"), fresh = (Bitmap)Get(clocks[i + 1], type, "m_Bmp");
				for (int x = 0; x < 160; x++)
				{
					for (int y = 0; y < 62; y++)
					{
						Assert.Equal(fresh.GetPixel(x, y), redrawn.GetPixel(x, y));
					}
				}
				clocks[i].Dispose();
				clocks[i + 1].Dispose();
			}
		}

		// A service tile laid out to no width still draws when it gets or loses the focus.
		[Fact]
		public void ServiceTileOfNoWidthDrawsOnFocus()
		{
			ServiceControl.ServiceCtrl tile = new ServiceControl.ServiceCtrl();
			tile.Size = new Size(212, 30);
			// The width drops to 0 after a normal size. There is no assertion: the test fails only
			// if the focus handler throws.
			tile.Width = 0;
			Call(tile, typeof(ServiceControl.ServiceCtrl), "OnGotFocus", EventArgs.Empty);
			tile.Dispose();
		}

		// The keypad keys 2..9 pick the first item starting with the key's first letter; the same key again
		// goes on to its next letters and round, skipping letters no item starts with; another key starts over.
		[Fact]
		public void KeypadKeysPickItemsByTheirLetters()
		{
			SearchComboBoxControl.SearchComboBox box = new SearchComboBoxControl.SearchComboBox();
			box.Items.AddRange(new object[] { "Amman", "Paris", "Quito", "Rome", "Sydney", "Tokyo", "Zurich" });
			string picked = "";
			// 7 gives P, Q, R, S, then wraps round to P. 8 starts over at T. 2 gives A; the second
			// 2 tries B, which no item starts with, so A stays. 9 leaves A in place through W, X
			// and Y, and reaches Zurich on its fourth press, Z.
			foreach (Keys key in new Keys[] { Keys.D7, Keys.D7, Keys.D7, Keys.D7, Keys.D7, Keys.D8, Keys.D2, Keys.D2, Keys.D9, Keys.D9, Keys.D9, Keys.D9 })
			{
				Call(box, typeof(SearchComboBoxControl.SearchComboBox), "OnKeyDown", new KeyEventArgs(key));
				picked += box.SelectedItem.ToString()[0];
			}
			Assert.Equal("PQRSPTAAAAAZ", picked);
		}
	}
}
