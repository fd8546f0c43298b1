/*
 * Shows one city's weather on a Windows CE form as five day tabs, each with an upper page and a
 * lower page of details. The constructor lays out the portrait or landscape controls and reads the
 * saved city selection. InitialCurrentWeatherEntityAndDates then picks a WeatherEntity from the
 * shared weather list, using either the form's own slot or a clock's slot, and builds the five tab
 * dates. DrawCurrentScreen draws the tab background and day names into the off-screen bitmap
 * m_Bmp. It then shows a no-data message, the current condition or a forecast, and copies the
 * bitmap to the screen. Key presses change mCurrentDayTabIndex or mPosition and redraw, while menu
 * items open child dialogs, change or refresh the city and save the selection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using BriroLixLogic;
using BriroLixLogic.General;
using BriroLixLogic.Entities;
using BriroLixLogic.Subscription;
using ImageLabelControl;

namespace BriroLix
{
	public class frmWeather : System.Windows.Forms.Form
	{
		#region members

		/// <summary>
		/// Color key RGB(255,0,255), passed to DrawOffScreenImage so that this exact color is left
		/// out when the pressure-trend icon is drawn onto the off-screen bitmap.
		/// </summary>
		private static Color TransparentTWC_ICON = Color.FromArgb(255, 0, 255);

		private Image mBackgroundImage = null;
		/// <summary>
		/// Current tab background. DrawBackgroundAndDays replaces it on every redraw with the
		/// variant for the active tab, and every label is then given this image through
		/// SetTransparentImage. It must therefore be set before any label is painted.
		/// </summary>
		public Image PrBackgroundImage
		{
			set
			{
				try
				{
					mBackgroundImage = value;
				}
				catch{ }
			}
			get{ return mBackgroundImage; }
		}
		
		/// <summary>
		/// Form that opened this one. It is hidden in frmWeather_Load and shown again in
		/// frmWeather_Closing, and both steps are skipped when it is null.
		/// </summary>
		Form mParentForm = null;
		/// <summary>
		/// Shared menu logic keyed "WeatherServices". Settings, About, Home Screen, Subscribe and
		/// Help all pass their click on to it.
		/// </summary>
		private MenuHandler menuHandler;
		
		private ImageLabel ilUpdated;
		private ImageLabel ilTitle;
		private ImageLabel ilWeatherIcon;
		private ImageLabel ilTemp;
		private ImageLabel ilWeatherText;
		private ImageLabel ilHumidity;
		private ImageLabel ilUVIndex;
		private ImageLabel ilPressure;
		private ImageLabel ilUp;
		private ImageLabel ilDown;
		private ImageLabel ilDay1;
		private ImageLabel ilDay2;
		private ImageLabel ilDay3;
		private ImageLabel ilWindDir;
		private ImageLabel ilWind;
		private ImageLabel ilWindDesc;
		private ImageLabel ilSunriseTime;
		private ImageLabel ilSunsetTime;
		private ImageLabel ilSunrise;
		private ImageLabel ilSunset;
		private ImageLabel ilSeperator;
		private ImageLabel ilWCLogo;


		/// <summary>
		/// The main menu holds two entries: Services, which opens frmServices, and Menu, a submenu
		/// of weather and application actions.
		/// </summary>
		private MenuItem mitServices;
		private MenuItem mitMenu;

		private MenuItem mitUpdate;
		private MenuItem mitChangeCity;
		private MenuItem mitDisplayMap;
		private MenuItem menuItem5;
		private MenuItem mitAbout;
		/// <summary>
		/// One-shot timer. Paint, Load and ReEnterForm start it, and its first tick records this
		/// form as the last one used and then stops it.
		/// </summary>
		private Timer FrmUsertimer;
		private MenuItem mitSettings;
		private MainMenu mainMenu1;
		private MenuItem mitHomeScreen;
		private MenuItem mitSubscribe;
		private MenuItem mitHelp;
		#endregion

		#region IndexFromForm
		/// <summary>
		/// Slot in the shared weather list that holds this form's own city. The list needs at least
		/// WEATHER_FORM_INDEX + 1 = 6 entries before any slot is read.
		/// </summary>
		private static int WEATHER_FORM_INDEX = 5;
		#endregion

		#region member_variables

		/// <summary>
		/// The selection fields below come from GlobalXmlFunctions.ReadWeatherMoreInfo and are
		/// saved back by mitChangeCity_Click. They seed frmChangeWeatherCity, and GetCountryIsoCode
		/// uses them to find the country for the map.
		/// </summary>
		private eSelectByIndexes mSelectBy;
		private int mCityIndexFromList;
		private string mCityName;
		private string mCountryWeatherCode;
		private string mCityUsZip;
		/// <summary>
		/// City name shown on the no-data screen and compared in GetCountryIsoCode. The clock
		/// constructor and a completed city change overwrite it.
		/// </summary>
		private string mInCityName;
		/// <summary>
		/// True when a clock opened this form. The weather and city then come from
		/// mClockControlIndex instead of WEATHER_FORM_INDEX, until the user picks a new city.
		/// </summary>
		private bool mIsWeatherFromClock;
		private int mClockControlIndex;
		/// <summary>
		/// Country position from the change-city dialog. It is only stored and handed back to that
		/// dialog and to the saved settings.
		/// </summary>
		private int mCountryIndex;
			
		public eSelectByIndexes PrSelectBy
		{ 
			get{ return mSelectBy; }
			set{ mSelectBy = value;	}
		}
		public int PrCityIndexFromList
		{
			get{return mCityIndexFromList;}
			set{mCityIndexFromList = value;}
		}
		public string PrCityName
		{
			get{return mCityName;}
			set{mCityName = value;}
		}
		public string PrCountryWeatherCode
		{
			get{return mCountryWeatherCode;}
			set{mCountryWeatherCode = value;}
		}
		public string PrCityUsZip
		{
			get{return mCityUsZip;}
			set{mCityUsZip = value;}
		}

		#endregion

		#region Form Layout Locations

		/// <summary>
		/// Number of day tabs. mForecastDates has this length, and the Left/Right keys keep
		/// mCurrentDayTabIndex in 0..4.
		/// </summary>
		private static int NUM_OF_FORCAST_DAYS = 5;

		/// <summary>
		/// Layout positions are design coordinates scaled by the StaticStuff relation factors and
		/// cast to int. For example, a factor of 1.5 turns 20 into 30, and a factor of 1.25 turns
		/// 20 into 25.
		/// </summary>
		private static int LEFT_DAY_X = (int)(20 * StaticStuff.LargeSmartphoneXRelation);
		private static int MID_DAY_X = (int)(80 * StaticStuff.LargeSmartphoneXRelation);
		private static int RIGHT_DAY_X = (int)(120 * StaticStuff.LargeSmartphoneXRelation);
		private static int DAYS_Y = (int)(24 * StaticStuff.LargeSmartphoneYRelation);

		private static int TWCLOGO_X = (int)(2 * StaticStuff.LargeSmartphoneXRelation);
		/// <summary>
		/// Some positions add a fixed pixel offset after scaling, and that offset is not scaled.
		/// Here 130 is scaled first and then 20 is added.
		/// </summary>
		private static int TWCLOGO_Y = ((int)(130 * StaticStuff.LargeSmartphoneYRelation)) + 20;

		private static int UP_DOWN_ARROW_X = (int)(150 * StaticStuff.LargeSmartphoneXRelation);
		private static int UP_DOWN_ARROW_Y = (int)(160 * StaticStuff.LargeSmartphoneYRelation);

		private static int FORECAST_TEXT_X = (int)(4 * StaticStuff.LargeSmartphoneXRelation);
		
		private static int COMPAS_X = (int)(132 * StaticStuff.LargeSmartphoneXRelation);
		private static int COMPAS_Y = (int)(44 * StaticStuff.LargeSmartphoneYRelation);

		private static int WEATHER_DIRECTION_ARROW_X = (int)(142 * StaticStuff.LargeSmartphoneXRelation) - 3;
		private static int WEATHER_DIRECTION_ARROW_Y = (int)(53 * StaticStuff.LargeSmartphoneYRelation) - 5;
		
		#endregion

		#region NO UPDATED WEATHER
		/// <summary>
		/// Used only by the no-data branch of DrawCurrentScreen, which writes the city name at this
		/// point with DrawOffScreenText.
		/// </summary>
		private static int CITY_NAME_X = (int)(4 * StaticStuff.LargeSmartphoneXRelation);
		private static int CITY_NAME_Y = (int)(4 * StaticStuff.LargeSmartphoneYRelation);
		/// <summary>
		/// The five no-data message lines are 20 design units apart, scaled, with 5 unscaled pixels
		/// added to each. At factor 1 they fall at y = 51, 71, 91, 111 and 131.
		/// </summary>
		private static int NO_UPDATE_LINE1_Y = (int)(46 * StaticStuff.LargeSmartphoneYRelation) + 5;
		private static int NO_UPDATE_LINE2_Y = (int)(66 * StaticStuff.LargeSmartphoneYRelation) + 5;
		private static int NO_UPDATE_LINE3_Y = (int)(86 * StaticStuff.LargeSmartphoneYRelation) + 5;
		private static int NO_UPDATE_LINE4_Y = (int)(106 * StaticStuff.LargeSmartphoneYRelation) + 5;
		private static int NO_UPDATE_LINE5_Y = (int)(126 * StaticStuff.LargeSmartphoneYRelation) + 5;
		#endregion

		#region CURRENT CONDITION
		private static int FIRST_CONTENT_Y = (int)(46 * StaticStuff.LargeSmartphoneYRelation);

		private static int PRESSURE_TEXT_Y = (int)(166 * StaticStuff.LargeSmartphoneYRelation);

		private static int TEMPERATURE_X = (int)(60 * StaticStuff.LargeSmartphoneXRelation) - 2;
		private static int TEMPERATURE_Y = (int)(67 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int FEELSLIKE_X = (int)(60 * StaticStuff.LargeSmartphoneXRelation);
		private static int FEELSLIKE_Y = (int)(84 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int WEATHER_DESCRIP_Y = (int)(106 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int HUMIDITY_Y = (int)(125 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int SUNRISE_TEXT_X = (int)(25 * StaticStuff.LargeSmartphoneXRelation);
		private static int SUNRISE_TEXT_Y = (int)(65 * StaticStuff.LargeSmartphoneYRelation);
		private static int SUNSET_TEXT_X = (int)(25 * StaticStuff.LargeSmartphoneXRelation);
		private static int SUNSET_TEXT_Y = (int)(85 * StaticStuff.LargeSmartphoneYRelation);

		private static int SUNRISE_ICON_X = (int)(2 * StaticStuff.LargeSmartphoneXRelation);
		private static int SUNRISE_ICON_Y = (int)(63 * StaticStuff.LargeSmartphoneYRelation);

		private static int SUNSET_ICON_X = (int)(2 * StaticStuff.LargeSmartphoneXRelation);
		private static int SUNSET_ICON_Y = (int)(83 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int LASTUPDATED_X = (int)(4 * StaticStuff.LargeSmartphoneXRelation);
		private static int LASTUPDATED_Y = (int)(106 * StaticStuff.LargeSmartphoneYRelation);

		private static int PRECEPTION_Y = (int)(164 * StaticStuff.LargeSmartphoneYRelation);
		
		private static int UVSTRING_Y = (int)(145 * StaticStuff.LargeSmartphoneYRelation);

		#endregion

		#region FORECAST INFORMATION
		private static int ICON_X = (int)(7 * StaticStuff.LargeSmartphoneXRelation);
		private static int ICON_Y = (int)(61 * StaticStuff.LargeSmartphoneYRelation) + 8;
		
		private static int HIGH_TEXT_X = (int)(60 * StaticStuff.LargeSmartphoneXRelation);
		private static int HIGH_TEXT_Y = (int)(64 * StaticStuff.LargeSmartphoneYRelation);
		private static int LOW_TEXT_X = (int)(62 * StaticStuff.LargeSmartphoneXRelation);
		private static int LOW_TEXT_Y = (int)(84 * StaticStuff.LargeSmartphoneYRelation);
		#endregion

		/// <summary>
		/// Five calendar dates, one per tab, filled by InitialCurrentWeatherEntityAndDates. Tab i
		/// is today plus i days, counted in the city's local time when weather is available and in
		/// UTC otherwise.
		/// </summary>
		private DateTime[] mForecastDates;
		/// <summary>
		/// Selected tab, kept within 0..NUM_OF_FORCAST_DAYS - 1 by frmWeather_KeyDown. It chooses
		/// both the background variant and which forecast date is shown.
		/// </summary>
		private int mCurrentDayTabIndex;

		/// <summary>
		/// Returns 3 in portrait orientation and 4 otherwise.
		/// </summary>
		private int NumOfTabs
		{
			get
			{
				if( StaticStuff.IsPortrait )
				{
					return 3;
				}
				return 4;
			}
		}

		/// <summary>
		/// Draws the tab strip for the selected day and labels the three visible day tabs. The
		/// first tab and the last tab each get their own background, and every tab in between
		/// shares a third one. The visible three-day window moves with the selection but never runs
		/// past either end of the five dates.
		/// </summary>
		private void DrawBackgroundAndDays()
		{
			int leftDayIndex = 0;
			int midDayIndex = 1;
			int rightDayIndex = 2;

			// Worked cases: tab 0 shows days 0,1,2 on the first background; tab 2 shows days 1,2,3
			// on the middle one; tab 4 shows days 2,3,4 on the last one. Indices outside 0..4 keep
			// the defaults 0,1,2 and the background already in place.
			if( mCurrentDayTabIndex == 0 )
			{
				PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherTabBackground_1);
				leftDayIndex = 0;
				midDayIndex = 1;
				rightDayIndex = 2;
			}
			else if( mCurrentDayTabIndex > 0 && mCurrentDayTabIndex < NUM_OF_FORCAST_DAYS - 1  )
			{
				PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherTabBackground_2);
				leftDayIndex = mCurrentDayTabIndex - 1;
				midDayIndex = mCurrentDayTabIndex;
				rightDayIndex = mCurrentDayTabIndex + 1;
			}
			else if( mCurrentDayTabIndex == NUM_OF_FORCAST_DAYS - 1  )
			{
				PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherTabBackground_3);
				leftDayIndex = mCurrentDayTabIndex - 2;
				midDayIndex = mCurrentDayTabIndex - 1;
				rightDayIndex = mCurrentDayTabIndex;
			}

			// The background is stretched over the whole client rectangle, so any image size fills
			// the form. If no image is returned, the bitmap keeps its previous contents.
			if( PrBackgroundImage != null )
			{
				m_OffScreen.DrawImage( PrBackgroundImage, 
									   this.ClientRectangle, 
									   new Rectangle(0, 0, 
									   PrBackgroundImage.Width, PrBackgroundImage.Height),
									   GraphicsUnit.Pixel);
			}
			
			// For each visible tab, a day index of -1 from calculateDayIndex is treated as no data
			// for that date. The day name is then grayed instead of black. The "ddd" format gives
			// the abbreviated weekday name, such as "Mon".
			int dayIndex = -1;

			dayIndex = GlobalWeatherFunctions.calculateDayIndex(mForecastDates[leftDayIndex], mCurrentWeather);
			ilDay1.Text = mForecastDates[leftDayIndex].ToString("ddd");
			ilDay1.SetTransparentImage(PrBackgroundImage);
			if( dayIndex != -1 )
			{
				ilDay1.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				ilDay1.ForeColor = System.Drawing.Color.Gray;
			}
			
			dayIndex = GlobalWeatherFunctions.calculateDayIndex(mForecastDates[midDayIndex], mCurrentWeather);
			ilDay2.Text = mForecastDates[midDayIndex].ToString("ddd");
			ilDay2.SetTransparentImage(PrBackgroundImage);
			if( dayIndex != -1 )
			{
				ilDay2.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				ilDay2.ForeColor = System.Drawing.Color.Gray;
			}

			dayIndex = GlobalWeatherFunctions.calculateDayIndex(mForecastDates[rightDayIndex], mCurrentWeather);
			ilDay3.Text = mForecastDates[rightDayIndex].ToString("ddd");
			ilDay3.SetTransparentImage(PrBackgroundImage);
			if( dayIndex != -1 )
			{
				ilDay3.ForeColor = System.Drawing.Color.Black;
			}
			else
			{
				ilDay3.ForeColor = System.Drawing.Color.Gray;
			}
		}

		/// <summary>
		/// Selects mCurrentWeather and fills mForecastDates. Call it again after any change to the
		/// weather list or the city selection, and before DrawCurrentScreen, because drawing relies
		/// on both values. A null mCurrentWeather leads to the no-data screen.
		/// </summary>
		public void InitialCurrentWeatherEntityAndDates()
		{
			// If the shared list is missing or has fewer than 6 entries, only the dates are reset
			// to UTC today plus i days. mCurrentWeather keeps whatever it held, which is null on
			// the first call.
			if( GlobalFunctions.GetWeatherList() == null ||
				GlobalFunctions.GetWeatherList().Count < WEATHER_FORM_INDEX + 1)
			{
				for( int i = 0; i < NUM_OF_FORCAST_DAYS; ++i )
				{
					mForecastDates[i] = DateTime.UtcNow;
					mForecastDates[i] = mForecastDates[i].AddDays( i );
				}

				return;
			}

			// Clock mode takes the weather at the clock's slot and checks it against the clock's
			// selected city. The two lists are expected to line up index for index.
			if( mIsWeatherFromClock == true )
			{
				mCurrentWeather = 
					(WeatherEntity)GlobalFunctions.GetWeatherList()[mClockControlIndex];
				string cityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[mClockControlIndex]).PrCode;

				// The cached weather belongs to a different city than the clock now shows, so it
				// cannot be displayed as is.
				if( cityWeatherCode != mCurrentWeather.PrWeatherCode )
				{
					// The download setting is stored as its localized text, so it is compared with
					// a resource string. Only the "upon change city" choice triggers an immediate
					// download here.
					if( GlobalFunctions.GetGlobals().PrAutoWeatherDownload == 
						GlobalFunctions.GetResourceString("strUponChangeCity") )
					{
						// True means the download failed and the subscription dialog was shown.
						// The method then stops early and the dates keep their previous values.
						if( UpdateWeatherAndHandleSubscription() == true )
						{
							return;
						}
						// The download may have replaced the list entry, so it is read again
						// instead of keeping the old reference.
						mCurrentWeather = (WeatherEntity)GlobalFunctions.GetWeatherList()[mClockControlIndex];
					}
					else
					{
						mCurrentWeather = null; // Reject weather from clock
					}
				}
			}
			else
			{
				// Form mode accepts slot WEATHER_FORM_INDEX only when its weather code equals the
				// saved code for this form. An empty saved code, which means no city has been
				// chosen yet, always rejects it.
				if( GlobalFunctions.CurrentWeatherFormWeatherCode == "" || 
					GlobalFunctions.CurrentWeatherFormWeatherCode != 
					((WeatherEntity)GlobalFunctions.GetWeatherList()[WEATHER_FORM_INDEX]).PrWeatherCode )
				{
					mCurrentWeather = null; // Reject weather from form list
				}
				else
				{
					mCurrentWeather = 
						(WeatherEntity)GlobalFunctions.GetWeatherList()[WEATHER_FORM_INDEX];
				}
			}
		
			// Weather with no current condition, or with an empty city name, counts as unusable.
			// The dates then fall back to UTC, the same as when no weather exists.
			if( mCurrentWeather == null || mCurrentWeather.PrCurrentCondition == null || 
				mCurrentWeather.PrCurrentCondition.PrCityName == "" )
			{
				for( int i = 0; i < NUM_OF_FORCAST_DAYS; ++i )
				{
					mForecastDates[i] = DateTime.UtcNow;
					mForecastDates[i] = mForecastDates[i].AddDays( i );
				}
			}
			else
			{
				// Dates follow the city's clock. For example, with an offset of -5 at 03:00 UTC,
				// tab 0 becomes 22:00 on the previous calendar day, so the day names are shifted
				// by one.
				for( int i = 0; i < NUM_OF_FORCAST_DAYS; ++i )
				{
					mForecastDates[i] = DateTime.UtcNow.AddHours( mCurrentWeather.PrCityTimeOffset );
					mForecastDates[i] = mForecastDates[i].AddDays( i );
				}
			}
		}

		private bool mLockFocus = false;

		#region OFF_SCREEN Members
		/// <summary>
		/// Double buffering: m_OffScreen draws into m_Bmp, and m_OnScreenGraphics copies the
		/// finished bitmap to the form. All three are created in initializeGraphics and released in
		/// Dispose.
		/// </summary>
		Graphics		m_OffScreen;
		Graphics		m_OnScreenGraphics;
		Bitmap			m_Bmp;
		#endregion

		/// <summary>
		/// Font for the text drawn straight into the bitmap, which is the city name and message
		/// lines of the no-data screen. Dispose releases it.
		/// </summary>
		private Font		mMainFont = new Font("Nina", 9F, FontStyle.Bold);

		private Color mTransparentColor;
				
		/// <summary>
		/// Weather shown by every draw routine. DrawCurrentScreen only reaches the condition and
		/// forecast paths when calculateDayIndex does not return -1, because those paths read this
		/// value without a null check.
		/// </summary>
		private WeatherEntity mCurrentWeather = null;
		
		/// <summary>
		/// Which page of the selected tab is shown. Up shows temperature, sky, humidity and UV
		/// details, and Down shows wind, sunrise/sunset and the logo. Changing tabs resets it to
		/// Up.
		/// </summary>
		eNavigationPosition mPosition;

		/// <summary>
		/// The order matters. The controls must exist before initialStrings sets menu texts, and
		/// the form size must be set before initializeGraphics sizes the bitmap. mForecastDates
		/// must be allocated before InitialCurrentWeatherEntityAndDates writes into it.
		/// </summary>
		public frmWeather(Form inParentForm)
		{
			if( StaticStuff.IsPortrait )
			{
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}
			mParentForm = inParentForm;
			initialStrings();
			initializeGraphics();
			mForecastDates = new DateTime[NUM_OF_FORCAST_DAYS];
			int selectBy = 0;
			// Restores the last saved selection by reference, including the shared
			// GlobalFunctions.CurrentWeatherFormWeatherCode. The selection mode arrives as an int
			// and is cast to the enum.
			GlobalXmlFunctions.ReadWeatherMoreInfo(ref selectBy, ref mCityIndexFromList, ref mCountryWeatherCode, ref mCityUsZip,
				ref GlobalFunctions.CurrentWeatherFormWeatherCode, ref mInCityName, ref mCountryIndex);
			mSelectBy = (eSelectByIndexes)selectBy;
			InitialCurrentWeatherEntityAndDates();
		}

		/// <summary>
		/// Runs the main constructor first, which already selects weather in form-list mode. It
		/// then switches to clock mode, takes the clock city's name and selects the weather again,
		/// so the clock's entry replaces the first choice.
		/// </summary>
		public frmWeather(Form inParentForm, int inClockIndex) : this(inParentForm)
		{
			mIsWeatherFromClock = true;
			mClockControlIndex = inClockIndex;
			mInCityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[inClockIndex]).PrName;
			InitialCurrentWeatherEntityAndDates();
		}

		/// <summary>
		/// Replaces the placeholder designer texts with localized resource strings. It also creates
		/// the MenuHandler that the forwarding menu handlers rely on.
		/// </summary>
		private void initialStrings()
		{
			menuHandler = new MenuHandler(this, "WeatherServices");

			Text = GlobalFunctions.GetResourceString("strWorldMate");

			mitChangeCity.Text = GlobalFunctions.GetResourceString("strChangeCity");
			mitUpdate.Text = GlobalFunctions.GetResourceString("strUpdateForecast");
			mitDisplayMap.Text = GlobalFunctions.GetResourceString("strDisplayMap");
			mitServices.Text = GlobalFunctions.GetResourceString("strServices");
			mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
			mitAbout.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");
			mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
			mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
			mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
		}
		/// <summary>
		/// Creates the off-screen bitmap at the current form size and paints the general background
		/// into it. It then copies the bitmap to the screen once so the form is not blank before
		/// the first Paint.
		/// </summary>
		private void initializeGraphics()
		{
			this.m_Bmp = new Bitmap( this.Width, this.Height );
			m_OffScreen = Graphics.FromImage( m_Bmp );
			this.m_OnScreenGraphics = this.CreateGraphics();

			PrBackgroundImage = StaticStuff.getSizeBoundImage( eImages.GeneralBackground );

			if( PrBackgroundImage != null )
			{
				m_OffScreen.DrawImage( PrBackgroundImage, 
										this.ClientRectangle, 
										new Rectangle(0, 0, 
										PrBackgroundImage.Width, PrBackgroundImage.Height),
										GraphicsUnit.Pixel);
			}

			m_OnScreenGraphics.DrawImage(m_Bmp, 0, 0);
		}
		
		/// <summary>
		/// The base class is disposed first, and then the drawing objects this form created itself
		/// are released. This happens only on an explicit dispose, not on finalization.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
			if( disposing )
			{
				m_OffScreen.Dispose();
				m_Bmp.Dispose();
				m_OnScreenGraphics.Dispose();
				mMainFont.Dispose();
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Landscape layout with a 320x186 client area. It differs from the portrait layout in
		/// label positions and sizes. In this layout ilWindDesc is created but neither configured
		/// nor added to Controls, so the drawing code touches it only in portrait.
		/// </summary>
		private void InitializeComponentLand()
		{
			mainMenu1 = new MainMenu();

			mitServices = new System.Windows.Forms.MenuItem();
			mitMenu = new System.Windows.Forms.MenuItem();
			mitUpdate = new System.Windows.Forms.MenuItem();
			mitChangeCity = new System.Windows.Forms.MenuItem();
			mitDisplayMap = new System.Windows.Forms.MenuItem();
			menuItem5 = new System.Windows.Forms.MenuItem();
			mitSettings = new System.Windows.Forms.MenuItem();
			mitHomeScreen = new System.Windows.Forms.MenuItem();
			mitSubscribe = new System.Windows.Forms.MenuItem();
			mitHelp = new System.Windows.Forms.MenuItem();
			mitAbout = new System.Windows.Forms.MenuItem();
			FrmUsertimer = new System.Windows.Forms.Timer();
			ilUpdated = new ImageLabelControl.ImageLabel();
			ilTitle = new ImageLabelControl.ImageLabel();
			ilWeatherIcon = new ImageLabelControl.ImageLabel();
			ilTemp = new ImageLabelControl.ImageLabel();
			ilWeatherText = new ImageLabelControl.ImageLabel();
			ilHumidity = new ImageLabelControl.ImageLabel();
			ilUVIndex = new ImageLabelControl.ImageLabel();
			ilPressure = new ImageLabelControl.ImageLabel();
			ilUp = new ImageLabelControl.ImageLabel();
			ilDown = new ImageLabelControl.ImageLabel();
			ilDay1 = new ImageLabelControl.ImageLabel();
			ilDay2 = new ImageLabelControl.ImageLabel();
			ilDay3 = new ImageLabelControl.ImageLabel();
			ilWindDir = new ImageLabelControl.ImageLabel();
			ilWind = new ImageLabelControl.ImageLabel();
			ilWindDesc = new ImageLabelControl.ImageLabel();
			ilSunriseTime = new ImageLabelControl.ImageLabel();
			ilSunsetTime = new ImageLabelControl.ImageLabel();
			ilSunrise = new ImageLabelControl.ImageLabel();
			ilSunset = new ImageLabelControl.ImageLabel();
			ilSeperator = new ImageLabelControl.ImageLabel();
			ilWCLogo = new ImageLabelControl.ImageLabel();
				
			// Both layouts build the same menu: Services at top level and Menu as a submenu.
			mainMenu1.MenuItems.Add(this.mitServices);
			mainMenu1.MenuItems.Add(this.mitMenu);

			
			// 
			// mitServices
			// 
			this.mitServices.Text = "Services";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitUpdate);
			this.mitMenu.MenuItems.Add(this.mitChangeCity);
			this.mitMenu.MenuItems.Add(this.mitDisplayMap);
			// menuItem5 has the text "-", which Windows Forms shows as a separator line between
			// the weather actions and the general ones.
			this.mitMenu.MenuItems.Add(this.menuItem5);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAbout); 
			this.mitMenu.Text = "Menu";
			// 
			// mitUpdate
			// 
			this.mitUpdate.Text = "Update";
			this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
			// 
			// mitChangeCity
			// 
			this.mitChangeCity.Text = "Change City";
			this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
			// 
			// mitDisplayMap
			// 
			this.mitDisplayMap.Text = "Display Map";
			this.mitDisplayMap.Click += new System.EventHandler(this.mitDisplayMap_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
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
			// mitAbout
			// 
			this.mitAbout.Text = "About";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			// Ticks once, 500 ms after being enabled, because FrmUsertimer_Tick turns itself off.
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ilUpdated
			// 
			this.ilUpdated.BackGroundImage = null;
			this.ilUpdated.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUpdated.Enabled = false;
			this.ilUpdated.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilUpdated.ForeColor = System.Drawing.Color.Black;
			this.ilUpdated.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUpdated.Location = new System.Drawing.Point(215, 0);
			this.ilUpdated.Multiline = false;
			this.ilUpdated.Size = new System.Drawing.Size(103, 30);
			this.ilUpdated.Text = "ilUpdated";
			this.ilUpdated.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.ForeColor = System.Drawing.Color.Black;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(3, 0);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(167, 30);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWeatherIcon
			// 
			this.ilWeatherIcon.BackGroundImage = null;
			this.ilWeatherIcon.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWeatherIcon.Enabled = false;
			this.ilWeatherIcon.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWeatherIcon.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWeatherIcon.Location = new System.Drawing.Point(18, 65);
			this.ilWeatherIcon.Multiline = false;
			this.ilWeatherIcon.Size = new System.Drawing.Size(44, 44);
			this.ilWeatherIcon.Text = "ilWeatherIcon";
			this.ilWeatherIcon.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTemp
			// 
			this.ilTemp.BackGroundImage = null;
			this.ilTemp.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTemp.Enabled = false;
			this.ilTemp.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilTemp.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTemp.Location = new System.Drawing.Point(82, 65);
			this.ilTemp.Multiline = false;
			this.ilTemp.Size = new System.Drawing.Size(182, 21);
			this.ilTemp.Text = "ilTemp";
			this.ilTemp.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWeatherText
			// 
			this.ilWeatherText.BackGroundImage = null;
			this.ilWeatherText.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWeatherText.Enabled = false;
			this.ilWeatherText.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilWeatherText.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWeatherText.Location = new System.Drawing.Point(79, 89);
			this.ilWeatherText.Multiline = false;
			this.ilWeatherText.Size = new System.Drawing.Size(185, 22);
			this.ilWeatherText.Text = "ilWeatherText";
			this.ilWeatherText.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilHumidity
			// 
			this.ilHumidity.BackGroundImage = null;
			this.ilHumidity.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilHumidity.Enabled = false;
			this.ilHumidity.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilHumidity.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilHumidity.Location = new System.Drawing.Point(5, 119);
			this.ilHumidity.Multiline = false;
			this.ilHumidity.Size = new System.Drawing.Size(180, 23);
			this.ilHumidity.Text = "ilHumidity";
			this.ilHumidity.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUVIndex
			// 
			this.ilUVIndex.BackGroundImage = null;
			this.ilUVIndex.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUVIndex.Enabled = false;
			this.ilUVIndex.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilUVIndex.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUVIndex.Location = new System.Drawing.Point(5, 140);
			this.ilUVIndex.Multiline = false;
			this.ilUVIndex.Size = new System.Drawing.Size(195, 23);
			this.ilUVIndex.Text = "ilUVIndex";
			this.ilUVIndex.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilPressure
			// 
			this.ilPressure.BackGroundImage = null;
			this.ilPressure.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilPressure.Enabled = false;
			this.ilPressure.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilPressure.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilPressure.Location = new System.Drawing.Point(5, 158);
			this.ilPressure.Multiline = false;
			this.ilPressure.Size = new System.Drawing.Size(135, 23);
			this.ilPressure.Text = "ilPressure";
			this.ilPressure.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUp
			// 
			this.ilUp.BackGroundImage = null;
			this.ilUp.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUp.Enabled = false;
			this.ilUp.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilUp.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUp.Location = new System.Drawing.Point(298, 156);
			this.ilUp.Multiline = false;
			this.ilUp.Size = new System.Drawing.Size(20, 13);
			this.ilUp.Text = "U";
			this.ilUp.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDown
			// 
			this.ilDown.BackGroundImage = null;
			this.ilDown.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDown.Enabled = false;
			this.ilDown.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilDown.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDown.Location = new System.Drawing.Point(298, 172);
			this.ilDown.Multiline = false;
			this.ilDown.Size = new System.Drawing.Size(20, 13);
			this.ilDown.Text = "D";
			this.ilDown.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDay1
			// 
			this.ilDay1.BackGroundImage = null;
			this.ilDay1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay1.Enabled = false;
			this.ilDay1.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay1.ForeColor = System.Drawing.Color.Black;
			this.ilDay1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay1.Location = new System.Drawing.Point(49, 31);
			this.ilDay1.Multiline = false;
			this.ilDay1.Size = new System.Drawing.Size(60, 30);
			this.ilDay1.Text = "ilDay1";
			this.ilDay1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDay2
			// 
			this.ilDay2.BackGroundImage = null;
			this.ilDay2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay2.Enabled = false;
			this.ilDay2.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay2.ForeColor = System.Drawing.Color.Black;
			this.ilDay2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay2.Location = new System.Drawing.Point(145, 32);
			this.ilDay2.Multiline = false;
			this.ilDay2.Size = new System.Drawing.Size(60, 30);
			this.ilDay2.Text = "ilDay2";
			this.ilDay2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDay3
			// 
			this.ilDay3.BackGroundImage = null;
			this.ilDay3.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay3.Enabled = false;
			this.ilDay3.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay3.ForeColor = System.Drawing.Color.Black;
			this.ilDay3.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay3.Location = new System.Drawing.Point(234, 32);
			this.ilDay3.Multiline = false;
			this.ilDay3.Size = new System.Drawing.Size(60, 30);
			this.ilDay3.Text = "ilDay3";
			this.ilDay3.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWindDir
			// 
			this.ilWindDir.BackGroundImage = null;
			this.ilWindDir.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWindDir.Enabled = false;
			this.ilWindDir.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWindDir.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWindDir.Location = new System.Drawing.Point(9, 67);
			this.ilWindDir.Multiline = false;
			this.ilWindDir.Size = new System.Drawing.Size(44, 44);
			this.ilWindDir.Text = "ilWindDir";
			this.ilWindDir.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWind
			// 
			this.ilWind.BackGroundImage = null;
			this.ilWind.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWind.Enabled = false;
			this.ilWind.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWind.Location = new System.Drawing.Point(59, 67);
			this.ilWind.Multiline = false;
			this.ilWind.Size = new System.Drawing.Size(230, 23);
			this.ilWind.Text = "ilWind";
			this.ilWind.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunriseTime
			// 
			this.ilSunriseTime.BackGroundImage = null;
			this.ilSunriseTime.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunriseTime.Enabled = false;
			this.ilSunriseTime.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunriseTime.Location = new System.Drawing.Point(59, 120);
			this.ilSunriseTime.Multiline = false;
			this.ilSunriseTime.Size = new System.Drawing.Size(162, 30);
			this.ilSunriseTime.Text = "ilSunriseTime";
			this.ilSunriseTime.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunsetTime
			// 
			this.ilSunsetTime.BackGroundImage = null;
			this.ilSunsetTime.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunsetTime.Enabled = false;
			this.ilSunsetTime.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunsetTime.Location = new System.Drawing.Point(59, 148);
			this.ilSunsetTime.Multiline = false;
			this.ilSunsetTime.Size = new System.Drawing.Size(162, 30);
			this.ilSunsetTime.Text = "ilSunsetTime";
			this.ilSunsetTime.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunrise
			// 
			this.ilSunrise.BackGroundImage = null;
			this.ilSunrise.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunrise.Enabled = false;
			this.ilSunrise.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Bold);
			this.ilSunrise.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunrise.Location = new System.Drawing.Point(22, 120);
			this.ilSunrise.Multiline = false;
			this.ilSunrise.Size = new System.Drawing.Size(31, 30);
			this.ilSunrise.Text = "ilSunrise";
			this.ilSunrise.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunset
			// 
			this.ilSunset.BackGroundImage = null;
			this.ilSunset.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunset.Enabled = false;
			this.ilSunset.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunset.Location = new System.Drawing.Point(22, 148);
			this.ilSunset.Multiline = false;
			this.ilSunset.Size = new System.Drawing.Size(31, 30);
			this.ilSunset.Text = "ilSunset";
			this.ilSunset.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSeperator
			// 
			this.ilSeperator.BackGroundImage = null;
			this.ilSeperator.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSeperator.Enabled = false;
			this.ilSeperator.Font = new System.Drawing.Font("Segoe Condensed", 4F, System.Drawing.FontStyle.Bold);
			this.ilSeperator.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSeperator.Location = new System.Drawing.Point(0, 113);
			this.ilSeperator.Multiline = false;
			this.ilSeperator.Size = new System.Drawing.Size(318, 3);
			this.ilSeperator.Text = "ilSeperator";
			this.ilSeperator.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWCLogo
			// 
			this.ilWCLogo.BackGroundImage = null;
			this.ilWCLogo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWCLogo.Enabled = false;
			this.ilWCLogo.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWCLogo.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWCLogo.Location = new System.Drawing.Point(240, 134);
			this.ilWCLogo.Multiline = false;
			this.ilWCLogo.Size = new System.Drawing.Size(44, 44);
			this.ilWCLogo.Text = "ilWCLogo";
			this.ilWCLogo.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmWeather
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			// The client size and menu are set before the labels are added. initializeGraphics
			// later sizes the bitmap from Width and Height, which result from this client size.
			this.Menu = mainMenu1;
			this.Text = "frmWeather";
			// Every label here starts disabled. The drawing routines later set their visibility,
			// text and transparent background.
			this.Controls.Add(ilWCLogo);
			this.Controls.Add(ilSeperator);
			this.Controls.Add(ilDay1);
			this.Controls.Add(ilDown);
			this.Controls.Add(ilUp);
			this.Controls.Add(ilPressure);
			this.Controls.Add(ilUVIndex);
			this.Controls.Add(ilHumidity);
			this.Controls.Add(ilWeatherText);
			this.Controls.Add(ilTemp);
			this.Controls.Add(ilWeatherIcon);
			this.Controls.Add(ilTitle);
			this.Controls.Add(ilUpdated);
			this.Controls.Add(ilDay2);
			this.Controls.Add(ilDay3);
			this.Controls.Add(ilWindDir);
			this.Controls.Add(ilWind);
			this.Controls.Add(ilSunriseTime);
			this.Controls.Add(ilSunsetTime);
			this.Controls.Add(ilSunrise);
			this.Controls.Add(ilSunset);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmWeather_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWeather_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWeather_KeyDown);
			this.Load += new System.EventHandler(this.frmWeather_Load);
		}

		/// <summary>
		/// Portrait layout with a 240x266 client area. Wind speed has its own line in ilWindDesc,
		/// below the "Wind:" caption in ilWind.
		/// </summary>
		private void InitializeComponentPort()
		{
			
			mainMenu1 = new MainMenu();
			
			mitServices = new System.Windows.Forms.MenuItem();
			mitMenu = new System.Windows.Forms.MenuItem();
			mitUpdate = new System.Windows.Forms.MenuItem();
			mitChangeCity = new System.Windows.Forms.MenuItem();
			mitDisplayMap = new System.Windows.Forms.MenuItem();
			menuItem5 = new System.Windows.Forms.MenuItem();
			mitSettings = new System.Windows.Forms.MenuItem();
			mitHomeScreen = new System.Windows.Forms.MenuItem();
			mitSubscribe = new System.Windows.Forms.MenuItem();
			mitHelp = new System.Windows.Forms.MenuItem();
			mitAbout = new System.Windows.Forms.MenuItem();
			FrmUsertimer = new System.Windows.Forms.Timer();
			ilDay1 = new ImageLabelControl.ImageLabel();
			ilDown = new ImageLabelControl.ImageLabel();
			ilUp = new ImageLabelControl.ImageLabel();
			ilPressure = new ImageLabelControl.ImageLabel();
			ilUVIndex = new ImageLabelControl.ImageLabel();
			ilHumidity = new ImageLabelControl.ImageLabel();
			ilWeatherText = new ImageLabelControl.ImageLabel();
			ilTemp = new ImageLabelControl.ImageLabel();
			ilWeatherIcon = new ImageLabelControl.ImageLabel();
			ilTitle = new ImageLabelControl.ImageLabel();
			ilUpdated = new ImageLabelControl.ImageLabel();
			ilDay2 = new ImageLabelControl.ImageLabel();
			ilDay3 = new ImageLabelControl.ImageLabel();
			ilWindDir = new ImageLabelControl.ImageLabel();
			ilWind = new ImageLabelControl.ImageLabel();
			ilWindDesc = new ImageLabelControl.ImageLabel();
			ilSunriseTime = new ImageLabelControl.ImageLabel();
			ilSunsetTime = new ImageLabelControl.ImageLabel();
			ilSunrise = new ImageLabelControl.ImageLabel();
			ilSunset = new ImageLabelControl.ImageLabel();
			ilSeperator = new ImageLabelControl.ImageLabel();
			ilWCLogo = new ImageLabelControl.ImageLabel();
			mainMenu1.MenuItems.Add(this.mitServices);
			mainMenu1.MenuItems.Add(this.mitMenu);

			
			// 
			// mitServices
			// 
			this.mitServices.Text = "Services";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitUpdate);
			this.mitMenu.MenuItems.Add(this.mitChangeCity);
			this.mitMenu.MenuItems.Add(this.mitDisplayMap);
			this.mitMenu.MenuItems.Add(this.menuItem5);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAbout); 
			this.mitMenu.Text = "Menu";
			// 
			// mitUpdate
			// 
			this.mitUpdate.Text = "Update";
			this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
			// 
			// mitChangeCity
			// 
			this.mitChangeCity.Text = "Change City";
			this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
			// 
			// mitDisplayMap
			// 
			this.mitDisplayMap.Text = "Display Map";
			this.mitDisplayMap.Click += new System.EventHandler(this.mitDisplayMap_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "-";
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
			// mitAbout
			// 
			this.mitAbout.Text = "About";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ilDay1
			// 
			this.ilDay1.BackGroundImage = null;
			this.ilDay1.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay1.Enabled = false;
			this.ilDay1.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay1.ForeColor = System.Drawing.Color.Black;
			this.ilDay1.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay1.Location = new System.Drawing.Point(38, 30);
			this.ilDay1.Multiline = false;
			this.ilDay1.Size = new System.Drawing.Size(60, 30);
			this.ilDay1.Text = "ilDay1";
			this.ilDay1.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDown
			// 
			this.ilDown.BackGroundImage = null;
			this.ilDown.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDown.Enabled = false;
			this.ilDown.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilDown.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDown.Location = new System.Drawing.Point(213, 250);
			this.ilDown.Multiline = false;
			this.ilDown.Size = new System.Drawing.Size(20, 13);
			this.ilDown.Text = "D";
			this.ilDown.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUp
			// 
			this.ilUp.BackGroundImage = null;
			this.ilUp.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUp.Enabled = false;
			this.ilUp.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilUp.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUp.Location = new System.Drawing.Point(213, 236);
			this.ilUp.Multiline = false;
			this.ilUp.Size = new System.Drawing.Size(20, 13);
			this.ilUp.Text = "U";
			this.ilUp.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilPressure
			// 
			this.ilPressure.BackGroundImage = null;
			this.ilPressure.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilPressure.Enabled = false;
			this.ilPressure.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilPressure.Location = new System.Drawing.Point(5, 202);
			this.ilPressure.Multiline = false;
			this.ilPressure.Size = new System.Drawing.Size(200, 30);
			this.ilPressure.Text = "ilPressure";
			this.ilPressure.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUVIndex
			// 
			this.ilUVIndex.BackGroundImage = null;
			this.ilUVIndex.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUVIndex.Enabled = false;
			this.ilUVIndex.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUVIndex.Location = new System.Drawing.Point(5, 173);
			this.ilUVIndex.Multiline = false;
			this.ilUVIndex.Size = new System.Drawing.Size(200, 30);
			this.ilUVIndex.Text = "ilUVIndex";
			this.ilUVIndex.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilHumidity
			// 
			this.ilHumidity.BackGroundImage = null;
			this.ilHumidity.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilHumidity.Enabled = false;
			this.ilHumidity.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilHumidity.Location = new System.Drawing.Point(5, 143);
			this.ilHumidity.Multiline = false;
			this.ilHumidity.Size = new System.Drawing.Size(200, 30);
			this.ilHumidity.Text = "ilHumidity";
			this.ilHumidity.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWeatherText
			// 
			this.ilWeatherText.BackGroundImage = null;
			this.ilWeatherText.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWeatherText.Enabled = false;
			this.ilWeatherText.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWeatherText.Location = new System.Drawing.Point(55, 92);
			this.ilWeatherText.Multiline = false;
			this.ilWeatherText.Size = new System.Drawing.Size(180, 30);
			this.ilWeatherText.Text = "ilWeatherText";
			this.ilWeatherText.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTemp
			// 
			this.ilTemp.BackGroundImage = null;
			this.ilTemp.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTemp.Enabled = false;
			this.ilTemp.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTemp.Location = new System.Drawing.Point(55, 65);
			this.ilTemp.Multiline = false;
			this.ilTemp.Size = new System.Drawing.Size(180, 30);
			this.ilTemp.Text = "ilTemp";
			this.ilTemp.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWeatherIcon
			// 
			this.ilWeatherIcon.BackGroundImage = null;
			this.ilWeatherIcon.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWeatherIcon.Enabled = false;
			this.ilWeatherIcon.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWeatherIcon.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWeatherIcon.Location = new System.Drawing.Point(5, 70);
			this.ilWeatherIcon.Multiline = false;
			this.ilWeatherIcon.Size = new System.Drawing.Size(44, 44);
			this.ilWeatherIcon.Text = "ilWeatherIcon";
			this.ilWeatherIcon.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilTitle.ForeColor = System.Drawing.Color.Black;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(3, 0);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(212, 30);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUpdated
			// 
			this.ilUpdated.BackGroundImage = null;
			this.ilUpdated.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUpdated.Enabled = false;
			this.ilUpdated.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilUpdated.ForeColor = System.Drawing.Color.White;
			this.ilUpdated.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilUpdated.Location = new System.Drawing.Point(3, 234);
			this.ilUpdated.Multiline = false;
			this.ilUpdated.Size = new System.Drawing.Size(212, 30);
			this.ilUpdated.Text = "imageLabel1";
			this.ilUpdated.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDay2
			// 
			this.ilDay2.BackGroundImage = null;
			this.ilDay2.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay2.Enabled = false;
			this.ilDay2.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay2.ForeColor = System.Drawing.Color.Black;
			this.ilDay2.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay2.Location = new System.Drawing.Point(104, 30);
			this.ilDay2.Multiline = false;
			this.ilDay2.Size = new System.Drawing.Size(60, 30);
			this.ilDay2.Text = "ilDay2";
			this.ilDay2.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDay3
			// 
			this.ilDay3.BackGroundImage = null;
			this.ilDay3.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDay3.Enabled = false;
			this.ilDay3.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.ilDay3.ForeColor = System.Drawing.Color.Black;
			this.ilDay3.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDay3.Location = new System.Drawing.Point(169, 30);
			this.ilDay3.Multiline = false;
			this.ilDay3.Size = new System.Drawing.Size(60, 30);
			this.ilDay3.Text = "ilDay3";
			this.ilDay3.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWindDir
			// 
			this.ilWindDir.BackGroundImage = null;
			this.ilWindDir.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWindDir.Enabled = false;
			this.ilWindDir.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWindDir.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWindDir.Location = new System.Drawing.Point(5, 70);
			this.ilWindDir.Multiline = false;
			this.ilWindDir.Size = new System.Drawing.Size(44, 44);
			this.ilWindDir.Text = "ilWindDir";
			this.ilWindDir.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWind
			// 
			this.ilWind.BackGroundImage = null;
			this.ilWind.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWind.Enabled = false;
			this.ilWind.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWind.Location = new System.Drawing.Point(55, 65);
			this.ilWind.Multiline = false;
			this.ilWind.Size = new System.Drawing.Size(90, 30);
			this.ilWind.Text = "ilWind";
			this.ilWind.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWindDesc
			// 
			this.ilWindDesc.BackGroundImage = null;
			this.ilWindDesc.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWindDesc.Enabled = false;
			this.ilWindDesc.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWindDesc.Location = new System.Drawing.Point(55, 92);
			this.ilWindDesc.Multiline = false;
			this.ilWindDesc.Size = new System.Drawing.Size(170, 30);
			this.ilWindDesc.Text = "ilWindDesc";
			this.ilWindDesc.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunriseTime
			// 
			this.ilSunriseTime.BackGroundImage = null;
			this.ilSunriseTime.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunriseTime.Enabled = false;
			this.ilSunriseTime.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunriseTime.Location = new System.Drawing.Point(43, 156);
			this.ilSunriseTime.Multiline = false;
			this.ilSunriseTime.Size = new System.Drawing.Size(136, 30);
			this.ilSunriseTime.Text = "ilSunriseTime";
			this.ilSunriseTime.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunsetTime
			// 
			this.ilSunsetTime.BackGroundImage = null;
			this.ilSunsetTime.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunsetTime.Enabled = false;
			this.ilSunsetTime.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunsetTime.Location = new System.Drawing.Point(43, 192);
			this.ilSunsetTime.Multiline = false;
			this.ilSunsetTime.Size = new System.Drawing.Size(136, 30);
			this.ilSunsetTime.Text = "ilSunsetTime";
			this.ilSunsetTime.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunrise
			// 
			this.ilSunrise.BackGroundImage = null;
			this.ilSunrise.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunrise.Enabled = false;
			this.ilSunrise.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunrise.Location = new System.Drawing.Point(3, 156);
			this.ilSunrise.Multiline = false;
			this.ilSunrise.Size = new System.Drawing.Size(31, 30);
			this.ilSunrise.Text = "ilSunrise";
			this.ilSunrise.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSunset
			// 
			this.ilSunset.BackGroundImage = null;
			this.ilSunset.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSunset.Enabled = false;
			this.ilSunset.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSunset.Location = new System.Drawing.Point(3, 192);
			this.ilSunset.Multiline = false;
			this.ilSunset.Size = new System.Drawing.Size(31, 30);
			this.ilSunset.Text = "ilSunset";
			this.ilSunset.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilSeperator
			// 
			this.ilSeperator.BackGroundImage = null;
			this.ilSeperator.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilSeperator.Enabled = false;
			this.ilSeperator.Font = new System.Drawing.Font("Segoe Condensed", 4F, System.Drawing.FontStyle.Bold);
			this.ilSeperator.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilSeperator.Location = new System.Drawing.Point(0, 127);
			this.ilSeperator.Multiline = false;
			this.ilSeperator.Size = new System.Drawing.Size(237, 10);
			this.ilSeperator.Text = "ilSeperator";
			this.ilSeperator.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilWCLogo
			// 
			this.ilWCLogo.BackGroundImage = null;
			this.ilWCLogo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilWCLogo.Enabled = false;
			this.ilWCLogo.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
			this.ilWCLogo.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilWCLogo.Location = new System.Drawing.Point(185, 184);
			this.ilWCLogo.Multiline = false;
			this.ilWCLogo.Size = new System.Drawing.Size(44, 44);
			this.ilWCLogo.Text = "ilWCLogo";
			this.ilWCLogo.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmWeather
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			// Same menu and event wiring as the landscape layout. Only the control geometry
			// differs.
			this.Menu = mainMenu1;
			this.Text = "frmWeather";
			this.Controls.Add(ilWCLogo);
			this.Controls.Add(ilSeperator);
			this.Controls.Add(ilSunset);
			this.Controls.Add(ilSunrise);
			this.Controls.Add(ilSunsetTime);
			this.Controls.Add(ilSunriseTime);
			// ilWindDesc is added to Controls only in this portrait layout.
			this.Controls.Add(ilWindDesc);
			this.Controls.Add(ilWind);
			this.Controls.Add(ilWindDir);
			this.Controls.Add(ilDay3);
			this.Controls.Add(ilDay2);
			this.Controls.Add(ilUpdated);
			this.Controls.Add(ilTitle);
			this.Controls.Add(ilWeatherIcon);
			this.Controls.Add(ilTemp);
			this.Controls.Add(ilWeatherText);
			this.Controls.Add(ilHumidity);
			this.Controls.Add(ilUVIndex);
			this.Controls.Add(ilPressure);
			this.Controls.Add(ilUp);
			this.Controls.Add(ilDown);
			this.Controls.Add(ilDay1);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmWeather_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWeather_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWeather_KeyDown);
			this.Load += new System.EventHandler(this.frmWeather_Load);
		}

		#endregion

	
		#region Event handling

		/// <summary>
		/// Size of the last string measured by DrawOffScreenText. It is overwritten on each call.
		/// </summary>
		private SizeF mStrSize;

		private void label_GotFocus(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Each paint rebuilds the whole screen from the current state. It then marks this form as
		/// the displayed one and restarts the one-shot timer that records it as the last form used.
		/// </summary>
		private void frmWeather_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawCurrentScreen();

			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();
			FrmUsertimer.Enabled=true;
		}

		/// <summary>
		/// When the form appears, the parent is hidden and this form becomes
		/// GlobalFunctions.currentForm. frmWeather_Closing undoes both steps.
		/// </summary>
		private void frmWeather_Load(object sender, System.EventArgs e)
		{
			// Hide parent form
			if (mParentForm != null)
			{
				mParentForm.Hide();
			}

			GlobalFunctions.currentForm = this;
			FrmUsertimer.Enabled=true;
			mLockFocus = true;
			this.Focus();
		}

		/// <summary>
		/// Shows the parent again and hands currentForm back to it. Stopping the timer keeps a
		/// pending tick from recording this form after it has closed.
		/// </summary>
		private void frmWeather_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			
			mLockFocus = false;
			//show parent form
			if( mParentForm != null )
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}
            
			FrmUsertimer.Enabled = false;
		}
		#endregion


		#region General methods

		/// <summary>
		/// Lets the user pick a new city and then refreshes the screen. Pressing Enter also calls
		/// it, with a null sender. The wait cursor covers only the dialog's construction, not the
		/// time it is open.
		/// </summary>
		private void mitChangeCity_Click(object sender, System.EventArgs e)
		{
			GlobalFunctions.WaitCursorOn();
			frmChangeWeatherCity frmNewCity = new frmChangeWeatherCity(
								this, 
								mSelectBy, 
								mCityIndexFromList, 
								mInCityName,
								mCountryWeatherCode,
								mCityUsZip, 
								mCountryIndex);
			GlobalFunctions.WaitCursorOff();

			frmNewCity.ShowDialog();
			Focus();

			// The dialog counts as cancelled when it is not marked done or when it returns the
			// city names "ERROR" or "ERR". In that case nothing is changed or saved.
			if( frmNewCity.PrIsDone == false || 
				frmNewCity.PrCityName == "ERROR" || 
				frmNewCity.PrCityName == "ERR" )
			{
				frmNewCity.Dispose();
				return;
			}
			
			PrSelectBy = frmNewCity.PrSelectBy;
			PrCityIndexFromList = frmNewCity.PrCityIndexFromList;
			PrCityUsZip = frmNewCity.PrCityUsZip;
			mInCityName = frmNewCity.PrCityName;
			PrCountryWeatherCode = frmNewCity.PrCountryWeatherCode;
			GlobalFunctions.CurrentWeatherFormWeatherCode = frmNewCity.PrWeatherCode;
			mCountryIndex = frmNewCity.PrCountryIndex;
			frmNewCity.Dispose();
			// Saves the new selection together with the shared weather code so the next
			// constructor's ReadWeatherMoreInfo restores it.
			GlobalXmlFunctions.WriteWeatherMoreInfo((int)PrSelectBy, 
													PrCityIndexFromList, 
													PrCountryWeatherCode, 
													PrCityUsZip, 
													GlobalFunctions.CurrentWeatherFormWeatherCode,
													mInCityName,
													mCountryIndex);

			bool updateNow = true; // defualt
			// An empty download setting is treated like "on demand", so no download happens. Any
			// other value downloads right away.
			if( GlobalFunctions.GetGlobals().PrAutoWeatherDownload == 
				GlobalFunctions.GetResourceString("strOnDemand") ||
				GlobalFunctions.GetGlobals().PrAutoWeatherDownload == "" )
			{
				updateNow = false;
			}
			else
			{
				updateNow = true;
			}

			// A chosen city always follows the form's own slot from now on, even if a clock first
			// opened the form.
			mIsWeatherFromClock = false;

			if( updateNow == true )
			{
				// Try to update, else use existing wether from our list
				if( UpdateWeatherAndHandleSubscription() == true )
				{
					return;
				}
			}
			else
			{
				// Without a download, the form reuses any cached entry whose weather code matches.
				// It is copied into the list's last slot, and the last slot itself is not
				// searched. When the list holds six entries, that slot is index 5, the one form
				// mode reads.
				ArrayList al = GlobalFunctions.GetWeatherList();
				
				if( al != null )
				{
					for( int i = 0; i < al.Count - 1; ++i )
					{
						string currWeatherComp = ((WeatherEntity)al[i]).PrWeatherCode;
						if( GlobalFunctions.CurrentWeatherFormWeatherCode == currWeatherComp )
						{
							// If several entries match, the last match found wins, since each
							// match overwrites the same slot.
							al[al.Count - 1] = al[i]; // We're using the last one

						}
					}
				}
			}

			// The weather and dates are selected again from the updated list before drawing, so
			// the new city's data and time offset are used.
			InitialCurrentWeatherEntityAndDates();
			DrawCurrentScreen();
		}

		/// <summary>
		/// Draws the selected tab and page. The day index for the selected tab's date is computed
		/// before the background is drawn, and -1 selects the no-data screen. Tab 0 shows current
		/// conditions while they are fresh, and every other tab shows its forecast entry.
		/// </summary>
		public void DrawCurrentScreen()
		{
			//Cache the current day index
			int dayIndex = GlobalWeatherFunctions.calculateDayIndex(mForecastDates[mCurrentDayTabIndex], mCurrentWeather);

			// The background and day names are always drawn first, because every later label takes
			// its transparent background from PrBackgroundImage.
			DrawBackgroundAndDays();
			//Check if there is data for the requested days'
			if( dayIndex == -1 )
			{
				//Hiding update Lable
				ilUpdated.Visible = false;
				ilTitle.Visible = false;
				ilWeatherIcon.Visible = false;
				ilTemp.Visible = false;
				ilWeatherText.Visible = false;
				ilHumidity.Visible = false;
				ilUVIndex.Visible = false;
				ilPressure.Visible = false;
				ilUp.Visible = false;
				ilDown.Visible = false;
				ilSunrise.Visible = false;
				ilSunriseTime.Visible = false;
				ilSunset.Visible = false;
				ilSunsetTime.Visible = false;
				ilWind.Visible = false;
				// ilWindDesc is configured and added to the form only in portrait, so it is hidden
				// only there.
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.Visible = false;
				}
				ilWindDir.Visible = false;
				ilWCLogo.Visible = false;
				ilSeperator.Visible = false;

				// The no-data screen is text drawn straight into the bitmap, not labels, so it
				// appears only after the copy to screen below.
				DrawOffScreenText( CITY_NAME_X, CITY_NAME_Y, mInCityName, ForeColor, mMainFont );
				DrawOffScreenText(
					FORECAST_TEXT_X,
					NO_UPDATE_LINE1_Y,
					GlobalFunctions.GetResourceString("strNoUpdatedWeatherMessage1"),
					ForeColor,
					mMainFont );
				DrawOffScreenText(
					FORECAST_TEXT_X,
					NO_UPDATE_LINE2_Y,
					GlobalFunctions.GetResourceString("strNoUpdatedWeatherMessage2"),
					ForeColor,
					mMainFont );
				DrawOffScreenText(
					FORECAST_TEXT_X,
					NO_UPDATE_LINE3_Y,
					GlobalFunctions.GetResourceString("strNoUpdatedWeatherMessage3"),
					ForeColor,
					mMainFont );
				DrawOffScreenText(
					FORECAST_TEXT_X,
					NO_UPDATE_LINE4_Y,
					GlobalFunctions.GetResourceString("strNoUpdatedWeatherMessage4"),
					ForeColor,
					mMainFont );
				DrawOffScreenText(
					FORECAST_TEXT_X,
					NO_UPDATE_LINE5_Y,
					GlobalFunctions.GetResourceString("strNoUpdatedWeatherMessage5"),
					ForeColor,
					mMainFont );
            
				// Copies the finished bitmap to the screen, since nothing else repaints the text
				// just drawn.
				m_OnScreenGraphics.DrawImage(m_Bmp, 0, 0);
				return;
			}

			// If it's the first day, and if current condition is old, show forecast
			if( dayIndex == 0 )
			{
				// Staleness check in city-local time: the last update plus the current-condition
				// window is compared with the city's current time. If the last update is at 08:00
				// and the window is W hours, the current condition is shown until 08:00 + W, after
				// which the day-0 forecast is shown.
				DateTime updateDateLocal = DateTime.UtcNow.AddHours( mCurrentWeather.PrCityTimeOffset );
				DateTime madeUpAPIUpdateTime = 
					mCurrentWeather.PrUserLastUpdate.AddHours(GlobalWeatherFunctions.NUM_OF_CURRENT_CONDITION_HOURS);

				if( madeUpAPIUpdateTime < updateDateLocal )
				{
					DrawForecastOnScreen( (ForecastInformationEntity)mCurrentWeather.PrForecast[dayIndex] );
					return;
				}
				else
				{
					DrawCurrentCondition( mCurrentWeather.PrCurrentCondition );
					return;
				}
			}

			// Days after the first always come from the forecast list at the computed day index.
			DrawForecastOnScreen( (ForecastInformationEntity)mCurrentWeather.PrForecast[dayIndex] );
		}
		
		/// <summary>
		/// Fills the labels for today's current condition on the page chosen by mPosition and then
		/// copies the bitmap to the screen. The title, separator, arrows and update date appear on
		/// both pages. The field values are read as text, and any that cannot be parsed are shown
		/// unchanged or left out.
		/// </summary>
		private void DrawCurrentCondition(CurrentConditionEntity inCurrentCondition)
		{
			//Cache the time format
			string Correct_time_formet = GlobalFunctions.GetShortTimeFormat();
			
			//Add the city name to title string
			ilTitle.SetTransparentImage(PrBackgroundImage);
			// The title comes from mCurrentWeather rather than from the argument, so it always
			// names the selected weather's city.
			ilTitle.Text = mCurrentWeather.PrCurrentCondition.PrCityName;
            
			//Unhiding update Lable
			ilUpdated.Visible = true;
			ilTitle.Visible = true;
			ilUp.Visible = true;
			ilDown.Visible = true;
			ilSeperator.Visible = true;
			ilSeperator.Text=string.Empty;
			ilSeperator.SetTransparentImage(PrBackgroundImage);
			// The separator image is placed at (0,0) on the label, with white treated as
			// transparent.
			ilSeperator.AddTransparentImageToExistingBackground(StaticStuff.getSizeBoundImage(eImages.WeatherSep),0,0,Color.White);

			//Draw the weather
			if( mPosition == eNavigationPosition.Up )
			{
            
				// Up page: conditions are shown and the wind/sun controls are hidden. The arrows
				// show that only Down is available, with the down arrow normal and the up arrow
				// disabled.
				ilWeatherIcon.Visible = true;
				ilTemp.Visible = true;
				ilWeatherText.Visible = true;
				ilHumidity.Visible = true;
				ilUVIndex.Visible = true;
				ilPressure.Visible = true;
				ilSunrise.Visible = false;
				ilSunriseTime.Visible = false;
				ilSunset.Visible = false;
				ilSunsetTime.Visible = false;
				ilWind.Visible = false;
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.Visible = false;
				}
				ilWindDir.Visible = false;
				ilWCLogo.Visible = false;

				ilDown.Visible = true;
				ilUp.Visible = true;
				ilDown.Text=string.Empty;
				ilDown.SetTransparentImage(PrBackgroundImage);
				ilDown.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.ArrowDownNormal),Color.White);
				ilUp.Text=string.Empty;
				ilUp.SetTransparentImage(PrBackgroundImage);
				ilUp.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.ArrowUpDisabled),Color.White);
				string tepratureString = GlobalFunctions.GetResourceString("strTemp");
				// Builds "Temp: X/Y", where Y is the feels-like temperature, with both values
				// formatted by GetTemperatureText.
				tepratureString = tepratureString + ": " + 
					GlobalWeatherFunctions.GetTemperatureText(inCurrentCondition.PrTemperature, true, true);
				tepratureString = tepratureString + "/" + 
					GlobalWeatherFunctions.GetTemperatureText(inCurrentCondition.PrFeelsLike, true, true);

				ilTemp.SetTransparentImage(PrBackgroundImage);
				ilTemp.Text = tepratureString;
				
				ilWeatherIcon.SetTransparentImage(PrBackgroundImage);
				ilWeatherIcon.AddTransparentImageToExistingBackground(GlobalWeatherFunctions.GetWeatherIconFromSkyCode( inCurrentCondition.PrSkyCode ),Color.White);
				ilWeatherIcon.Text=string.Empty;
					
				ilWeatherText.SetTransparentImage(PrBackgroundImage);
				// A description of "*" or empty means not available. In portrait, long
				// descriptions are cut to kMaxWeatherDescriptionPortrait by GetTruncatedText.
				if( inCurrentCondition.PrWeatherDescription != "*" && inCurrentCondition.PrWeatherDescription != "" )
				{
					if(StaticStuff.IsPortrait)
					{
						ilWeatherText.Text = 
							GlobalFunctions.GetTruncatedText(inCurrentCondition.PrWeatherDescription, kMaxWeatherDescriptionPortrait);
					}
					else
					{
						ilWeatherText.Text = inCurrentCondition.PrWeatherDescription;
					}
				}
				else
				{
					ilWeatherText.Text = GlobalFunctions.GetResourceString("strNotAvailable");
				}
				
				
				//Add the humidity
				ilHumidity.SetTransparentImage(PrBackgroundImage);
				ilHumidity.Text = 
					GlobalFunctions.GetResourceString("strHumidity") + ": " + inCurrentCondition.PrRelativeHumidity + "%";
					
				// A UV value that is not an integer makes Convert.ToInt32 throw. The line is then
				// left empty, unlike the forecast page, which still shows the raw value.
				string UVstring = "";
				try
				{
					UVstring = GlobalFunctions.GetResourceString("strUVIndex") + ": " + 
						inCurrentCondition.PrUVindex + " " +
						GetUVStringFromValue(Convert.ToInt32(inCurrentCondition.PrUVindex));
				}
				catch{}
				ilUVIndex.SetTransparentImage(PrBackgroundImage);
				ilUVIndex.Text = UVstring;					

				//Add the barometer 
				
				//Check for the pressure units (ENG. || MET.)
				ilPressure.SetTransparentImage(PrBackgroundImage);
				// Metric units show barometric pressure in millibars, and any other setting shows
				// altimeter pressure in inches. The value is rounded to one decimal and written
				// back into the entity, for example "29.923" becomes "29.9". Text that is not
				// numeric is shown unchanged.
				if( GlobalFunctions.GetGlobals().PrDataUnits == GlobalFunctions.GetResourceString("strMetricUnits") )
				{
					//Metric - just size limit
					try
					{
						double baroPressure = Convert.ToDouble(inCurrentCondition.PrBaromatricPressure);
						baroPressure = Math.Round(baroPressure,1);
						inCurrentCondition.PrBaromatricPressure = baroPressure.ToString();
					}
					catch
					{
						//May have not value
					}
					ilPressure.Text = GlobalFunctions.GetResourceString("strPressure") + ": " + inCurrentCondition.PrBaromatricPressure + " " + GlobalFunctions.GetResourceString("strMilliBars");
				}
				else // English Units
				{
					try
					{
						double alrimeterPressure = Convert.ToDouble(inCurrentCondition.PrAlrimeterPressure);
						alrimeterPressure = Math.Round(alrimeterPressure,1);
						inCurrentCondition.PrAlrimeterPressure = alrimeterPressure.ToString();
					}
					catch
					{
						//May have not value
					}
					ilPressure.Text = GlobalFunctions.GetResourceString("strPressure") + ": " + inCurrentCondition.PrAlrimeterPressure + " " + GlobalFunctions.GetResourceString("strInches");
				}
				// The trend arrow is drawn into the bitmap just right of the pressure label's top
				// edge. An unknown trend text gives ERROR, and no arrow is drawn.
				eImages trendImage = getPressureTrendImage( inCurrentCondition.PrPressureTrend );
				if( trendImage != eImages.ERROR )
				{
					DrawOffScreenImage( trendImage, ilPressure.Right, ilPressure.Top, true, TransparentTWC_ICON );
				}
			}
			//opsition 2
			else
			{
				// Down page: wind, sunrise/sunset, compass and logo are shown and the condition
				// labels are hidden. The arrow images are swapped so only Up appears available.
				ilWeatherIcon.Visible = false;
				ilTemp.Visible = false;
				ilWeatherText.Visible = false;
				ilHumidity.Visible = false;
				ilUVIndex.Visible = false;
				ilPressure.Visible = false;
				ilSunrise.Visible = true;
				ilSunriseTime.Visible = true;
				ilSunset.Visible = true;
				ilSunsetTime.Visible = true;
				ilWind.Visible = true;
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.Visible = true;
				}
				ilWindDir.Visible = true;
				ilWCLogo.Visible = true;

				ilDown.Visible = true;
				ilUp.Visible = true;
				ilDown.Text=string.Empty;
				ilDown.SetTransparentImage(PrBackgroundImage);
				ilDown.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.ArrowDownDisabled),Color.White);
				ilUp.Text=string.Empty;
				ilUp.SetTransparentImage(PrBackgroundImage);
				ilUp.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.ArrowUpNormal),Color.White);
				
				// Portrait shows "Wind:" in ilWind and the speed on its own line in ilWindDesc. A
				// direction of "" or "*" replaces the speed with the not-available text.
				if(StaticStuff.IsPortrait)
				{
					// Add wind speed and direction
					string writeToScreen = GlobalFunctions.GetResourceString("strWind") + ": ";
					ilWind.SetTransparentImage(PrBackgroundImage);
					ilWind.Text=writeToScreen;

					if( inCurrentCondition.PrWindDirection == "" || 
						inCurrentCondition.PrWindDirection == "*" ) 
					{
						writeToScreen = GlobalFunctions.GetResourceString("strNotAvailable");
					}
					else
					{
						writeToScreen = GetWindSpeedString(inCurrentCondition.PrWindSpeed) ;
					}
					ilWindDesc.SetTransparentImage(PrBackgroundImage);
					ilWindDesc.Text=writeToScreen;

				}
				else
				{
					// Add wind speed and direction
					string writeToScreen = GlobalFunctions.GetResourceString("strWind") + ": ";
					// Landscape puts caption and speed on one line, for example "Wind: 12 "
					// followed by the speed unit string.
					if( inCurrentCondition.PrWindDirection == "" || 
						inCurrentCondition.PrWindDirection == "*" )
					{
						writeToScreen = writeToScreen + GlobalFunctions.GetResourceString("strNotAvailable") ;
					}
					else
					{
						writeToScreen = writeToScreen + GetWindSpeedString(inCurrentCondition.PrWindSpeed) ;
					}
					ilWind.SetTransparentImage(PrBackgroundImage);
					ilWind.Text=writeToScreen;
				}

				// length protecting
				DateTime sunRizeTime = new DateTime();
				DateTime sunSetTime = new DateTime();
				try
				{
					// If parsing fails, either time keeps the default DateTime value, whose time
					// part is midnight. The label then shows 00:00 in the short time format rather
					// than staying empty.
					sunRizeTime = Convert.ToDateTime(inCurrentCondition.PrSunrizeTime);
					sunSetTime = Convert.ToDateTime(inCurrentCondition.PrSunsetTime);
				}
				catch
				{
					//May have no sun rise & set info
				}

				string sunRizeString = sunRizeTime.ToString(Correct_time_formet);
				string sunSetString = sunSetTime.ToString(Correct_time_formet);
				ilSunsetTime.SetTransparentImage(PrBackgroundImage);
				ilSunsetTime.Text=sunSetString;
				ilSunriseTime.SetTransparentImage(PrBackgroundImage);
				ilSunriseTime.Text=sunRizeString;
					
				ilSunrise.SetTransparentImage(PrBackgroundImage);
				ilSunrise.Text=string.Empty;
				ilSunrise.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Sunrise),Color.White);
				ilSunset.SetTransparentImage(PrBackgroundImage);
				ilSunset.Text=string.Empty;
				ilSunset.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Sunset),Color.White);
				

				// Wind direction compas
				ilWindDir.SetTransparentImage(PrBackgroundImage);
				ilWindDir.Text=string.Empty;
				// The compass is drawn only for one of the sixteen recognized direction codes. The
				// empty dial goes in first, and the direction arrow is placed over it at offset
				// (11,11).
				eImages windDirectionImage = getWindDirectionImage( inCurrentCondition.PrWindDirection );
				if( windDirectionImage != eImages.ERROR)
				{
					ilWindDir.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.WindDirectionEmpty),Color.White);
					ilWindDir.AddTransparentImageToExistingBackground(StaticStuff.getImage(windDirectionImage),11,11,Color.White);
				}
				ilWCLogo.Text=string.Empty;
				ilWCLogo.SetTransparentImage(PrBackgroundImage);
				ilWCLogo.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.TWClogo),Color.White);

			}



			// Portrait shows "Updated: " with month and day, such as "Mar 05". Landscape uses the
			// short date pattern of the current culture.
			string lastUpdated = string.Empty;
			if(StaticStuff.IsPortrait)
			{
				lastUpdated = GlobalFunctions.GetResourceString("strUpdated") + ": " + 
					mCurrentWeather.PrUserLastUpdate.ToString("MMM dd");
			}
			else
			{
				lastUpdated = mCurrentWeather.PrUserLastUpdate.ToShortDateString();

			}
			ilUpdated.SetTransparentImage(PrBackgroundImage);
			ilUpdated.Text = lastUpdated;
			// draw
   			m_OnScreenGraphics.DrawImage(m_Bmp, 0, 0);
		}

		/// <summary>
		/// Same page structure as DrawCurrentCondition, but filled from one forecast entry. Day
		/// fields are used when the day description exists, and night fields otherwise. The Up page
		/// has no pressure line, and the Down page takes its wind from the forecast's day fields.
		/// </summary>
		private void DrawForecastOnScreen( ForecastInformationEntity inForcast )
		{

			//Cache the time format
			string Correct_time_formet = GlobalFunctions.GetShortTimeFormat();
			
			//Add the city name to title string
			
			ilTitle.SetTransparentImage(PrBackgroundImage);
			ilTitle.Text = mCurrentWeather.PrCurrentCondition.PrCityName;
            
			//Unhiding update Lable
			ilUpdated.Visible = true;
			ilTitle.Visible = true;
			ilUp.Visible = true;
			ilDown.Visible = true;
			ilSeperator.Visible = true;
			ilSeperator.Text=string.Empty;
			ilSeperator.SetTransparentImage(PrBackgroundImage);
			ilSeperator.AddTransparentImageToExistingBackground(StaticStuff.getSizeBoundImage(eImages.WeatherSep),0,0,Color.White);

			// 1st position
			if( mPosition == eNavigationPosition.Up )
			{
				ilWeatherIcon.Visible = true;
				ilTemp.Visible = true;
				ilWeatherText.Visible = true;
				ilHumidity.Visible = true;
				ilUVIndex.Visible = true;
				// The forecast page has no pressure line, so that label stays hidden on both
				// pages.
				ilPressure.Visible = false;
				ilSunrise.Visible = false;
				ilSunriseTime.Visible = false;
				ilSunset.Visible = false;
				ilSunsetTime.Visible = false;
				ilWind.Visible = false;
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.Visible = false;
				}
				ilWindDir.Visible = false;
				ilWCLogo.Visible = false;

				ilDown.Visible = true;
				ilUp.Visible = true;
				ilDown.Text=string.Empty;
				ilDown.SetTransparentImage(PrBackgroundImage);
				ilDown.AddTransparentImageToExistingBackground(	StaticStuff.getImage(eImages.ArrowDownNormal),Color.White);
				ilUp.Text=string.Empty;
				ilUp.SetTransparentImage(PrBackgroundImage);
				ilUp.AddTransparentImageToExistingBackground(	StaticStuff.getImage(eImages.ArrowUpDisabled),Color.White);
				// Builds the high/low line from single-letter resource captions, such as "H: 75 L:
				// 60" with the units added by GetTemperatureText.
				string tepratureString = GlobalFunctions.GetResourceString("strHighOneLetter");
				tepratureString 
					= tepratureString + ": " +  GlobalWeatherFunctions.GetTemperatureText(inForcast.PrDayHighTemp, true, true);
				string lowTemprature = GlobalFunctions.GetResourceString("strLowOneLetter");
				lowTemprature 
					= lowTemprature + ": " + GlobalWeatherFunctions.GetTemperatureText(inForcast.PrNightLowTemp, true, true);
				ilTemp.SetTransparentImage(PrBackgroundImage);
				ilTemp.Text=tepratureString+ " " + lowTemprature;
				
				ilWeatherIcon.SetTransparentImage(PrBackgroundImage);
				ilWeatherIcon.Text=string.Empty;
				// The icon uses the day sky code unless it is empty or "*", in which case the
				// night code is used.
				if( inForcast.PrDaySkyCode != "" && inForcast.PrDaySkyCode != "*" )
				{
					ilWeatherIcon.AddTransparentImageToExistingBackground(GlobalWeatherFunctions.GetWeatherIconFromSkyCode( inForcast.PrDaySkyCode ),Color.White);
				}
				else
				{
					ilWeatherIcon.AddTransparentImageToExistingBackground(GlobalWeatherFunctions.GetWeatherIconFromSkyCode(inForcast.PrNightSkyCode),Color.White);
				}
					
				//Add the weather text 
				string weatherDescriptionString = "";
				string relativeHumidityString = "";
				string UVdescriptionString = "";
				string UVindexString = "";
				string PODString = "";
				// The day description decides whether the day or the night values are used. At
				// night the UV fields are set to the not-available text, so the UV conversion
				// below fails and takes its fallback.
				if( inForcast.PrDayWeatherDescription != "*" && inForcast.PrDayWeatherDescription != "" )
				{
					weatherDescriptionString = inForcast.PrDayWeatherDescription;
					relativeHumidityString = inForcast.PrDayRelativeHumidity;
					UVdescriptionString = inForcast.PrDayUVdescription;
					UVindexString = inForcast.PrDayUVindex;
					PODString = inForcast.PrDayProbabilityOfPrecipitation;
				}
				else
				{
					weatherDescriptionString = inForcast.PrNightWeatherDescription;
					relativeHumidityString = inForcast.PrNightRelativeHumidity;
					string N_A= GlobalFunctions.GetResourceString("strNotAvailable");
					UVdescriptionString = N_A;
					UVindexString = N_A;
					PODString = inForcast.PrNightProbabilityOfPreception;
				}

				ilWeatherText.SetTransparentImage(PrBackgroundImage);
				if( weatherDescriptionString != "*" && weatherDescriptionString != "" )
				{
					if(StaticStuff.IsPortrait)
					{
						ilWeatherText.Text = GlobalFunctions.GetTruncatedText(weatherDescriptionString, kMaxWeatherDescriptionPortrait);
					}
					else
					{
						ilWeatherText.Text = weatherDescriptionString;
					}
				}
				else
				{
					ilWeatherText.Text = GlobalFunctions.GetResourceString("strNotAvailable");
				}
				//Add the humidity
				ilHumidity.SetTransparentImage(PrBackgroundImage);
				ilHumidity.Text = 
					GlobalFunctions.GetResourceString("strHumidity") + ": " + relativeHumidityString + "%";
					
				
				string UVstring = "";
				try
				{
					// For example, a UV index of "7" gives the UV caption, ": 7 " and the "high"
					// resource string. A value that does not parse leaves the category out.
					UVstring = GlobalFunctions.GetResourceString("strUVIndex") + ": " + 
						UVindexString + " " +
						GetUVStringFromValue(Convert.ToInt32(UVindexString));
				}
				catch
				{
                    UVstring = GlobalFunctions.GetResourceString("strUVIndex") + ": " + 
                            UVindexString;
				}
				ilUVIndex.SetTransparentImage(PrBackgroundImage);
				ilUVIndex.Text = UVstring;

			}
			//2nd position
			else
			{
				ilWeatherIcon.Visible = false;
				ilTemp.Visible = false;
				ilWeatherText.Visible = false;
				ilHumidity.Visible = false;
				ilUVIndex.Visible = false;
				ilPressure.Visible = false;
				ilSunrise.Visible = true;
				ilSunriseTime.Visible = true;
				ilSunset.Visible = true;
				ilSunsetTime.Visible = true;
				ilWind.Visible = true;
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.Visible = true;
				}
				ilWindDir.Visible = true;
				ilWCLogo.Visible = true;

				ilDown.Visible = true;
				ilUp.Visible = true;
				ilDown.Text=string.Empty;
				ilDown.SetTransparentImage(PrBackgroundImage);
				ilDown.AddTransparentImageToExistingBackground(	StaticStuff.getImage(eImages.ArrowDownDisabled),Color.White);
				ilUp.Text=string.Empty;
				ilUp.SetTransparentImage(PrBackgroundImage);
				ilUp.AddTransparentImageToExistingBackground(	StaticStuff.getImage(eImages.ArrowUpNormal),Color.White);
					
				// Wind description.
				string windDescriptionString = "";
				string windSpeedString = "";
				string writeToScreen = "";
				// Wind values are taken only when the day description exists. Otherwise both
				// fields become the not-available text, which the check below looks for.
				if( inForcast.PrDayWeatherDescription != "*" && inForcast.PrDayWeatherDescription != "" )
				{
					windDescriptionString = inForcast.PrDayWindDirecrion;
					windSpeedString = inForcast.PrDayWindSpeed;
				}
				else
				{
					windDescriptionString = GlobalFunctions.GetResourceString("strNotAvailable");
					windSpeedString = GlobalFunctions.GetResourceString("strNotAvailable");
				}

				
				writeToScreen = GlobalFunctions.GetResourceString("strWind") + ": ";
				ilWind.SetTransparentImage(PrBackgroundImage);
				ilWind.Text= writeToScreen;
				// When wind data exists, the text becomes "direction, speed", such as "NW, 10"
				// followed by the speed unit, and the compass is redrawn for that direction.
				if( windDescriptionString != GlobalFunctions.GetResourceString("strNotAvailable") )
				{
					writeToScreen = windDescriptionString + ", ";
					writeToScreen += this.GetWindSpeedString(windSpeedString);
					ilWindDir.SetTransparentImage(PrBackgroundImage);
					ilWindDir.Text=string.Empty;
					eImages windDirectionImage = getWindDirectionImage( windDescriptionString );
					if( windDirectionImage != eImages.ERROR)
					{
						ilWindDir.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.WindDirectionEmpty),Color.White);
						// This path gets the arrow through StaticStuff.getWindImage, while the
						// current-condition page uses getImage.
						ilWindDir.AddTransparentImageToExistingBackground(StaticStuff.getWindImage(windDirectionImage),11,11,Color.White);
					}
				}
				else
				{
					writeToScreen = GlobalFunctions.GetResourceString("strWind") + ": " + 
						windDescriptionString;
				}

				// Portrait puts the wind text on its own line. Landscape appends it after the
				// "Wind: " caption already set on ilWind.
				if(StaticStuff.IsPortrait)
				{
					ilWindDesc.SetTransparentImage(PrBackgroundImage);
					ilWindDesc.Text=writeToScreen;
				}
				else
				{
					ilWind.Text += writeToScreen;
				}
				
				// sun rise & set
				// length protecting
				DateTime sunRizeTime = new DateTime();
				DateTime sunSetTime = new DateTime();
				try
				{
					// Sunrise comes from the day fields and sunset from the night fields. If
					// parsing fails, the same midnight default as on the current-condition page is
					// used.
					sunRizeTime = Convert.ToDateTime(inForcast.PrDaySunrizeTime);
					sunSetTime = Convert.ToDateTime(inForcast.PrNightSunsetTime);
				}
				catch
				{
					//May have no sun rise & set info
				}

				string sunRizeString = sunRizeTime.ToString(Correct_time_formet);
				string sunSetString = sunSetTime.ToString(Correct_time_formet);
				ilSunsetTime.SetTransparentImage(PrBackgroundImage);
				ilSunsetTime.Text=sunSetString;
				ilSunriseTime.SetTransparentImage(PrBackgroundImage);
				ilSunriseTime.Text=sunRizeString;
					
				ilSunrise.SetTransparentImage(PrBackgroundImage);
				ilSunrise.Text=string.Empty;
				ilSunrise.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Sunrise),Color.White);
				ilSunset.SetTransparentImage(PrBackgroundImage);
				ilSunset.Text=string.Empty;
				ilSunset.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Sunset),Color.White);
				
				ilWCLogo.Text=string.Empty;
				ilWCLogo.SetTransparentImage(PrBackgroundImage);
				ilWCLogo.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.TWClogo),Color.White);
			}
				
			// Same update-date format as the current-condition page.
			string lastUpdated = "";
				
			if(StaticStuff.IsPortrait)
			{
				lastUpdated = GlobalFunctions.GetResourceString("strUpdated") + ": " + 
					mCurrentWeather.PrUserLastUpdate.ToString("MMM dd");
			}
			else
			{
				lastUpdated = mCurrentWeather.PrUserLastUpdate.ToShortDateString();

			}
			ilUpdated.SetTransparentImage(PrBackgroundImage);
			ilUpdated.Text = lastUpdated;
			// draw
			m_OnScreenGraphics.DrawImage(m_Bmp, 0, 0);
		}

		
		/// <summary>
		/// Draws text into the off-screen bitmap only, so it is visible after the next copy to
		/// screen. The returned rectangle starts at the given point and is sized to the measured
		/// text, truncated to whole pixels.
		/// </summary>
		private Rectangle DrawOffScreenText( int inLeft, 
											 int inTop, 
											 string inStringToDraw, 
											 Color textColor, 
											 Font textFont )
		{
			// Size returned in PIXEL!!!
			mStrSize = m_OffScreen.MeasureString( inStringToDraw, textFont );
			Rectangle rect = new Rectangle( inLeft, inTop, (int)mStrSize.Width, (int)mStrSize.Height ); 

			Brush textBrush = new SolidBrush( textColor );
			m_OffScreen.DrawString( inStringToDraw, textFont, textBrush, rect );
			textBrush.Dispose();
			return rect;
		}
		
		/// <summary>
		/// Looks up the image by enum and passes it to the Image overload.
		/// </summary>
		private void DrawOffScreenImage( eImages imageIndex, 
										 int inLeft, 
										 int inTop, 
										 bool isTransparent, 
										 Color inTransperenceColor )
		{
			Image imageToDraw = StaticStuff.getImage( imageIndex );

			DrawOffScreenImage( imageToDraw, inLeft, inTop, isTransparent, inTransperenceColor );
		}

		/// <summary>
		/// Draws the image at its natural size with its top-left corner at the given point. With
		/// isTransparent true, pixels of exactly the key color are left out.
		/// </summary>
		private void DrawOffScreenImage( Image image, 
										 int inLeft, 
										 int inTop, 
										 bool isTransparent, 
										 Color inTransperenceColor )
		{
			Rectangle rect = new Rectangle( inLeft, inTop, image.Width, image.Height );

			if( isTransparent == true )
			{
				ImageAttributes imageAttr = new ImageAttributes();
				// The key color is used as both the low and the high bound, so only that exact
				// color becomes transparent.
				imageAttr.SetColorKey(inTransperenceColor, inTransperenceColor);
				
				m_OffScreen.DrawImage( image, 
					rect, 
					0, 
					0, 
					image.Width, 
					image.Height, 
					GraphicsUnit.Pixel, 
					imageAttr );
			}
			else
			{
				Rectangle srcRect = new Rectangle( 0, 0, image.Width, image.Height );
				m_OffScreen.DrawImage( image, rect, srcRect, GraphicsUnit.Pixel );
			}
		}

		/// <summary>
		/// Formats a speed given in miles per hour for the chosen units. Null or empty input gives
		/// "". Input that does not parse is returned unchanged. Very small speeds switch to a
		/// smaller unit so that the number is not shown as 0.
		/// </summary>
		private string GetWindSpeedString( string windSpeedInMilesPerHour )
		{
			string writeToScreen = "";
			if( windSpeedInMilesPerHour == null || windSpeedInMilesPerHour == "" )
			{
				return "";
			}

			double windSpeed = 0;
			try
			{
				windSpeed = Convert.ToDouble( windSpeedInMilesPerHour );
			}
			catch
			{
				return windSpeedInMilesPerHour;
			}

        
			// English units, or no unit setting at all, show mph. For example, "5" becomes "5"
			// plus the mph string, and "0.05", which is below 0.1, becomes 0.05 × 1760 = 88 yards
			// per hour.
			if( GlobalFunctions.GetGlobals().PrDataUnits == GlobalFunctions.GetResourceString("strEnglishUnits")
				|| GlobalFunctions.GetGlobals().PrDataUnits == "" )
			{
				if( windSpeed >= 0.1)
				{
					windSpeed = Math.Round( windSpeed, 2 );
					writeToScreen = Convert.ToString( windSpeed );
					writeToScreen = writeToScreen + " " + GlobalFunctions.GetResourceString("strMph");
				}
				else
				{
					windSpeed = windSpeed * 1760;
					windSpeed = Math.Round( windSpeed, 2 );
					writeToScreen = Convert.ToString( windSpeed );
					writeToScreen = writeToScreen + " " + GlobalFunctions.GetResourceString("strYardsPerHour");
				}
			}
			else
			{
				// Metric converts with 1.609 km per mile. For example, 10 mph gives 16.09 km/h.
				// 0.05 mph gives 0.08045 km/h, which is below 0.1 and so is shown as about 80.45
				// meters per hour.
				double kmPerHour = windSpeed * 1.609;  
				if( kmPerHour >= 0.1)
				{
					kmPerHour = Math.Round( kmPerHour, 2 );
					writeToScreen = Convert.ToString( kmPerHour );
					writeToScreen = writeToScreen + " " + GlobalFunctions.GetResourceString("strKmPerH");
				}
				else
				{
					double meterPerHour = kmPerHour * 1000;
					meterPerHour = Math.Round( meterPerHour, 2 );
					writeToScreen = Convert.ToString( meterPerHour );
					writeToScreen = writeToScreen + " " + GlobalFunctions.GetResourceString("steMeterPerHour");
				}
			}

			return writeToScreen;
		}
		#endregion

		/// <summary>
		/// Enter changes the city. Up and Down switch pages and redraw only when the page really
		/// changes. Left and Right move between tabs within 0..4, reset the page to Up and always
		/// redraw, even at the ends.
		/// </summary>
		private void frmWeather_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Enter key changes the city.
			if (e.KeyCode == Keys.Return)
			{
				mitChangeCity_Click( null, null );
				return;
			}

			if ( e.KeyCode == (Keys.Down) )
			{
				if( mPosition == eNavigationPosition.Up )
				{
					mPosition = eNavigationPosition.Down;
					DrawCurrentScreen();
					return;
				}
			}
			else if ( e.KeyCode == (Keys.Up) )
			{
				if( mPosition == eNavigationPosition.Down )
				{
					mPosition = eNavigationPosition.Up;
					DrawCurrentScreen();
					return;
				}
			}
			else if ( e.KeyCode == (Keys.Left) )
			{
				if( mCurrentDayTabIndex > 0 )
				{
					mCurrentDayTabIndex--;
					mPosition = eNavigationPosition.Up;
				}
				DrawCurrentScreen();
				return;
			}

			else if ( e.KeyCode == (Keys.Right) )
			{
				if( mCurrentDayTabIndex < NUM_OF_FORCAST_DAYS - 1 )
				{
					mCurrentDayTabIndex++;
					mPosition = eNavigationPosition.Up;
				}
				DrawCurrentScreen();
				return;
			}
		}

		/// <summary>
		/// Maps an integer UV index to a localized category: 0–2, 3–4, 5–6, 7–9, 10, and anything
		/// above 10. For example, 8 gives "high". A negative value gives "".
		/// </summary>
		private string GetUVStringFromValue(int inValue)
		{
			// using industry standard
			if(0 <= inValue && inValue <= 2)
			{
				return GlobalFunctions.GetResourceString("strMinimal");
			}
			else if(3 <= inValue && inValue <= 4)
			{
				return GlobalFunctions.GetResourceString("strLow");
			}
			else if(5 <= inValue && inValue <= 6)
			{
				return GlobalFunctions.GetResourceString("strModerate");
			}
			else if(7 <= inValue && inValue <= 9)
			{
				return GlobalFunctions.GetResourceString("strHigh");
			}
			else if(inValue == 10)
			{
				return GlobalFunctions.GetResourceString("strVeryHigh");
			}
			else if(inValue > 10)
			{
				return GlobalFunctions.GetResourceString("strExtreme");
			}

			return "";
		}

		#region MenuEvents

		/// <summary>
		/// A child dialog pauses the last-form timer while it is open. ReEnterForm then makes this
		/// form current again and refocuses it.
		/// </summary>
		private void mitServices_Click(object sender, EventArgs e)
		{
			LeaveForm();

			frmServices frm= new frmServices(this);
			frm.ShowDialog();
			frm.Dispose();

			ReEnterForm();

		}
		
		/// <summary>
		/// Downloads fresh weather. If the subscription dialog was shown it stops there. Otherwise
		/// it selects the weather again, redraws, and refreshes the home screen so it shows the
		/// same data.
		/// </summary>
		private void mitUpdate_Click(object sender, EventArgs e)
		{
			if( UpdateWeatherAndHandleSubscription() == true )
			{
				return;
			}
			InitialCurrentWeatherEntityAndDates();

			DrawCurrentScreen();
			// Update Home screen
			
			GlobalFunctions.UpdateHomeScreen();
		}

		/// <summary>
		/// Runs once per enable: it saves Weather as the last form used and then turns the timer
		/// off.
		/// </summary>
		private void FrmUsertimer_Tick(object sender, System.EventArgs e)
		{
			GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.Weather);
			FrmUsertimer.Enabled=false;
		}

		/// <summary>
		/// Stops the pending last-form write while another form takes over.
		/// </summary>
		private void LeaveForm()
		{
			FrmUsertimer.Enabled = false;
		}

		/// <summary>
		/// Restores this form as both the current and the displayed form and restarts the one-shot
		/// timer, so it is recorded again as the last form.
		/// </summary>
		private void ReEnterForm()
		{
			FrmUsertimer.Enabled = true;
			// update current form
			GlobalFunctions.currentForm = this;
			GlobalFunctions.currentDisplayedForm = this;
			Focus();
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// receive prassure trend string and return corresponding icon
		/// </summary>
		/// <param name="PressureTrend">pressure trand string.</param>
		/// <returns></returns>
		private eImages getPressureTrendImage(string PressureTrend)
		{
			eImages image = eImages.ERROR;

			// PressureTrend must not be null. The comparison ignores case because the text is
			// lowered first, so "Rising" matches "rising".
			PressureTrend = PressureTrend.ToLower();

			// Only the five listed phrases give an icon. Any other text keeps ERROR, and
			// DrawCurrentCondition then skips the arrow.
			switch( PressureTrend )
			{
				case "rising rapidly":
				{
					image = eImages.PRESSURE_RISING_RAPIDLY;
					break;
				}

				case "rising":
				{
					image = eImages.PRESSURE_RISING;
					break;
				}

				case "steady":
				{
					image = eImages.PRESSURE_STEADY;
					break;
				}

				case "falling":
				{
					image = eImages.PRESSURE_FALLING;
					break;
				}

				case "falling rapidly":
				{
					image = eImages.PRESSURE_FALLING_RAPIDLY;
					break;
				}
			}

			return image;
		}

		/// <summary>
		/// recieve wind direction from string and return corresponding image
		/// </summary>
		/// <param name="WindDirection">string contain direction code.</param>
		/// <returns></returns>
		private eImages getWindDirectionImage(string WindDirection)
		{
			eImages image = eImages.ERROR;
			
			// Matches the sixteen compass codes exactly, with case counting, so "ne" or padded
			// text gives ERROR and no compass is drawn.
			switch( WindDirection )
			{
				case "E":
				{
					image  = eImages.E_Direction;
					break;
				}

				case "ENE":
				{
					image  = eImages.ENE_Direction;
					break;
				}
				case "ESE":
				{
					image  = eImages.ESE_Direction;
					break;
				}
				case "N":
				{
					image  = eImages.N_Direction;
					break;
				}
				case "NE":
				{
					image  = eImages.NE_Direction;
					break;
				}
				case "NNE":
				{
					image  = eImages.NNE_Direction;
					break;
				}
				case "NNW":
				{
					image  = eImages.NNW_Direction;
					break;
				}
				case "NW":
				{
					image  = eImages.NW_Direction;
					break;
				}
				case "S":
				{
					image  = eImages.S_Direction;
					break;
				}
				case "SE":
				{
					image  = eImages.SE_Direction;
					break;
				}
				case "SSE":
				{
					image  = eImages.SSE_Direction;
					break;
				}
				case "SSW":
				{
					image  = eImages.SSW_Direction;
					break;
				}
				case "SW":
				{
					image  = eImages.SW_Direction;
					break;
				}
				case "W":
				{
					image  = eImages.W_Direction;
					break;
				}
				case "WNW":
				{
					image  = eImages.WNW_Direction;
					break;
				}
				case "WSW":
				{
					image  = eImages.WSW_Direction;
					break;
				}

				default:
				{
					image = eImages.ERROR;
					break;
				}
			}

			return image;
		}

		#endregion

		/// <summary>
		/// Each forwarding menu handler pauses the form, runs the shared MenuHandler action and
		/// then restores this form as current.
		/// </summary>
		private void mitSettings_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSettings_Click(sender, e);
			ReEnterForm();
		}

		private void mitAbout_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitAboutWorldMate_Click(sender, e);
			ReEnterForm();
		}

		private void mitHomeScreen_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHomeScreen_Click(sender, e);
			ReEnterForm();
		}

		private void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSubscribe_Click(sender, e);
			ReEnterForm();
		}

		/// <summary>
		/// Opens the weather map dialog for the selected city's country ISO code, using the same
		/// pause and resume steps as the other dialogs.
		/// </summary>
		private void mitDisplayMap_Click(object sender, System.EventArgs e)
		{
			LeaveForm();

			string countryCode = "";
			countryCode = this.GetCountryIsoCode();
			frmImageryWeather frmMap = new frmImageryWeather(this, true, countryCode);
			frmMap.ShowDialog();
			frmMap.Dispose();

			ReEnterForm();
		}

		/// <summary>
		/// Finds the country code for the map. Clock mode uses the clock city's country, list mode
		/// the listed city's, and search mode the country whose weather code matches. "US" is the
		/// fallback.
		/// </summary>
		private string GetCountryIsoCode()
		{
			if( mIsWeatherFromClock == true )
			{
				cityEntity city = (cityEntity)GlobalFunctions.GetSelectedCitiesArray()[mClockControlIndex];
				return city.PrCountryCode;
			}
			else if( mSelectBy == eSelectByIndexes.FROM_LIST )
			{
				// check if default city is selected
				if( mInCityName == "New York, NY" )
				{
					// The hard-coded default city name skips the city-list lookup and answers "US"
					// directly.
					return "US";
				}

				// mCityIndexFromList must be a valid index into the full city list, since it is
				// used without a range check.
				cityEntity city = (cityEntity)GlobalFunctions.GetCitiesArray()[mCityIndexFromList];
				return city.PrCountryCode;
			}
			else if( mSelectBy == eSelectByIndexes.FROM_SEARCH )
			{
				// In search mode the stored country weather code is matched against each country's
				// weather code, and the first match's ISO code is returned.
				ArrayList countriesList = GlobalFunctions.GetCountriesArray();
				for( int i = 0; i < countriesList.Count; ++i )
				{
					if( ((CountryEntity)countriesList[i]).PrWeatherCode == mCountryWeatherCode )
					{
						return ((CountryEntity)countriesList[i]).PrISOCode;
					}
				}
			}
			
			// Reached when search mode finds no matching country, or when the selection mode is
			// neither list nor search.
			return "US";
		}

		private void mitHelp_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHelp_Click(sender, e);
			ReEnterForm();
		}

		/// <summary>
		/// Downloads fresh weather. It returns true only when the download reported an error and
		/// the subscription state is then expired evaluation, after the subscription dialog has
		/// been shown. Callers treat true as a signal to stop without redrawing.
		/// </summary>
		private bool UpdateWeatherAndHandleSubscription()
		{
			string error = GlobalFunctions.GetUpdatedWeatherFromSam();
			// Any non-empty error text marks the subscription as expired and is shown in an error
			// message box before the state is checked.
			if( error != "" )
			{
				SubscriptionManager.Expire();
				System.Windows.Forms.MessageBox.Show( error, GlobalFunctions.GetResourceString("strWorldMate"), 
								   System.Windows.Forms.MessageBoxButtons.OK,
								   System.Windows.Forms.MessageBoxIcon.Error,
								   System.Windows.Forms.MessageBoxDefaultButton.Button1 );

				// If an error leaves the state anything other than expired evaluation, the method
				// still returns false, so callers go on to use the cached weather.
				if( SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusEvaluationExpired )
				{
					frmSubscription frmSubs = new frmSubscription( this );
					frmSubs.ShowDialog();
					frmSubs.Dispose();
					return true;
				}
			}

			return false;
		}
		#region IndexesFromForm
		/// <summary>
		/// Length limit passed to GlobalFunctions.GetTruncatedText for weather descriptions in
		/// portrait. Landscape shows descriptions in full.
		/// </summary>
		private static int kMaxWeatherDescriptionPortrait = 22;
		
		#endregion
	}
}
