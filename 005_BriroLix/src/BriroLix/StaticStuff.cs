/*
 * Holds application-wide static state that the forms share: a lazily filled image cache indexed by
 * eImages, the message window and its registry entry, scaling factors for enlarging layouts, and
 * helpers that change the selected cities. SetImagesArray must run before any image getter,
 * because the getters read images.Length outside their try block and would throw on a null array.
 * Each image is read from the assembly folder on first request, with or without an orientation
 * prefix, and then reused. City changes are copied into the shared selected-cities list and then
 * saved through GlobalXmlFunctions.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Win32;
using BriroLixLogic.Entities;

namespace BriroLix
{
	public class StaticStuff
	{
		#region consts
        /// <summary>
        /// getSizeBoundImage joins these with an underscore, e.g. ServicesBackGround in portrait
        /// loads "240x320_services_background.jpg".
        /// </summary>
        const string kLandscapeImagePrefix = "320x240";
        const string kPortraitImagePrefix = "240x320";
		#endregion

		#region Images
		/// <summary>
		/// A slot stays null until loaded; if the file was missing the slot stays null, so the next
		/// request tries the disk again.
		/// </summary>
		public static Image [] images;
		/// <summary>
		/// The position of each name must equal its eImages value. The array is declared with
		/// length NumOfImages (85), so the compiler rejects a list whose count differs, and adding
		/// an image needs both the enum and this list changed.
		/// </summary>
		public static string [] ImagesFileName = new string [(int)eImages.NumOfImages] {	"arrow_down_normal.gif", "arrow_down_disabled.gif", 
																							"arrow_up_normal.gif",  "arrow_up_disabled.gif", 
																							"MainClock_On.jpg", "MainClock_Off.jpg", 
																							"UpperLeftClock_On.jpg", "UpperLeftClock_Off.jpg", 
																							"UpperRightClock_On.jpg", "UpperRightClock_Off.jpg", 
																							"DownLeftClock_On.jpg", "DownLeftClock_Off.jpg",  
																							"DownRightClock_On.jpg", "DownRightClock_Off.jpg",
																							"services_background.jpg",
																							"serv_clock_off.jpg", "serv_clock_on.jpg",
																							"serv_currency_off.jpg", "serv_currency_on.jpg",
																							"serv_flight_off.jpg", "serv_flight_on.jpg",
																							"service_measurements_off.jpg",  "service_measurements_on.jpg",
																							"service_clothing_off.jpg", "service_clothing_on.jpg",
																							"serv_weath_off.jpg", "serv_weath_on.jpg",
																							"serv_map_off.jpg", "serv_map_on.jpg",
																							"serv_satellite_on.jpg", "serv_satellite_off.jpg",
																							"background_welcome.jpg", "background_subscription_management.jpg",
																							"map_day_geo.jpg", "map_night_geo.jpg",
																							"currency_backgr.jpg", "GeneralBackground.JPG", "SettingsBackground.jpg",
																							"FSTBackground.jpg", "Backg_FlightStatus_Multileg.jpg",
																							"WeatherBackground.jpg", "Backg_Satellite.jpg", "Backg_Measurements.jpg",
																							"back_clothing.jpg", "Arrows.jpg", "Backg_Weather_1.1.jpg", "Backg_Weather_2.1.jpg",
																							"Backg_Weather_3.1.jpg", "weather_separator.gif",
																							"Sunset.gif", "Sunrise.gif", "WindDirection_Empty.gif", "TWC_52x38.gif",
																							"e.gif", "ene.gif", "ese.gif", "n.gif", "ne.gif", "nne.gif",
																							"nnw.gif", "nw.gif", "s.gif", "se.gif", "sse.gif", "ssw.gif", "sw.gif", "w.gif",
																							"wnw.gif", "wsw.gif",
																							"Pressure_RisingRapidly.gif", "Pressure_Rising.gif", "Pressure_Rising.gif", 
																							"Pressure_Falling.gif", "Pressure_FallingRapidly.gif",
																							"butt_big.gif","butt_big_down.gif","butt_big_focus.gif",
																							"butt_medium.gif", "butt_medium_down.gif", "butt_medium_focus.gif",
																							"butt_small.gif", "butt_small_down.gif", "butt_small_focus.gif",
																							"background_map.jpg",
																							"oldmap_norm.gif"};

		/// <summary>
		/// Same lookup as getImage, with an empty subfolder.
		/// </summary>
		public static Image getWindImage(eImages inImageIdx)
		{
			return getImage(inImageIdx, String.Empty);
		}

		public static Image getImage(eImages imageIndex)
		{
			return getImage(imageIndex, String.Empty);
		}

		/// <summary>
		/// Combining with an empty inPath leaves AssemblyPath unchanged, so files are read directly
		/// from the assembly folder.
		/// </summary>
		private static Image getImage(eImages imageIndex, String inPath)
		{
			//check if assembly path is empty, like in the dll run it.
			if(GlobalFunctions.AssemblyPath == "")
			{
				GlobalFunctions.getAssemblyPath();
			}

			// Only the upper bound is checked: NumOfImages and ERROR both yield null.
			int index = (int) imageIndex;
			if(index >= images.Length)
				return null;
			try
			{
				// The cache is shared with getSizeBoundImage, so whichever getter loads a slot
				// first decides whether the plain or the prefixed file is kept for that index.
				if(images[index] == null)
				{
					String filePath = GlobalFunctions.AssemblyPath;
					filePath = System.IO.Path.Combine(filePath, inPath);
					filePath = System.IO.Path.Combine(filePath, ImagesFileName[index]);
					images[index] = CreateBmp(filePath);
				}
			}
			catch(Exception Ex)
			{
				// The exception is discarded; the slot keeps its previous value, which is
				// returned.
				Ex.ToString();
			}
			return images[index];
		}

		/// <summary>
		/// Reads the whole file into memory and decodes it from a MemoryStream, so the file is
		/// closed before the Bitmap is built; returns null when the file does not exist.
		/// </summary>
		public static Bitmap CreateBmp(String inFileName)
		{
			Bitmap img = null;
			if(File.Exists(inFileName))
			{
				// FileShare.ReadWrite lets other handles keep the file open for writing while it
				// is read.
				FileStream stream = new FileStream(inFileName, FileMode.Open,FileAccess.Read, FileShare.ReadWrite);
				byte [] arr = new byte[stream.Length];
				stream.Read(arr,0,(int) stream.Length);
				stream.Close();
				MemoryStream memBmp = new MemoryStream(arr, 0, arr.Length, false, true);
				img = new Bitmap(memBmp);
				memBmp.Close(); // close the memory stream
			} 
			return img;
		}

		public static Image getSizeBoundImage(eImages imageIndex)
		{
			//check if assembly path is empty, like in the dll run it.
			if(GlobalFunctions.AssemblyPath == "")
			{
				GlobalFunctions.getAssemblyPath();
			}

			int index = (int) imageIndex;
			if(index >= images.Length)
				return null;
			try
			{
				if(images[index] == null)
				{
					String filePath = GlobalFunctions.AssemblyPath;
					// Orientation is read only when the slot is first loaded; after the screen
					// rotates, the cached image keeps the earlier orientation.
					if (IsPortrait)
					{
						filePath = System.IO.Path.Combine(filePath, kPortraitImagePrefix + "_" + ImagesFileName[index]);
					}
					else
					{
						filePath = System.IO.Path.Combine(filePath, kLandscapeImagePrefix + "_" + ImagesFileName[index]);
					}

					images[index] = CreateBmp(filePath);
				}
			}
			catch(Exception Ex)
			{
				Ex.ToString();
			}
			return images[index];
		}

		public static bool IsPortrait
		{
			get
			{
				// A square screen counts as landscape.
				return Screen.PrimaryScreen.Bounds.Height > Screen.PrimaryScreen.Bounds.Width;
			}
		}
 

		public static void SetImagesArray()
		{
			try
			{
				// Allocates a fresh array, so calling this again drops every cached image.
				images =  new Image [(int)eImages.NumOfImages];
			}
			catch
			{}
		}
		#endregion

		#region MessageWindow
		/// <summary>
		/// Created by the static initializer the first time StaticStuff is used.
		/// </summary>
		public static MyMessageWindow messageWindow = new MyMessageWindow();		
		/// <summary>
		/// Stores the window handle as an int in the "HWND" value under HKEY_LOCAL_MACHINE;
		/// CreateSubKey opens the key if it already exists.
		/// </summary>
		public static void WriteExePathNameAndHWNDToRegsitry()
		{
			IntPtr hwnd = messageWindow.Hwnd;
			RegistryKey rk = null;
			rk = Registry.LocalMachine.CreateSubKey(@"Software\FenroFen\WorldMate");		
			rk.SetValue("HWND", hwnd.ToInt32()); 
		}
		#endregion

		#region ImageryConstants
		public static void fixConrolSizeToLarge(ref Control ctrl)
		{
			// Scales and truncates, e.g. a 100x100 control becomes 136x147 (100*240/176 = 136.4,
			// 100*266/180 = 147.8).
			ctrl.Size = new Size((int)( ctrl.Size.Width * LargeSmartphoneXRelation), (int)( ctrl.Size.Height * LargeSmartphoneYRelation));
		}

		public static Control fixControlToLargeLocation(Control ctrl)
		{
			// Position is scaled with the same ratios; the same control is returned so calls can
			// be chained.
			ctrl.Location = new Point((int)( ctrl.Location.X * LargeSmartphoneXRelation),(int)( ctrl.Location.Y * LargeSmartphoneYRelation));
			return ctrl;
		}

		/// <summary>
		/// These are mutable, but the two ratios below are computed once during type
		/// initialization, so later changes here do not alter them.
		/// </summary>
		public static double LargeMachineX = 240.0;// smartphone size
		public static double LargeMachineY = 266.0; // Y swith to 266
		public static double SmallMachineX = 176.0;// cmdm size
		public static double SmallMachineY = 180.0;

		/// <summary>
		/// Roughly 1.364 horizontally and 1.478 vertically.
		/// </summary>
		public static double LargeSmartphoneXRelation = ( StaticStuff.LargeMachineX / StaticStuff.SmallMachineX );
		public static double LargeSmartphoneYRelation = ( StaticStuff.LargeMachineY / StaticStuff.SmallMachineY );
		#endregion
		#region Change City form

		/// <summary>
		/// Stays null until InitialChangeCityForm runs.
		/// </summary>
		public static frmChangeCity ChangeCityForm;

		public static void InitialChangeCityForm()
		{
			ChangeCityForm = new frmChangeCity(GlobalFunctions.GetResourceString("strSelectCity"));
		}
		/// <param name="inIndex">Index position in cities list</param>
		/// <param name="inOldCityName">Name of the city we would like to change</param>
		/// <param name="inNewCity">The City we have selected</param>
		public static void UpdateSelectedCities(int inIndex, string inOldCityName, cityEntity inNewCity)
		{
			// A null selection leaves the list and the XML untouched.
			if(inNewCity == null)
			{
				return;
			}
			// Cities are compared by name only, so a different city with the same name is not
			// applied.
			if(inOldCityName==inNewCity.PrName)
			{
				return;
			}
			((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrName = inNewCity.PrName;
			((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrID = inNewCity.PrID;
			((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrCode = inNewCity.PrCode;
			((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrGMT = inNewCity.PrGMT;
			((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrIsDst = inNewCity.PrIsDst;

			// The DST name fields are copied only when the new city uses DST; otherwise the entry
			// keeps its previous DST names.
			if(Convert.ToBoolean(((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrIsDst))
			{
				//update string names for DST information
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrSWN = inNewCity.PrSWN;
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrSDN = inNewCity.PrSDN;
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrSMN = inNewCity.PrSMN;
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrEWN = inNewCity.PrEWN;
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrEDN = inNewCity.PrEDN;
				((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inIndex]).PrEMN = inNewCity.PrEMN;
			}
			// Saves after the in-memory change; inIndex is not range-checked before the list is
			// indexed.
			GlobalXmlFunctions.UpdateSelectedCitiesXml();

		}

		public static void SelectHomeCity()
		{
			// With fewer than five selected cities the method returns without showing the form.
			if(GlobalFunctions.GetSelectedCitiesArray().Count<5)
			{//prepare for selecting 5 cities
				return;
			}
			// Uses its own instance rather than the shared ChangeCityForm, and disposes it
			// afterwards.
			frmChangeCity localCityForm = new frmChangeCity(GlobalFunctions.GetResourceString("strSelectHomeCity"));
			string oldCityName = ((cityEntity) GlobalFunctions.GetSelectedCitiesArray()[0]).PrName;
			// Preselects the current home city, held in slot 0.
			localCityForm.PrSelectedCity = oldCityName;
			localCityForm.PrParentForm = null;
			localCityForm.ShowDialog();
			// Slot 0 is updated only when the user confirmed with Done.
			if(localCityForm.PrIsDoneClicked)
			{
				UpdateSelectedCities(0, oldCityName, (cityEntity) localCityForm.PrSelectedCity);
			}
			localCityForm.Dispose();
		}

		#endregion
	}

    public enum eBriroLixForms
    {
        Services,
        Clocks,
        Weather,
        WorldMap,
        ImageryWeather,
        FlightStatus,
        Currency,
        Measurements,
        Clothing
    }

    /// <summary>
    /// Each value is an index into ImagesFileName and images; NumOfImages is their length.
    /// </summary>
    public enum eImages
    {
        ArrowDownNormal = 0,
        ArrowDownDisabled = 1,
        ArrowUpNormal = 2,
        ArrowUpDisabled = 3,
        MainClockOn = 4,
        MainClockOff = 5,
        UpLeftClockOn = 6,
        UpLeftClockOff = 7,
        UpRightClockOn = 8,
        UpRightClockOff = 9,
        DownLeftClockOn = 10,
        DownLeftClockOff = 11,
        DownRightClockOn = 12,
        DownRightClockOff = 13,
        ServicesBackGround = 14,
        ClockServiceOff = 15,
        ClockServiceOn = 16,
        CurrenciesServiceOff = 17,
        CurrenciesServiceOn = 18,
        FlightStatusServiceOff = 19,
        FlightStatusServiceOn = 20,
        MesurementsServiceOff = 21,
        MesurementsServiceOn = 22,
        ClothingServiceOff = 23,
        ClothingServiceOn = 24,
        WeatherServiceOff = 25,
        WeatherServiceOn = 26,
        WorldMapServiceOff = 27,
        WorldMapServiceOn = 28,
        WeatherMapServiceOn = 29,
        WeatherMapServiceOff = 30,
        WelcomeBackground = 31,
        SubscriptionManagementBackground = 32,
        DayMap = 33,
        NightMap = 34,
        CurrencyBackground = 35,
        GeneralBackground = 36,
        SettingsBackground = 37,
        FSTBackground = 38,
        FSTMultiLegBackground = 39,
        WeatherBackground = 40,
        ImageryWeatherBackground = 41,
        MeasurementsBackground = 42,
        ClothingBackground = 43,
        Arrows = 44,
        WeatherTabBackground_1 = 45,
        WeatherTabBackground_2 = 46,
        WeatherTabBackground_3 = 47,
        WeatherSep = 48,
        Sunset = 49,
        Sunrise = 50,
        WindDirectionEmpty = 51,
        TWClogo = 52,
        
        E_Direction=53,
        ENE_Direction=54,
        ESE_Direction=55,
        N_Direction=56,
        NE_Direction=57,
        NNE_Direction=58,
        NNW_Direction=59,
        NW_Direction=60,
        S_Direction=61,
        SE_Direction=62,
        SSE_Direction=63,
        SSW_Direction=64,
        SW_Direction=65,
        W_Direction=66,
        WNW_Direction=67,
        WSW_Direction=68,
        PRESSURE_RISING_RAPIDLY=69,
        PRESSURE_RISING=70,
        PRESSURE_STEADY=71,
        PRESSURE_FALLING=72,
        PRESSURE_FALLING_RAPIDLY=73,
		Button_Big = 74,
		Button_Big_Down = 75,
		Button_Big_Focus = 76,
		Button_Mid = 77,
		Button_Mid_Down = 78,
		Button_Mid_Focus = 79,
		Button_Small = 80,
		Button_Small_Down = 81,
		Button_Small_Focus = 82,
        WorldMapBackground=83,
	    OldImageryMap_Normal = 84,
        /// <summary>
        /// ERROR lies past the end of both arrays, so the getters return null for it.
        /// </summary>
        NumOfImages = 85, ERROR = 86
    }

    public enum eImageryConstants
    {
        /* From the XML */
        ActualMapXcenter = 0,
        ActualMapYcenter = 1,
        
        ScreenWidth = 2,
        ScreenHeight = 3,
        MaxAnimationMaps = 4,
        ActualSizeWidth = 5,
        ActualSizeHeight = 6,
        FitToScreenMapWidth = 7,
        FitToScreenMapHeight = 8,
        FitToScreenMapX = 9,
        FitToScreenMapY = 10,
        HorizontalStep = 11,
        VerticalStep = 12,
        UpdateFitToScreen = 13,

        Imagery = 14,
        jpg = 15
    }
}
