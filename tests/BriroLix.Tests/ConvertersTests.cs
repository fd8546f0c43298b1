/*
 * Tests for the measurement converter and the clothing-size screen, run against fresh data files.
 * Fresh resets the data and loads the globals and images, and Show opens a form the way the
 * program does. Reopening a form through Show after closing it checks that the user's choices were
 * saved. The tests read private controls and fields through TestEnv.Get, using their field names.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using ImageLabelControl;
using Xunit;

namespace BriroLix.Tests
{
	// Measurements and clothing sizes.
	public class ConvertersTests
	{
		/// <summary>
		/// These flags reach members that are not public, such as the protected OnKeyPress and
		/// OnKeyDown of Control.
		/// </summary>
		private const BindingFlags kFlags = BindingFlags.NonPublic | BindingFlags.Instance;

		private static void Fresh()
		{
			// TestEnv.Fresh must come first, so that GetGlobals and the image array load from the
			// new files.
			TestEnv.Fresh();
			GlobalFunctions.GetGlobals();
			StaticStuff.SetImagesArray();
		}

		// The screen as the program shows it, with the choices saved in the data files.
		private static Form Show(Type inScreen)
		{
			// The global entity is reread from the files before the form is built, so the form
			// shows what WriteGlobalEntity or the last closed form stored.
			GlobalXmlFunctions.ReadGlobalEntity();
			// The form is built with its single constructor argument set to null.
			Form form = (Form)Activator.CreateInstance(inScreen, new object[] { null });
			form.Show();
			return form;
		}

		private static double Eval(string inCategory, string inFrom, string inTo, double inValue)
		{
			// Unit names become positions in the category's unit list. A name missing from the
			// list gives -1, which is passed on unchanged.
			ArrayList units = GlobalFunctions.getConcreetConversionTypes(inCategory);
			return GlobalFunctions.EvaluateMeasurementsItem(inCategory, units.IndexOf(inFrom), units.IndexOf(inTo), inValue);
		}

		[Fact]
		public void MeasurementsConvertLengthAndTemperatureAndKeepTheChoice()
		{
			Fresh();
			Form form = Show(typeof(frmMeasurements));
			ComboBox convert = (ComboBox)TestEnv.Get(form, "comboConvert");
			ComboBox from = (ComboBox)TestEnv.Get(form, "comboFrom");
			ComboBox to = (ComboBox)TestEnv.Get(form, "comboTo");
			TextBox text = (TextBox)TestEnv.Get(form, "textFrom");
			Label result = (Label)TestEnv.Get(form, "labelTo");
			Assert.Equal("Kilometer", from.Text);
			Assert.Equal("Mile", to.Text);
			text.Text = "5";
			// 5 kilometers should give 3.10686 miles, compared to five decimal places.
			Assert.Equal(3.10686, double.Parse(result.Text), 5);
			KeyPressEventArgs letter = new KeyPressEventArgs('a');
			// Handled set to true means the letter 'a' is refused and never reaches the box.
			typeof(Control).GetMethod("OnKeyPress", kFlags).Invoke(text, new object[] { letter });
			Assert.True(letter.Handled);

			// Switching to the last category, Temperature, empties the result until a new amount
			// is typed.
			convert.SelectedIndex = convert.Items.Count - 1;
			Assert.Equal("", result.Text);
			text.Text = "100";
			Assert.Equal("212", result.Text);
			text.Text = "";
			Assert.Equal("", result.Text);
			// Unit 2 is Kelvin, as the reopened form shows. It is chosen here so that closing the
			// form saves it.
			to.SelectedIndex = 2;
			form.Close();

			form = Show(typeof(frmMeasurements));
			Assert.Equal("Temperature", ((ComboBox)TestEnv.Get(form, "comboConvert")).Text);
			Assert.Equal("Kelvin", ((ComboBox)TestEnv.Get(form, "comboTo")).Text);
			form.Close();
		}

		// A saved category the data has not (units 10 and 11 of another list) opens the first one on its first two units.
		[Fact]
		public void MeasurementsOpenTheFirstCategoryForOneNotInTheData()
		{
			Fresh();
			// The saved category and unit positions are written to the files before the form
			// opens, so that Show reads them back.
			GlobalFunctions.Globals.PrConversionCategory = "Distance";
			GlobalFunctions.Globals.PrComboFromIndex = 9;
			GlobalFunctions.Globals.PrComboToIndex = 10;
			GlobalXmlFunctions.WriteGlobalEntity();
			Form form = Show(typeof(frmMeasurements));
			Assert.Equal("Kilometer", ((ComboBox)TestEnv.Get(form, "comboFrom")).Text);
			Assert.Equal("Mile", ((ComboBox)TestEnv.Get(form, "comboTo")).Text);
			form.Close();
		}

		// The ratio of each unit is per one base unit; temperature, the last category, by formula.
		[Fact]
		public void EveryCategoryConvertsBothWays()
		{
			TestEnv.Fresh();
			Assert.Equal("Temperature", GlobalFunctions.getConversionCategories()[5]);
			Assert.Equal(1.609344, Eval("Length", "Mile", "Kilometer", 1), 6);
			// 14 pounds give 1 stone.
			Assert.Equal(1, Eval("Weight", "Pound", "Stone", 14), 6);
			Assert.Equal(3.785412, Eval("Volume", "US gallon", "Liter", 1), 5);
			Assert.Equal(4046.856, Eval("Area", "Acre", "Square meter", 1), 2);
			Assert.Equal(1, Eval("Speed", "Kilometers per hour", "Knots", 1.852), 6);
			Assert.Equal(-40, Eval("Temperature", "Celsius", "Fahrenheit", -40), 9);
			Assert.Equal(100, Eval("Temperature", "Fahrenheit", "Celsius", 212), 9);
			Assert.Equal(273.15, Eval("Temperature", "Celsius", "Kelvin", 0), 9);
			Assert.Equal(0, Eval("Temperature", "Kelvin", "Celsius", 273.15), 9);
			Assert.Equal(273.15, Eval("Temperature", "Fahrenheit", "Kelvin", 32), 9);
			Assert.Equal(212, Eval("Temperature", "Kelvin", "Fahrenheit", 373.15), 9);
			// Converting a unit to itself gives back the same value.
			Assert.Equal(7, Eval("Speed", "Knots", "Knots", 7));
			Assert.Equal(0, GlobalFunctions.EvaluateMeasurementsItem("Length", 0, 9, 7));
		}

		[Fact]
		public void ClothingShowsATypesRowsUnderItsCountriesPagesAndKeepsTheChoice()
		{
			Fresh();
			Form form = Show(typeof(frmClothing));
			ComboBox people = (ComboBox)TestEnv.Get(form, "comboPeople");
			ComboBox types = (ComboBox)TestEnv.Get(form, "comboClothingTypes");
			ImageLabel down = (ImageLabel)TestEnv.Get(form, "imageLabelDown");
			// Before any choice is made, the fourth country column is Japan. Choosing Men and
			// Suits replaces the columns with four others.
			Assert.Equal("Japan", ((ImageLabel[])TestEnv.Get(form, "mCountryLabels"))[3].Text);
			people.SelectedIndex = people.Items.IndexOf("Men");
			types.SelectedIndex = types.Items.IndexOf("Suits");
			Assert.Equal(new string[] { "US", "UK", "Europe", "Australia" }, Array.ConvertAll((ImageLabel[])TestEnv.Get(form, "mCountryLabels"), l => l.Text));

			// The form is painted before the key presses that page through the rows.
			form.Refresh();
			MethodInfo key = typeof(Control).GetMethod("OnKeyDown", kFlags);
			// Each Down moves the current row on by three until it stops at 6. Up then moves it
			// back by three.
			foreach (int line in new int[] { 3, 6, 6 })
			{
				key.Invoke(down, new object[] { new KeyEventArgs(Keys.Down) });
				Assert.Equal(line, TestEnv.Get(form, "mCurrentLine"));
			}
			key.Invoke(down, new object[] { new KeyEventArgs(Keys.Up) });
			Assert.Equal(3, TestEnv.Get(form, "mCurrentLine"));
			form.Close();

			form = Show(typeof(frmClothing));
			Assert.Equal("Men", ((ComboBox)TestEnv.Get(form, "comboPeople")).Text);
			Assert.Equal("Suits", ((ComboBox)TestEnv.Get(form, "comboClothingTypes")).Text);
			form.Close();
		}

		// IDS_CLOTHING_ROW*: "person,type^country,size,size...^..." into the person and type lists and a row per country.
		[Fact]
		public void ClothingTablesSplitIntoCountriesAndSizes()
		{
			TestEnv.Fresh();
			foreach (ClothingEntity item in GlobalFunctions.getClothingItems())
			{
				// Each clothing table has four countries, and its row 3 has more than one entry.
				Assert.Equal(4, item.PrCountries.Count);
				Assert.True(item.GetClothingRow(3).Length > 1);
			}
			Assert.Equal(new ArrayList { "Women", "Men", "Children" }, GlobalFunctions.getClothingCategories());
			Assert.Equal(new ArrayList { "Clothing", "Shoes" }, GlobalFunctions.getClothingSubCategories("Children"));
			ClothingEntity hats = GlobalFunctions.getClothingEntity("Men", "Hats");
			Assert.Equal("UK", hats.PrCountries[1]);
			Assert.Equal(new string[] { "6 3/4", "6 7/8", "7", "7 1/8", "7 1/4", "7 3/8", "7 1/2" }, hats.GetClothingRow(1));
			// A person and type pair with no table gives null.
			Assert.Null(GlobalFunctions.getClothingEntity("Men", "Dresses"));
		}
	}
}
