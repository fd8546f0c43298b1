/*
 * Shows a world-clock screen with one large clock for the first selected city and four small
 * clocks for the next four. Each clock shows its city's local time, derived from one UTC reading.
 * The constructor builds a portrait or landscape layout and fills the clocks from the
 * selected-cities list. A one-second timer then moves the main clock every tick and the small
 * clocks once per minute. Arrow keys move focus around the clocks, and
 * m_currentFoucusedControlIndex records which clock has it; change-city and weather actions use
 * that slot. Menu actions that open another screen are wrapped in LeaveClockForm and
 * ReEnterClocksForm, which pause and restore timers and focus handlers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using BriroLixLogic.General;
using BriroLixLogic.Entities;

namespace BriroLix
{
	/// <summary>
	/// The form's state is tied to the global selected-cities array: slot 0 feeds mainClock and
	/// slots 1 to 4 feed the small clocks, so most methods need at least five entries.
	/// </summary>
	public class frmClocks : System.Windows.Forms.Form
	{
		#region Controls declarations

		/// <summary>
		/// The large clock for slot 0. Its concrete type is MainClockControlLand or
		/// MainClockControlPort, chosen by whichever InitializeComponent method ran.
		/// </summary>
		private MainClockControl.MainClockCtrlBase mainClock;
		private System.Windows.Forms.MainMenu mnuClocks;
		private System.Windows.Forms.MenuItem mitServices;
		private System.Windows.Forms.MenuItem mitMenu;
		private System.Windows.Forms.MenuItem mitChangeCity;
		private System.Windows.Forms.MenuItem mitUpdateForecast;
		private System.Windows.Forms.MenuItem mitSettings;
		private System.Windows.Forms.MenuItem mitHomeScreen;
		private System.Windows.Forms.MenuItem mitAbout;
		/// <summary>
		/// The four small clocks map to list slots through GetClockControlByIndex: UpLeft is 1,
		/// UpRight is 2, DownLeft is 3 and DownRight is 4.
		/// </summary>
		private ClockControl.ClockCtrlBase UpRightClock;
		private ClockControl.ClockCtrlBase DownLeftClock;
		private ClockControl.ClockCtrlBase UpLeftClock;
		private ClockControl.ClockCtrlBase DownRightClock;
		/// <summary>
		/// Fires every 1000 ms to drive timer1_Tick. LeaveClockForm and Closing stop it, and
		/// ReEnterClocksForm restarts it.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.MenuItem mitSubscribe;
		public System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// One-shot 500 ms timer. Its tick records this form as the user's last form and then
		/// disables itself. It is re-armed on construction and on every ReEnterClocksForm.
		/// </summary>
		private System.Windows.Forms.Timer FrmUsertimer;
		private System.Windows.Forms.MenuItem mitWeather;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// One-shot 1000 ms timer armed after a city change. It defers the optional automatic
		/// forecast download until after the change-city dialog flow has finished.
		/// </summary>
		private System.Windows.Forms.Timer ChangeCitytimer;
		/// <summary>
		/// One-shot 400 ms timer started on Load. Its tick hides the parent form, so the parent is
		/// hidden only after this form has loaded.
		/// </summary>
		private System.Windows.Forms.Timer hideParentTimer;
		private System.Windows.Forms.MenuItem mitHelp;
		/// <summary>
		/// Holds the most recent UTC reading. timer1_Tick, FixControlData and the Paint handler
		/// each overwrite it before converting it to city times.
		/// </summary>
		private DateTime dt;
		/// <summary>
		/// The last UTC instant at which the small clocks were refreshed, stored as whole minutes
		/// (Ticks / TicksPerMinute). It starts at 0, so the first timer tick always refreshes them.
		/// </summary>
		private long m_lastClocksMinute;

		/// <summary>
		/// Rebuilt on every GetLocalizationStrings call. The menu handlers delegate the services,
		/// about, subscribe, settings, home-screen and help actions to it.
		/// </summary>
		private MenuHandler  menuHandler;
		#endregion

		/// <summary>
		/// Range 0 to 4. Zero means the main clock and 1 to 4 match GetClockControlByIndex. The
		/// value also indexes the selected-cities array when a city is changed and is passed to the
		/// weather form.
		/// </summary>
		int m_currentFoucusedControlIndex = 0;

		/// <summary>
		/// The number of clocks on screen. SetControlsDataFromSelectedCities fills nothing unless
		/// the list holds at least this many cities.
		/// </summary>
		private int NUM_OF_CONTROLS = 5;

		/// <summary>
		/// The layout must be built first, because every later step reads the controls it creates.
		/// The parent is stored for hiding on load and showing again on close. Focus starts on the
		/// main clock with index 0, and then real city data replaces the designer placeholders.
		/// </summary>
		public frmClocks(System.Windows.Forms.Form inParentForm)
		{
			if (StaticStuff.IsPortrait)
			{
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}

			timer1.Enabled = true;
			// These casts hold only in landscape, where InitializeComponentLand created
			// ClockCtrlLand instances. Portrait controls are ClockCtrlPort and would fail the
			// cast.
			if (!StaticStuff.IsPortrait)
			{
				((ClockControl.ClockCtrlLand)UpLeftClock).LowerText = true;
				((ClockControl.ClockCtrlLand)UpRightClock).LowerText = true;
			}

			// Runs before focus is set. It gives the main clock its "On" image and the small
			// clocks their "Off" images, which matches the initial focus on the main clock.
			this.getClocksImages();
			GetLocalizationStrings();
			mParentForm = inParentForm;
			
			ActiveControl = mainClock;
			m_currentFoucusedControlIndex = 0;
			SetControlsDataFromSelectedCities();
			FrmUsertimer.Enabled = true;
		}

		
		/// <summary>
		/// Any exception while loading an image is caught and ignored. A failure on one line also
		/// skips the images that follow it, so those controls keep their default backgrounds.
		/// </summary>
		private void getClocksImages()
		{
			try
			{
				mainClock.BackGroundImage = StaticStuff.getSizeBoundImage(eImages.MainClockOn);
				UpLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpLeftClockOff);
				UpRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpRightClockOff);
				DownLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownLeftClockOff);
				DownRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownRightClockOff);
			}
			catch(Exception exp)
			{
				string m = exp.Message;
			}
		}

		// Fix the clocks data when loading the screen.
		public void SetControlsDataFromSelectedCities()
		{	
			// With fewer than five cities the method returns early and the designer placeholder
			// names and times stay on screen.
			if (GlobalFunctions.GetSelectedCitiesArray().Count < NUM_OF_CONTROLS)
			{
				return;
			}
			// When this format is empty, the small clocks keep the "HH:mm" format set in
			// InitializeComponent.
			string tmp_TimeFormat = GlobalFunctions.GetShortTimeFormat();
			
			// A single UTC snapshot is converted for all five cities, so every clock is derived
			// from the same instant even if the calls take time.
			System.DateTime tmp_dt = System.DateTime.UtcNow;

			this.mainClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[0]).PrName;
			this.mainClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[0]).PrCode;
			this.mainClock.DateAndTime = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[0],tmp_dt);
			// The main clock always takes the long time format, with no empty check, unlike the
			// small clocks.
			this.mainClock.TimeFormat = GlobalFunctions.GetLongTimeFormat();
			// CityWeatherCode must be set before this call, because UpdateWeatherOnMainClock
			// compares the first weather entry's code with it.
			UpdateWeatherOnMainClock();
			
			System.DateTime tmp_dt1 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1],tmp_dt);
			System.DateTime tmp_dt2 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[2],tmp_dt);
			System.DateTime tmp_dt3 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[3],tmp_dt);
			System.DateTime tmp_dt4 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[4],tmp_dt);

			this.UpLeftClock.DateAndTime = tmp_dt1;
			this.UpLeftClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1]).PrName;
			this.UpLeftClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1]).PrCode;
			if (tmp_TimeFormat != "")
			{
				UpLeftClock.TimeFormat = tmp_TimeFormat;
			}
			
			this.UpRightClock.DateAndTime = tmp_dt2;
			this.UpRightClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[2]).PrName;
			this.UpRightClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[2]).PrCode;
			if (tmp_TimeFormat != "")
			{
				UpRightClock.TimeFormat = tmp_TimeFormat;
			}

			
			this.DownLeftClock.DateAndTime = tmp_dt3;
			this.DownLeftClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[3]).PrName;
			this.DownLeftClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[3]).PrCode;
			if (tmp_TimeFormat != "")
			{
				DownLeftClock.TimeFormat = tmp_TimeFormat;
			}
			
			this.DownRightClock.DateAndTime = tmp_dt4;
			this.DownRightClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[4]).PrName;
			this.DownRightClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[4]).PrCode;
			if (tmp_TimeFormat != "")
			{
				DownRightClock.TimeFormat = tmp_TimeFormat;
			}

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		//land
		private void InitializeComponentLand()
		{
			// Landscape layout in a 320x186 client area: a 320x68 main clock across the top, then
			// two rows of 160-wide clocks at y 68 and y 128. Menu texts here are placeholders
			// replaced by GetLocalizationStrings, and the city names and times are replaced by
			// SetControlsDataFromSelectedCities.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmClocks));
			this.mnuClocks = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitChangeCity = new System.Windows.Forms.MenuItem();
			this.mitUpdateForecast = new System.Windows.Forms.MenuItem();
			this.mitWeather = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitAbout = new System.Windows.Forms.MenuItem();
			this.mainClock = new MainClockControl.MainClockControlLand();
			this.UpLeftClock = new ClockControl.ClockCtrlLand();
			this.UpRightClock = new ClockControl.ClockCtrlLand();
			this.DownLeftClock = new ClockControl.ClockCtrlLand();
			this.DownRightClock = new ClockControl.ClockCtrlLand();
			this.timer1 = new System.Windows.Forms.Timer();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.ChangeCitytimer = new System.Windows.Forms.Timer();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			// 
			// mnuClocks
			// 
			this.mnuClocks.MenuItems.Add(this.mitServices);
			this.mnuClocks.MenuItems.Add(this.mitMenu);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitChangeCity);
			this.mitMenu.MenuItems.Add(this.mitUpdateForecast);
			this.mitMenu.MenuItems.Add(this.mitWeather);
			this.mitMenu.MenuItems.Add(this.menuItem1);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAbout);
			this.mitMenu.Text = "mitMenu";
			// 
			// mitChangeCity
			// 
			this.mitChangeCity.Text = "mitChangeCity";
			this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
			// 
			// mitUpdateForecast
			// 
			this.mitUpdateForecast.Text = "mitUpdateForecast";
			this.mitUpdateForecast.Click += new System.EventHandler(this.mitUpdateForecast_Click);
			// 
			// mitWeather
			// 
			this.mitWeather.Text = "mitWeather";
			this.mitWeather.Click += new System.EventHandler(this.mitWeather_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mitSettings
			// 
			this.mitSettings.Text = "mitSettings";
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
			// mitAbout
			// 
			this.mitAbout.Text = "mitAbout";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// mainClock
			// 
			this.mainClock.CityName = "Lod";
			this.mainClock.DateAndTime = new System.DateTime(2004, 11, 13, 4, 10, 0, 0);
			this.mainClock.Location = new System.Drawing.Point(0, 0);
			this.mainClock.MaxTemp = "30";
			this.mainClock.MinTemp = "20";
			this.mainClock.Size = new System.Drawing.Size(320, 68);
			this.mainClock.TimeFormat = "HH:mm:ss";
			// Focus and key handlers are attached here for every clock. Later, only the focus
			// handlers are detached and reattached around other screens, so the key handlers stay
			// attached.
			this.mainClock.LostFocus += new System.EventHandler(this.mainClock_LostFocus);
			this.mainClock.GotFocus += new System.EventHandler(this.mainClock_GotFocus);
			this.mainClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mainClock_KeyDown);
			// 
			// UpLeftClock
			// 
			this.UpLeftClock.CityName = "New York";
			this.UpLeftClock.DateAndTime = new System.DateTime(2004, 12, 14, 15, 5, 0, 0);
			this.UpLeftClock.Location = new System.Drawing.Point(0, 68);
			this.UpLeftClock.Size = new System.Drawing.Size(160, 60);
			this.UpLeftClock.TimeFormat = "HH:mm";
			this.UpLeftClock.LostFocus += new System.EventHandler(this.UpLeftClock_LostFocus);
			this.UpLeftClock.GotFocus += new System.EventHandler(this.UpLeftClock_GotFocus);
			this.UpLeftClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UpLeftClock_KeyDown);
			// 
			// UpRightClock
			// 
			this.UpRightClock.CityName = "Tokyo";
			this.UpRightClock.DateAndTime = new System.DateTime(2004, 12, 14, 9, 5, 0, 0);
			this.UpRightClock.Location = new System.Drawing.Point(160, 68);
			this.UpRightClock.Size = new System.Drawing.Size(160, 60);
			this.UpRightClock.TimeFormat = "HH:mm";
			this.UpRightClock.LostFocus += new System.EventHandler(this.UpRightClock_LostFocus);
			this.UpRightClock.GotFocus += new System.EventHandler(this.UpRightClock_GotFocus);
			this.UpRightClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UpRightClock_KeyDown);
			// 
			// DownLeftClock
			// 
			this.DownLeftClock.CityName = "Los Angeles";
			this.DownLeftClock.DateAndTime = new System.DateTime(2004, 12, 14, 17, 5, 0, 0);
			this.DownLeftClock.Location = new System.Drawing.Point(0, 128);
			this.DownLeftClock.Size = new System.Drawing.Size(160, 58);
			this.DownLeftClock.TimeFormat = "HH:mm";
			this.DownLeftClock.LostFocus += new System.EventHandler(this.DownLeftClock_LostFocus);
			this.DownLeftClock.GotFocus += new System.EventHandler(this.DownLeftClock_GotFocus);
			this.DownLeftClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DownLeftClock_KeyDown);
			// 
			// DownRightClock
			// 
			this.DownRightClock.CityName = "London";
			this.DownRightClock.DateAndTime = new System.DateTime(2004, 12, 14, 9, 5, 0, 0);
			this.DownRightClock.Location = new System.Drawing.Point(160, 128);
			this.DownRightClock.Size = new System.Drawing.Size(160, 58);
			this.DownRightClock.TimeFormat = "HH:mm";
			this.DownRightClock.LostFocus += new System.EventHandler(this.DownRightClock_LostFocus);
			this.DownRightClock.GotFocus += new System.EventHandler(this.DownRightClock_GotFocus);
			this.DownRightClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DownRightClock_KeyDown);
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(44, 68);
			this.progressBar1.Size = new System.Drawing.Size(80, 14);
			this.progressBar1.Visible = false;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ChangeCitytimer
			// 
			this.ChangeCitytimer.Interval = 1000;
			this.ChangeCitytimer.Tick += new System.EventHandler(this.ChangeCitytimer_Tick);
			// 
			// hideParentTimer
			// 
			this.hideParentTimer.Interval = 400;
			this.hideParentTimer.Tick += new System.EventHandler(this.hideParentTimer_Tick);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// frmClocks
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(170)), ((System.Byte)(2)));
			// The progress bar is added before the clocks and starts hidden. It is public, so it
			// can be reached from outside this form.
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.DownRightClock);
			this.Controls.Add(this.DownLeftClock);
			this.Controls.Add(this.UpRightClock);
			this.Controls.Add(this.UpLeftClock);
			this.Controls.Add(this.mainClock);
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Menu = this.mnuClocks;
			// Closing restores the parent form, Load starts the hide-parent delay, and Paint
			// refreshes texts, times and weather on each repaint.
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmClocks_Closing);
			this.Load += new System.EventHandler(this.frmClocks_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmClocks_Paint);

		}

		//port
		private void InitializeComponentPort()
		{
			// Portrait layout in a 240x266 client area: a 240x92 main clock on top, then two rows
			// of 120x88 clocks at y 92 and y 180. The menu, timers and handlers are wired the same
			// way as in landscape.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmClocks));
			this.mnuClocks = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitMenu = new System.Windows.Forms.MenuItem();
			this.mitChangeCity = new System.Windows.Forms.MenuItem();
			this.mitUpdateForecast = new System.Windows.Forms.MenuItem();
			this.mitWeather = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitAbout = new System.Windows.Forms.MenuItem();
			this.mainClock = new MainClockControl.MainClockControlPort();
			this.UpLeftClock = new ClockControl.ClockCtrlPort();
			this.UpRightClock = new ClockControl.ClockCtrlPort();
			this.DownLeftClock = new ClockControl.ClockCtrlPort();
			this.DownRightClock = new ClockControl.ClockCtrlPort();
			this.timer1 = new System.Windows.Forms.Timer();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.ChangeCitytimer = new System.Windows.Forms.Timer();
			this.hideParentTimer = new System.Windows.Forms.Timer();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			// 
			// mnuClocks
			// 
			this.mnuClocks.MenuItems.Add(this.mitServices);
			this.mnuClocks.MenuItems.Add(this.mitMenu);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitMenu
			// 
			this.mitMenu.MenuItems.Add(this.mitChangeCity);
			this.mitMenu.MenuItems.Add(this.mitUpdateForecast);
			this.mitMenu.MenuItems.Add(this.mitWeather);
			this.mitMenu.MenuItems.Add(this.menuItem1);
			this.mitMenu.MenuItems.Add(this.mitSettings);
			this.mitMenu.MenuItems.Add(this.mitHomeScreen);
			this.mitMenu.MenuItems.Add(this.mitSubscribe);
			this.mitMenu.MenuItems.Add(this.mitHelp);
			this.mitMenu.MenuItems.Add(this.mitAbout);
			this.mitMenu.Text = "mitMenu";
			// 
			// mitChangeCity
			// 
			this.mitChangeCity.Text = "mitChangeCity";
			this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
			// 
			// mitUpdateForecast
			// 
			this.mitUpdateForecast.Text = "mitUpdateForecast";
			this.mitUpdateForecast.Click += new System.EventHandler(this.mitUpdateForecast_Click);
			// 
			// mitWeather
			// 
			this.mitWeather.Text = "mitWeather";
			this.mitWeather.Click += new System.EventHandler(this.mitWeather_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mitSettings
			// 
			this.mitSettings.Text = "mitSettings";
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
			// mitAbout
			// 
			this.mitAbout.Text = "mitAbout";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// mainClock
			// 
			this.mainClock.CityName = "Lod";
			this.mainClock.DateAndTime = new System.DateTime(2004, 11, 13, 4, 10, 0, 0);
			this.mainClock.Location = new System.Drawing.Point(0, 0);
			this.mainClock.MaxTemp = "30";
			this.mainClock.MinTemp = "20";
			this.mainClock.Size = new System.Drawing.Size(240, 92);
			this.mainClock.TimeFormat = "HH:mm:ss";
			this.mainClock.LostFocus += new System.EventHandler(this.mainClock_LostFocus);
			this.mainClock.GotFocus += new System.EventHandler(this.mainClock_GotFocus);
			this.mainClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mainClock_KeyDown);
			// 
			// UpLeftClock
			// 
			this.UpLeftClock.CityName = "New York";
			this.UpLeftClock.DateAndTime = new System.DateTime(2004, 12, 14, 15, 5, 0, 0);
			this.UpLeftClock.Location = new System.Drawing.Point(0, 92);
			this.UpLeftClock.Size = new System.Drawing.Size(120, 88);
			this.UpLeftClock.TimeFormat = "HH:mm";
			this.UpLeftClock.LostFocus += new System.EventHandler(this.UpLeftClock_LostFocus);
			this.UpLeftClock.GotFocus += new System.EventHandler(this.UpLeftClock_GotFocus);
			this.UpLeftClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UpLeftClock_KeyDown);
			// 
			// UpRightClock
			// 
			this.UpRightClock.CityName = "Tokyo";
			this.UpRightClock.DateAndTime = new System.DateTime(2004, 12, 14, 9, 5, 0, 0);
			this.UpRightClock.Location = new System.Drawing.Point(120, 92);
			this.UpRightClock.Size = new System.Drawing.Size(120, 88);
			this.UpRightClock.TimeFormat = "HH:mm";
			this.UpRightClock.LostFocus += new System.EventHandler(this.UpRightClock_LostFocus);
			this.UpRightClock.GotFocus += new System.EventHandler(this.UpRightClock_GotFocus);
			this.UpRightClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UpRightClock_KeyDown);
			// 
			// DownLeftClock
			// 
			this.DownLeftClock.CityName = "Los Angeles";
			this.DownLeftClock.DateAndTime = new System.DateTime(2004, 12, 14, 17, 5, 0, 0);
			this.DownLeftClock.Location = new System.Drawing.Point(0, 180);
			this.DownLeftClock.Size = new System.Drawing.Size(120, 88);
			this.DownLeftClock.TimeFormat = "HH:mm";
			this.DownLeftClock.LostFocus += new System.EventHandler(this.DownLeftClock_LostFocus);
			this.DownLeftClock.GotFocus += new System.EventHandler(this.DownLeftClock_GotFocus);
			this.DownLeftClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DownLeftClock_KeyDown);
			// 
			// DownRightClock
			// 
			this.DownRightClock.CityName = "London";
			this.DownRightClock.DateAndTime = new System.DateTime(2004, 12, 14, 9, 5, 0, 0);
			this.DownRightClock.Location = new System.Drawing.Point(120, 180);
			this.DownRightClock.Size = new System.Drawing.Size(120, 88);
			this.DownRightClock.TimeFormat = "HH:mm";
			this.DownRightClock.LostFocus += new System.EventHandler(this.DownRightClock_LostFocus);
			this.DownRightClock.GotFocus += new System.EventHandler(this.DownRightClock_GotFocus);
			this.DownRightClock.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DownRightClock_KeyDown);
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(44, 68);
			this.progressBar1.Size = new System.Drawing.Size(80, 14);
			this.progressBar1.Visible = false;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ChangeCitytimer
			// 
			this.ChangeCitytimer.Interval = 1000;
			this.ChangeCitytimer.Tick += new System.EventHandler(this.ChangeCitytimer_Tick);
			// 
			// hideParentTimer
			// 
			this.hideParentTimer.Interval = 400;
			this.hideParentTimer.Tick += new System.EventHandler(this.hideParentTimer_Tick);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// frmClocks
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(170)), ((System.Byte)(2)));
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.DownRightClock);
			this.Controls.Add(this.DownLeftClock);
			this.Controls.Add(this.UpRightClock);
			this.Controls.Add(this.UpLeftClock);
			this.Controls.Add(this.mainClock);
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Menu = this.mnuClocks;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmClocks_Closing);
			this.Load += new System.EventHandler(this.frmClocks_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmClocks_Paint);
		}

		/// <summary>
		/// Removing a handler works by delegate equality, so each line undoes one matching
		/// attachment. While the handlers are detached, focus changes caused by another screen
		/// leave m_currentFoucusedControlIndex and the clock images as they were.
		/// </summary>
		private void DisableClockControlsFocusEvents()
		{
			this.mainClock.GotFocus -= new System.EventHandler(this.mainClock_GotFocus);
			this.mainClock.LostFocus -= new System.EventHandler(this.mainClock_LostFocus);
			this.UpLeftClock.GotFocus -= new System.EventHandler(this.UpLeftClock_GotFocus);
			this.UpLeftClock.LostFocus -= new System.EventHandler(this.UpLeftClock_LostFocus);
			this.UpRightClock.GotFocus -= new System.EventHandler(this.UpRightClock_GotFocus);
			this.UpRightClock.LostFocus -= new System.EventHandler(this.UpRightClock_LostFocus);
			this.DownLeftClock.GotFocus -= new System.EventHandler(this.DownLeftClock_GotFocus);
			this.DownLeftClock.LostFocus -= new System.EventHandler(this.DownLeftClock_LostFocus);
			this.DownRightClock.GotFocus -= new System.EventHandler(this.DownRightClock_GotFocus);
			this.DownRightClock.LostFocus -= new System.EventHandler(this.DownRightClock_LostFocus);
		}

		/// <summary>
		/// Must be paired with one earlier DisableClockControlsFocusEvents call. Calling it twice
		/// in a row would attach each handler twice, and each focus event would then run its
		/// handler twice.
		/// </summary>
		private void EnableClockControlsFocusEvents()
		{
			this.mainClock.GotFocus += new System.EventHandler(this.mainClock_GotFocus);
			this.mainClock.LostFocus += new System.EventHandler(this.mainClock_LostFocus);
			this.UpLeftClock.GotFocus += new System.EventHandler(this.UpLeftClock_GotFocus);
			this.UpLeftClock.LostFocus += new System.EventHandler(this.UpLeftClock_LostFocus);
			this.UpRightClock.GotFocus += new System.EventHandler(this.UpRightClock_GotFocus);
			this.UpRightClock.LostFocus += new System.EventHandler(this.UpRightClock_LostFocus);
			this.DownLeftClock.GotFocus += new System.EventHandler(this.DownLeftClock_GotFocus);
			this.DownLeftClock.LostFocus += new System.EventHandler(this.DownLeftClock_LostFocus);
			this.DownRightClock.GotFocus += new System.EventHandler(this.DownRightClock_GotFocus);
			this.DownRightClock.LostFocus += new System.EventHandler(this.DownRightClock_LostFocus);
		}

		
		/// <summary>
		/// Stops focus tracking and the clock and last-form timers before another screen takes
		/// over. hideParentTimer and ChangeCitytimer are not touched here.
		/// </summary>
		private void LeaveClockForm()
		{
			DisableClockControlsFocusEvents();
			this.timer1.Enabled = false;
			this.FrmUsertimer.Enabled = false;

		}
		

		/// <summary>
		/// Focus handlers are reattached before FixClockControlFocus, so the refocused clock gets
		/// its "On" image and reasserts the index. Texts are reloaded so the menus show whatever
		/// GetResourceString returns now.
		/// </summary>
		private void ReEnterClocksForm()
		{
			this.EnableClockControlsFocusEvents();
			this.FrmUsertimer.Enabled = true;

			GetLocalizationStrings();

			// Calling the tick directly gives an immediate refresh, and the handler ignores its
			// null arguments. The small clocks update only if the minute has changed since the
			// last refresh.
			this.timer1_Tick(null, null);
			this.timer1.Enabled = true;

			FixClockControlFocus();
		}
		
		
		/// <summary>
		/// Runs from the constructor, from ReEnterClocksForm and on every Paint. Each call creates
		/// a new MenuHandler and rewrites the title and all menu texts.
		/// </summary>
		private void GetLocalizationStrings()
		{
			menuHandler = new MenuHandler(this,"Clocks");
			
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			
			this.mitServices.Text = GlobalFunctions.GetResourceString("strServices");
			this.mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
			this.mitChangeCity.Text = GlobalFunctions.GetResourceString("strChangeCity");
			this.mitUpdateForecast.Text = GlobalFunctions.GetResourceString("strUpdateForecast");
			this.mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
			this.mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			this.mitWeather.Text = GlobalFunctions.GetResourceString("strViewWeather");
			this.mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
			this.mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
			this.mitAbout.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");
		}

		/// <summary>
		/// Only 1 to 4 map to small clocks. Zero or any other value returns null, so callers handle
		/// index 0 separately through mainClock.
		/// </summary>
		private ClockControl.ClockCtrlBase GetClockControlByIndex(int index)
		{
			switch (index)
			{
				case 1:
					return this.UpLeftClock;
				case 2:
					return this.UpRightClock;
				case 3:
					return this.DownLeftClock;
				case 4:
					return this.DownRightClock;
				default:
					return null;
			}
		}


		#region "Event Handlers"
		/// <summary>
		/// / Form events
		/// </summary>
		private void frmClocks_Load(object sender, System.EventArgs e)
		{
			// Marks this as the current form and starts the 400 ms delay before the parent is
			// hidden. timer1 is usually already running from the constructor.
			GlobalFunctions.currentForm = this;
			this.timer1.Enabled = true;
			hideParentTimer.Enabled = true;
		}

		private void hideParentTimer_Tick(object sender, System.EventArgs e)
		{
			// Disabled first, so the timer acts only once per Load.
			hideParentTimer.Enabled = false;

			if (mParentForm != null)
			{
				mParentForm.Hide();
			}
		}

		/// <summary>
		/// Gives control back to the parent, if there is one, and stops the three timers so no tick
		/// runs against the closing form.
		/// </summary>
		private void frmClocks_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mParentForm != null)
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}
			this.timer1.Enabled = false;
			this.FrmUsertimer.Enabled = false;
			this.hideParentTimer.Enabled = false;
		}

		/// <summary>
		/// Null when no parent was passed. Every use checks for null first.
		/// </summary>
		private System.Windows.Forms.Form mParentForm = null;

		/// <summary>
		/// Right or Down moves to UpLeft (1), and Left or Up wraps to DownRight (4). Each branch
		/// sets the index explicitly as well as through GotFocus, because the focus handlers may be
		/// detached.
		/// </summary>
		private void mainClock_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Enter on any clock opens the change-city dialog for the focused slot, passing
				// null EventArgs, which mitChangeCity_Click does not read.
				case Keys.Enter:
					mitChangeCity_Click(sender,null);
					break;
				
				case Keys.Right:
				case Keys.Down:
					this.UpLeftClock.Focus();
					m_currentFoucusedControlIndex =1;
					break;
				
				case Keys.Left:
				case Keys.Up:
					this.DownRightClock.Focus();
					m_currentFoucusedControlIndex = 4;
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// From UpLeft: Up and Left go back to the main clock, Down goes to DownLeft and Right goes
		/// to UpRight.
		/// </summary>
		private void UpLeftClock_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					mitChangeCity_Click(sender,null);
					break;

				case Keys.Up:
					this.mainClock.Focus();
					m_currentFoucusedControlIndex = 0;
					break;
				
				case Keys.Down:
					this.DownLeftClock.Focus();
					m_currentFoucusedControlIndex = 3;
					break;

				case Keys.Right:
					this.UpRightClock.Focus();
					m_currentFoucusedControlIndex = 2;
					break;

				case Keys.Left:
					this.mainClock.Focus();
					m_currentFoucusedControlIndex = 0;
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// From UpRight: Up and Right both go to DownLeft, Down goes to DownRight and Left goes to
		/// UpLeft.
		/// </summary>
		private void UpRightClock_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					mitChangeCity_Click(sender,null);
					break;

				case Keys.Up:
					this.DownLeftClock.Focus();
					m_currentFoucusedControlIndex = 3;
					break;
				
				case Keys.Down:
					this.DownRightClock.Focus();
					m_currentFoucusedControlIndex = 4;
					break;

				case Keys.Right:
					this.DownLeftClock.Focus();
					m_currentFoucusedControlIndex = 3;
					break;

				case Keys.Left:
					this.UpLeftClock.Focus();
					m_currentFoucusedControlIndex = 1;
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// From DownLeft: Down and Left both go to UpRight, Up goes to UpLeft and Right goes to
		/// DownRight.
		/// </summary>
		private void DownLeftClock_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					mitChangeCity_Click(sender,null);
					break;

				case Keys.Down:
					this.UpRightClock.Focus();
					m_currentFoucusedControlIndex = 2;
					break;
				
				case Keys.Up:
					this.UpLeftClock.Focus();
					m_currentFoucusedControlIndex = 1;
					break;

				case Keys.Right:
					this.DownRightClock.Focus();
					m_currentFoucusedControlIndex = 4;
					break;

				case Keys.Left:
					this.UpRightClock.Focus();
					m_currentFoucusedControlIndex = 2;
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// From DownRight: Right and Down wrap to the main clock, Up goes to UpRight and Left goes
		/// to DownLeft.
		/// </summary>
		private void DownRightClock_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					mitChangeCity_Click(sender,null);
					break;

				case Keys.Right:
				case Keys.Down:
					this.mainClock.Focus();
					m_currentFoucusedControlIndex = 0;
					break;
				
				case Keys.Up:
					this.UpRightClock.Focus();
					m_currentFoucusedControlIndex = 2;
					break;

				case Keys.Left:
					this.DownLeftClock.Focus();
					m_currentFoucusedControlIndex = 3;
					break;

				default:
					break;
			}

		}

		/// <summary>
		/// Records slot 0 and shows the highlighted image. Image errors are swallowed, so focus
		/// tracking still works without the picture.
		/// </summary>
		private void mainClock_GotFocus(object sender, System.EventArgs e)
		{
			m_currentFoucusedControlIndex = 0;
			try 
			{
				this.mainClock.BackGroundImage = StaticStuff.getSizeBoundImage(eImages.MainClockOn);
			}
			catch{}	
		}

		/// <summary>
		/// Only swaps the image. The index is not cleared, so it keeps pointing at the last clock
		/// that gained focus.
		/// </summary>
		private void mainClock_LostFocus(object sender, System.EventArgs e)
		{
			try 
			{
				this.mainClock.BackGroundImage = StaticStuff.getSizeBoundImage(eImages.MainClockOff);
			}
			catch{}
		}

		/// <summary>
		/// Same pattern as the main clock for slot 1. The GotFocus handlers of the other small
		/// clocks set 2, 3 and 4 with their own images.
		/// </summary>
		private void UpLeftClock_GotFocus(object sender, System.EventArgs e)
		{
			m_currentFoucusedControlIndex = 1;
			try 
			{
				this.UpLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpLeftClockOn);
			}
			catch{}
		}

		/// <summary>
		/// Switches back to the unhighlighted image and leaves the focus index unchanged.
		/// </summary>
		private void UpLeftClock_LostFocus(object sender, System.EventArgs e)
		{
			try 
			{
				this.UpLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpLeftClockOff);
			}
			catch{}
		}

		private void UpRightClock_GotFocus(object sender, System.EventArgs e)
		{
			m_currentFoucusedControlIndex = 2;
			try 
			{
				this.UpRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpRightClockOn);
			}
			catch{}
		}

		private void UpRightClock_LostFocus(object sender, System.EventArgs e)
		{
			try 
			{
				this.UpRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.UpRightClockOff);
			}
			catch{}
		}

		private void DownLeftClock_GotFocus(object sender, System.EventArgs e)
		{
			m_currentFoucusedControlIndex = 3;
			try 
			{
				this.DownLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownLeftClockOn);
			}
			catch{}
		}

		private void DownLeftClock_LostFocus(object sender, System.EventArgs e)
		{
			try 
			{
				this.DownLeftClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownLeftClockOff);
			}
			catch{}
		}

		private void DownRightClock_GotFocus(object sender, System.EventArgs e)
		{
			m_currentFoucusedControlIndex = 4;
			try 
			{
				this.DownRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownRightClockOn);
			}
			catch{}
		}

		private void DownRightClock_LostFocus(object sender, System.EventArgs e)
		{
			try 
			{
				this.DownRightClock.PrBackgroundImage = StaticStuff.getSizeBoundImage(eImages.DownRightClockOff);
			}
			catch{}
		}
		#endregion

		/// <summary>
		/// Converts the UTC snapshot to the main city's time every second. The small clocks are
		/// recomputed only when the whole-minute count changes: 12:00:59 and 12:01:00 UTC give
		/// counts one apart, which triggers a refresh. Slots 0 to 4 are read without a count check.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			dt = System.DateTime.UtcNow;
			this.mainClock.DateAndTime = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[0],dt);
			//check the time to update
			if (dt.Ticks / TimeSpan.TicksPerMinute != m_lastClocksMinute)
			{
				m_lastClocksMinute = dt.Ticks / TimeSpan.TicksPerMinute;
				System.DateTime tmp_dt1 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1],dt);
				System.DateTime tmp_dt2 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[2],dt);
				System.DateTime tmp_dt3 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[3],dt);
				System.DateTime tmp_dt4 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[4],dt);
				this.UpLeftClock.DateAndTime = tmp_dt1;
				this.UpRightClock.DateAndTime = tmp_dt2;
				this.DownLeftClock.DateAndTime = tmp_dt3;
				this.DownRightClock.DateAndTime = tmp_dt4;
				
				// Tests the UTC minute, so weather is refreshed when the UTC clock reaches a whole
				// hour, inside the same minute-change block, and so once per hour.
				if (dt.Minute == 0)
				{
					this.UpdateWeatherOnMainClock();
				}
			}

		}
#region main menu events

		/// <summary>
		/// Every menu action that opens another screen follows the same sequence: pause this form,
		/// call menuHandler, and restore this form once that call returns.
		/// </summary>
		private void mitServices_Click(object sender, System.EventArgs e)
		{
			this.LeaveClockForm();
			menuHandler.mitServices_Click(sender,e);
			this.ReEnterClocksForm();
		}

		private void mitAbout_Click(object sender, System.EventArgs e)
		{
			this.LeaveClockForm();
			menuHandler.mitAboutWorldMate_Click(sender,e);
			this.ReEnterClocksForm();
		}

		private void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			this.LeaveClockForm();
			menuHandler.mitSubscribe_Click(sender,e);
			this.ReEnterClocksForm();
		}

		/// <summary>
		/// Lazily creates the shared change-city form, remembers the focused clock's current city
		/// name, and opens the dialog with the list entry for that slot preselected. After the
		/// dialog, the list and the control change only if Done was clicked and a different city
		/// was chosen.
		/// </summary>
		private void mitChangeCity_Click(object sender, System.EventArgs e)
		{
			//if Change city form was not yet initialized
			if(StaticStuff.ChangeCityForm == null)
			{
				StaticStuff.InitialChangeCityForm();
			}
		
			string strSelectedCityName ="";

			
			if (m_currentFoucusedControlIndex != 0)
			{
				ClockControl.ClockCtrlBase ctrl = GetClockControlByIndex(m_currentFoucusedControlIndex);
				strSelectedCityName = ctrl.CityName;
			}
			else
			{
				strSelectedCityName = mainClock.CityName;
			}
			
			LeaveClockForm();

			StaticStuff.ChangeCityForm.PrSelectedCity = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[m_currentFoucusedControlIndex]).PrName;
			StaticStuff.ChangeCityForm.PrParentForm = this;
			StaticStuff.ChangeCityForm.ShowDialog();			
			// The form is restored before the result is applied, so focus returns to the same
			// clock first.
			this.ReEnterClocksForm();
		
			
			//if done was clicked and name was changed
			if(StaticStuff.ChangeCityForm.PrIsDoneClicked &&  strSelectedCityName != ((cityEntity)StaticStuff.ChangeCityForm.PrSelectedCity).PrName) 
			{
				// The global list must be updated first, because FixControlData reads the new city
				// back from that list by index.
				StaticStuff.UpdateSelectedCities(m_currentFoucusedControlIndex,strSelectedCityName,(cityEntity)StaticStuff.ChangeCityForm.PrSelectedCity);
				this.FixControlData(m_currentFoucusedControlIndex,strSelectedCityName,(cityEntity)StaticStuff.ChangeCityForm.PrSelectedCity);
				// Arms the one-second timer, which may start a forecast download depending on the
				// auto-download setting.
				this.ChangeCitytimer.Enabled = true;
			}
			
			// Runs on every exit from the dialog, whether or not the city changed.
			this.UpdateWeatherOnMainClock();
			
		}

		/// <summary>
		/// Index 0 focuses mainClock and 1 to 4 go through GetClockControlByIndex. Any other value
		/// would make that call return null.
		/// </summary>
		private void FixClockControlFocus()
		{
			if(m_currentFoucusedControlIndex == 0)
			{
				this.mainClock.Focus();
			}
			else
			{
				this.GetClockControlByIndex(m_currentFoucusedControlIndex).Focus(); 
			}
		}

		/// <summary>
		/// Returns early when no city was selected or the name did not change. Otherwise it reloads
		/// time, name and weather code for the given slot from the global list, not from
		/// SelectedCity. Only the main clock also refreshes its weather.
		/// </summary>
		private void FixControlData(int FoucsedctrlIndex,string OldCityName,cityEntity SelectedCity)
		{
			if (SelectedCity == null)
			{
				return;
			}
			if (OldCityName == SelectedCity.PrName)
			{
				return;
			}
			
			dt = System.DateTime.UtcNow;		
			if(FoucsedctrlIndex == 0)
			{
				this.mainClock.DateAndTime = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex],dt);
				this.mainClock.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex]).PrName;
				this.mainClock.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex]).PrCode;
				UpdateWeatherOnMainClock();
			}
			else
			{
				ClockControl.ClockCtrlBase ctrl = GetClockControlByIndex(FoucsedctrlIndex);
				ctrl.DateAndTime = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex],dt);
				ctrl.CityName = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex]).PrName;
				ctrl.CityWeatherCode = ((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[FoucsedctrlIndex]).PrCode;
			}
				
		}

		/// <summary>
		/// Writes the form identifier once and then disables itself, so the write happens 500 ms
		/// after construction or re-entry.
		/// </summary>
		private void FrmUsertimer_Tick(object sender, System.EventArgs e)
		{
			GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.Clocks);
			this.FrmUsertimer.Enabled = false;
		}

		/// <summary>
		/// Runs on every repaint. It reloads all texts, recomputes the four small clocks from a
		/// fresh UTC reading, registers this as the displayed form, sends the destroy message and
		/// refreshes the main clock's weather. The main clock's time is left to timer1.
		/// </summary>
		private void frmClocks_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			GetLocalizationStrings();
			
			dt = System.DateTime.UtcNow;			
			System.DateTime tmp_dt1 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[1],dt);
			System.DateTime tmp_dt2 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[2],dt);
			System.DateTime tmp_dt3 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[3],dt);
			System.DateTime tmp_dt4 = GlobalFunctions.GetTimeforCity((cityEntity)GlobalFunctions.GetSelectedCitiesArray()[4],dt);
			this.UpLeftClock.DateAndTime = tmp_dt1;
			this.UpRightClock.DateAndTime = tmp_dt2;
			this.DownLeftClock.DateAndTime = tmp_dt3;
			this.DownRightClock.DateAndTime = tmp_dt4;
				
			GlobalFunctions.currentDisplayedForm = this;
				
			GlobalFunctions.SendDestroyMessage();
			this.UpdateWeatherOnMainClock();

		}
		
		private void mitWeather_Click(object sender, System.EventArgs e)
		{
			LeaveClockForm();
			// Passes the focused slot so the weather form opens for that city. The form is
			// disposed right after the modal dialog returns.
			frmWeather wWeather = new frmWeather(this,this.m_currentFoucusedControlIndex);
			wWeather.ShowDialog();
			wWeather.Dispose();
			ReEnterClocksForm();

		}
		
		private void mitSettings_Click(object sender, System.EventArgs e)
		{
			this.LeaveClockForm();
			menuHandler.mitSettings_Click(sender,e);
			this.ReEnterClocksForm();
			// Weather is refreshed after settings, in addition to the refresh done through
			// ReEnterClocksForm.
			this.UpdateWeatherOnMainClock();
		}

		private void mitHomeScreen_Click(object sender, System.EventArgs e)
		{
			this.LeaveClockForm();
			menuHandler.mitHomeScreen_Click(sender,e);
			this.ReEnterClocksForm();
		}
		
		private void mitUpdateForecast_Click(object sender, System.EventArgs e)
		{
			int selectByIndex =0;
			int listIndex =0;
			string countryWeatherCode="";
			string usZip="";
			string cityName = "";
			int countryIndex = 0;
			// The locals are filled through ref and then discarded. Only
			// GlobalFunctions.CurrentWeatherFormWeatherCode keeps a value beyond this call.
			GlobalXmlFunctions.ReadWeatherMoreInfo(ref selectByIndex,ref listIndex,ref countryWeatherCode,ref usZip,ref GlobalFunctions.CurrentWeatherFormWeatherCode,ref cityName,ref countryIndex);
			
			string strResult = "";
			strResult = GlobalFunctions.GetUpdatedWeatherFromSam();
			// A non-empty result is shown as an error message box. An empty string means no
			// message.
			if (strResult !="")
			{
				MessageBox.Show(strResult,GlobalFunctions.GetResourceString("strWorldMate"), 
				MessageBoxButtons.OK, MessageBoxIcon.Hand, 
				MessageBoxDefaultButton.Button1) ;
			}
			this.UpdateWeatherOnMainClock();
		}

		/// <summary>
		/// Only the first weather entry is used. The main clock gets "*" values and the "NON" icon
		/// when the list is null or empty, when that entry's code differs from the main clock's
		/// code, or when no forecast day matches the clock's date. Every path ends by updating the
		/// home screen.
		/// </summary>
		public void UpdateWeatherOnMainClock()
		{
			ArrayList weatherList = GlobalFunctions.GetWeatherList();
			if (weatherList == null || weatherList.Count == 0)
			{
				this.mainClock.MaxTemp = "*";
				this.mainClock.MinTemp = "*";
				this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode("NON");
				//no need to update weathers but update the homescreen as clocks are in foreground
				GlobalFunctions.UpdateHomeScreen();
				return;
			}	
			if (((WeatherEntity)weatherList[0]).PrWeatherCode != this.mainClock.CityWeatherCode)
			{
				this.mainClock.MaxTemp = "*";
				this.mainClock.MinTemp = "*";
				this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode("NON");
				GlobalFunctions.UpdateHomeScreen();
				return;
			}
			// Finds the forecast day for the main clock's local date. A result of -1 means no
			// match, and 0 selects today's branch below.
			int dayIndex = GlobalWeatherFunctions.calculateDayIndex(this.mainClock.DateAndTime,(WeatherEntity)weatherList[0]);
			if (dayIndex == -1)
			{
				this.mainClock.MaxTemp = "*";
				this.mainClock.MinTemp = "*";
				this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode("NON");
				GlobalFunctions.UpdateHomeScreen();
				return;
				
			}

			WeatherEntity currentWeather = (WeatherEntity)weatherList[0];
			// check if the first data is really todays
			if (dayIndex ==0) 
			{ 
				//first of all try to use current condition data
				System.DateTime currentTime = this.mainClock.DateAndTime;
				// Current conditions count as fresh until the user's last update time plus
				// NUM_OF_CURRENT_CONDITION_HOURS, inclusive. If that constant were 2, an update at
				// 10:00 would stay current through a main-clock time of exactly 12:00.
				System.DateTime downloadTimePlusDuration = currentWeather.PrUserLastUpdate.AddHours(GlobalWeatherFunctions.NUM_OF_CURRENT_CONDITION_HOURS);
				if (downloadTimePlusDuration >= currentTime)
				{
					CurrentConditionEntity currentCondition = currentWeather.PrCurrentCondition; 
					bool isDay = false;
					// The hour range is half-open, so an hour equal to DayEndHour counts as night.
					// The current temperature is shown in the MaxTemp slot by day and in the
					// MinTemp slot by night, with "*" in the other slot.
					if (currentTime.Hour >= GlobalFunctions.DayStartHour && currentTime.Hour < GlobalFunctions.DayEndHour)
					{
						isDay = true;
					}
					else
					{
						isDay = false;
					}
						
					if (isDay)
					{
						this.mainClock.MaxTemp = GlobalWeatherFunctions.GetTemperatureText(currentCondition.PrTemperature,false,true);
						this.mainClock.MinTemp = "*";
					}
					else
					{
						this.mainClock.MaxTemp = "*";
						this.mainClock.MinTemp = GlobalWeatherFunctions.GetTemperatureText(currentCondition.PrTemperature,false,true);
					}
					this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode(currentCondition.PrSkyCode);
				}
				else
				{
					//No luck, current data is old, use first index of forcast
					ForecastInformationEntity firstForecast = (ForecastInformationEntity)currentWeather.PrForecast[0];
					if (firstForecast.PrDayHighTemp == "*" || firstForecast.PrNightLowTemp == "*" )
					{
						this.mainClock.MaxTemp = GlobalWeatherFunctions.GetTemperatureText(firstForecast.PrDayHighTemp,false,false);
						this.mainClock.MinTemp = GlobalWeatherFunctions.GetTemperatureText(firstForecast.PrNightLowTemp,false,false);
					}
					else
					{
						this.mainClock.MaxTemp = GlobalWeatherFunctions.GetTemperatureText(firstForecast.PrDayHighTemp,false,false);
						this.mainClock.MinTemp = GlobalWeatherFunctions.GetTemperatureText(firstForecast.PrNightLowTemp,false,false);
					}
					// The day sky code is preferred, and the night code is used when the day code
					// is empty or "*".
					if (firstForecast.PrDaySkyCode != "" && firstForecast.PrDaySkyCode !=  "*")
					{
						this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode(firstForecast.PrDaySkyCode) ;
					}
					else
					{
						this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode(firstForecast.PrNightSkyCode);
					}
				}
			}	
			else
			{
				//no current condition data, take forecast data
				ForecastInformationEntity forecast = (ForecastInformationEntity)currentWeather.PrForecast[dayIndex];
				
				// Forecast temperatures are formatted with the third argument false, while
				// current-condition temperatures use true.
				this.mainClock.MaxTemp = GlobalWeatherFunctions.GetTemperatureText(forecast.PrDayHighTemp,false,false);
				this.mainClock.MinTemp = GlobalWeatherFunctions.GetTemperatureText(forecast.PrNightLowTemp,false,false);
				if (forecast.PrDaySkyCode != "" && forecast.PrDaySkyCode != "*")
				{
					this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode(forecast.PrDaySkyCode);
				}
				else
				{
					this.mainClock.WeatherIcon = GlobalWeatherFunctions.GetWeatherIconFromSkyCode(forecast.PrNightSkyCode);
				}
			}
			GlobalFunctions.UpdateHomeScreen();
		}

		private void ChangeCitytimer_Tick(object sender, System.EventArgs e)
		{
			// The setting is compared with the localized "strUponChangeCity" text. The timer is
			// stopped before the update call, so it cannot fire again while that call's message
			// box is open.
			if (GlobalFunctions.GetGlobals().PrAutoWeatherDownload == GlobalFunctions.GetResourceString("strUponChangeCity"))
			{
				this.ChangeCitytimer.Enabled = false;
				this.mitUpdateForecast_Click(null,null);
			}
			// Stops the timer in every case, so each city change triggers at most one check.
			this.ChangeCitytimer.Enabled = false;
		}

		private void mitHelp_Click(object sender, System.EventArgs e)
		{
			// Same pause, delegate and restore sequence as the other menu actions, here for help.
			LeaveClockForm();
			menuHandler.mitHelp_Click(sender,e);
			ReEnterClocksForm();
		}
#endregion
	}
}
