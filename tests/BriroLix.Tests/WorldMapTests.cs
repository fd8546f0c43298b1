/*
 * Tests of the world map screen that reach its private parts by reflection through Call, which
 * reads a field of that name or, when no field matches, invokes the method with the given
 * arguments. Open resets the shared state and picks the map city before building the form. Each
 * test then calls LeaveForm before disposing the form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using Xunit;

namespace BriroLix.Tests
{
	public class WorldMapTests
	{
		private static object Call(object inObj, string inName, params object[] inArgs)
		{
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			FieldInfo field = inObj.GetType().GetField(inName, flags);
			// Fields are looked up first, so inArgs only matter for methods.
			return field != null ? field.GetValue(inObj) : inObj.GetType().GetMethod(inName, flags).Invoke(inObj, inArgs);
		}

		// The world map as the program opens it, for the named city of Cities.xml (or the saved one).
		private static frmWorldMap Open(string inCity)
		{
			TestEnv.Fresh();
			StaticStuff.SetImagesArray();
			StaticStuff.ChangeCityForm = null;
			GlobalFunctions.Cities.Clear();
			GlobalFunctions.clocksCities.Clear();
			GlobalFunctions.GetSelectedCitiesArray();
			// With inCity null no name matches, so worldMapCity keeps whatever the setup above
			// left in it.
			foreach (cityEntity city in GlobalFunctions.GetCitiesArray())
			{
				if (city.PrName == inCity)
					GlobalFunctions.worldMapCity = city;
			}
			return new frmWorldMap(null);
		}

		[Fact]
		public void ChangeCityMovesTheMarkAndTheTicker()
		{
			frmWorldMap map = Open(null);
			object before = Call(map, "mCityLocation");
			Timer timer = new Timer();
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form is frmChangeCity)
					{
						// The timer is stopped first so no later tick finds the dialog again while
						// it closes.
						timer.Stop();
						((frmChangeCity)form).PrSelectedCity = "Tokyo";
						((MenuItem)Call(form, "miDone")).PerformClick();
						return;
					}
				}
			};
			// The timer is started before the click because the dialog runs its own message loop,
			// and the click returns only once the dialog has closed.
			timer.Start();
			((MenuItem)Call(map, "mitChangeCity")).PerformClick();

			DateTime time = GlobalFunctions.GetTimeforCity(GlobalFunctions.worldMapCity, DateTime.UtcNow);
			Assert.NotEqual(before, Call(map, "mCityLocation"));
			Assert.Equal("Tokyo  " + time.ToString("ddd") + ", " + time.ToString(GlobalFunctions.GetShortTimeFormat()), Call(map, "mCityName"));
			// The selection is read again from scratch to check that Tokyo stayed as the world map
			// city and was not only held on the form.
			GlobalFunctions.clocksCities.Clear();
			GlobalFunctions.GetSelectedCitiesArray();
			Assert.Equal("Tokyo", GlobalFunctions.worldMapCity.PrName);
			Call(map, "LeaveForm");
			map.Dispose();
		}

		// Painting the screen and redrawing its ticker (here onto a bitmap) a hundred times keep the memory where it was.
		[Fact]
		public void RepaintsKeepTheMemory()
		{
			frmWorldMap map = Open(null);
			Bitmap screen = new Bitmap(map.Width, map.Height);
			((Graphics)Call(map, "frmGfx")).Dispose();
			// The form's own graphics is disposed and replaced, so painting goes to the bitmap
			// instead.
			map.GetType().GetField("frmGfx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(map, Graphics.FromImage(screen));
			long before = 0;
			for (int i = 0; i <= 100; i++)
			{
				Call(map, "frmWorldMap_Paint", map, null);
				Call(map, "RedrawText");
				// The baseline is taken after the first pass and a full collection, so what the
				// first paint allocates is not counted; the loop then runs 100 more passes.
				if (i == 0)
				{
					GC.Collect();
					GC.WaitForPendingFinalizers();
					before = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
				}
			}
			long after = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
			// Growth is allowed up to 20 MiB (20L << 20 = 20,971,520 bytes), and any shrinking
			// passes.
			Assert.InRange(after - before, long.MinValue, 20L << 20);
			Call(map, "LeaveForm");
			map.Dispose();
			screen.Dispose();
		}

		// The mark at the city's place (east right, north up); the sun's declination by season;
		// now, day up to 90 degrees east of the sun on the equator and night past it.
		[Fact]
		public void PositionAndNightRules()
		{
			frmWorldMap map = Open("Sydney");
			Bitmap final = (Bitmap)Call(map, "mFinalMap");
			Point sydney = (Point)Call(map, "mCityLocation");
			// Longitude runs from 180 W at the left edge, so Sydney at 151 E lands at (151 + 180)
			// / 360 = 331/360 of the width, and 34 S at (90 + 34) / 180 = 124/180 of the height,
			// within 2 pixels either way.
			Assert.InRange(sydney.X, final.Width * 331 / 360 - 2, final.Width * 331 / 360 + 2);
			Assert.InRange(sydney.Y, final.Height * 124 / 180 - 2, final.Height * 124 / 180 + 2);

			Assert.InRange((double)Call(map, "computeDeclination", 21, 6, 2024, 12.0), 23.2, 23.6);
			Assert.InRange((double)Call(map, "computeDeclination", 21, 12, 2024, 12.0), -23.6, -23.2);

			Bitmap day = (Bitmap)Call(map, "mDayMap");
			Bitmap night = (Bitmap)Call(map, "mNightMap");
			DateTime now = DateTime.UtcNow;
			// This is the sun's place in degrees from the left edge. At 12:00 UTC it is 180, the
			// map's centre, and it moves 15 degrees west per hour.
			double sun = 180 - (now.Hour + now.Minute / 60.0 - 12) * 15;
			Func<Bitmap, double, Color> at = (b, x) => b.GetPixel((int)(x * b.Width), b.Height / 2);
			Func<Color, Color, int> far = (a, b) => Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B);
			foreach (double lon in new double[] { sun + 80, sun + 100 })
			{
				double x = lon % 360 / 360;
				// At 80 degrees east of the sun the final pixel must be nearer the day map, and at
				// 100 degrees nearer the night map.
				Assert.Equal(lon < sun + 90, far(at(final, x), at(day, x)) < far(at(final, x), at(night, x)));
			}
			Call(map, "LeaveForm");
			map.Dispose();
		}
	}
}
