/*
 * Shows a satellite-imagery or weather map from a shared array of up to five bitmaps, either
 * scaled into a fixed box or as a screen-sized window of the full 440x297 image that the arrow
 * keys pan. The orientation picks one of two layouts and one of two constant tables, which a
 * private indexer reads. On load the maps come from Imagery1.jpg to Imagery5.jpg beside the
 * assembly. Update and Change Map instead show a covering panel and let a 300 ms timer fire; the
 * tick then runs the server request, downloads each map and rewrites the persisted global imagery
 * settings, and an earlier snapshot of country, state and map type lets a failed update restore
 * them. Every frame is composed in an off-screen bitmap and copied to a Graphics made once in the
 * constructor, so the paint routine is called directly with null arguments after each change, and
 * a 500 ms timer steps through the array while animation is on.
 */
#region using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;

using BriroLixLogic.DataExchange;
using BriroLixLogic.Entities;
using BriroLixLogic.General;
using BriroLixLogic.Subscription;

using ImageLabelControl;
using System.ComponentModel;
#endregion

namespace BriroLix
{
	/// <summary>
	/// This is the main form for Satellite Imagery (from the main page).
	/// This form is used also to show WeatherMaps.
	/// The images is requested from the Geo-Sam server.
	/// When a new Image is requested this form calls to the download screen and 
	/// starts the download after it.
	/// The images downloaded are reffered by their fixed location (In other words: "image1" is array [0]).
	/// </summary>
	public class frmImageryWeather : System.Windows.Forms.Form
	{

		#region Fields
		// the form that opened this form (null if none).
		private Form mParentForm;
		private System.Windows.Forms.MenuItem mitOptions;
		private System.Windows.Forms.MenuItem mitUpdate;
		private System.Windows.Forms.MenuItem mitChangeMap;
		private System.Windows.Forms.MenuItem mitPlayPause;
		private System.Windows.Forms.MenuItem mitAbout;
		private System.Windows.Forms.MenuItem mitServices;
		private System.Windows.Forms.MenuItem mitHomeScreen;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mitZoom;
		private System.Windows.Forms.MenuItem mitSeparator;

		// Rectangles: 
		// 1. The rectangle of the entire screen (constant).
		private Rectangle mActualSizeFullRect;
		// 2. When zoomed: The rectangle of the part of the map that will be displayed.
		private Rectangle mActualSizeZoomRect;
		// 3. The entire screen rectangle (considering portrait/landscape - constant).
		private Rectangle mScreenRect;
		// 4. The rectangle that'll be displayed on the smartphone (not full screen).
		private Rectangle mFitToScreenMapRect;
		// 5. The rectangle of the message that's displayed while updating.
		private Rectangle mUpdateFormFitToScrenRect;
		// 6. The rectangle of the CountryState text on screen.
		private Rectangle mMapCountryStateRect;
		// 7. The rectangle of the Map Name text on screen.
		private Rectangle mMapNameRect;
		// 8. The rectangle of the last update date time text on screen.
		private Rectangle mLastUpdateDateRect;

		// bool indicator whether I'm in a zoomed state.
		private bool mZoomed;
		/// <summary>
		/// True while the animation should keep cycling maps. It is copied from the persisted
		/// PrImageryIsAnimated flag on load and changed together with it in mitPlayPause_Click, and
		/// paint re-arms timerAnimation whenever it is set.
		/// </summary>
		private bool mAnimate;
		// index of the current image in the array.
		private int mCurrentImageIndex;

		/// <summary>
		/// Copy of the persisted last update time in UTC. It drives the 15-minute update throttle
		/// in mitUpdate_Click and the 12-hour rule for showing ilOld.
		/// </summary>
		private DateTime mLastUpdateDate;
		/// <summary>
		/// Country ISO code, state code and map name used by GetMapHeaderText; they are refreshed
		/// from the globals on load and by UpdateAllImageryData.
		/// </summary>
		private string mMapCountry;
		private string mMapState;
		private string mMapName;
		
		// screen bitmap
		private Image mOffScreenBmp;
		// screen graphics
		private Graphics mOffScreenGraphics;
		// user font for false bold.
		private Font mMyFont;
		// used for black Text
		private Brush mBlackBrush;
		// used for white Text shade.
		private Brush mWhiteBrush;
		// holds the line size.
		private SizeF strSize;

		// deals with the animation process.
		private System.Windows.Forms.Timer timerAnimation;
		// used to mark the user left the screen.
		private System.Windows.Forms.Timer FrmUsertimer;

        /// <summary>
        /// Graphics of the form itself, made once in the constructor. Every frame is copied onto it
        /// from mOffScreenBmp, so painting never needs the PaintEventArgs.
        /// </summary>
        private System.Drawing.Graphics formGraphics;
        /// <summary>
        /// Background picture drawn behind the map on every paint and under the two buttons' images
        /// when their focus changes.
        /// </summary>
        private System.Drawing.Image m_BackgroungBmp;

		// used with if imagery form called from main menu
		private bool IsCountryFromWeatherForm;
		// panel for displaying update screen
		private Panel pnlWeatherInfo;

		// timer for showing the download panel before doing the 
		// downloading.
		private System.Windows.Forms.Timer DownloadTimer;
		
		// Code of the Country that'll show in Imagery
		private string InCountryIsoCode;
		private System.Windows.Forms.MenuItem mitHelp;
		/// <summary>
		/// Label inside pnlWeatherInfo that carries the download message.
		/// </summary>
		private ImageLabel ilDownloadInfo;
		private string strCountryStateOnScreen = null;
		/// <summary>
		/// False means the next paint is the first since the form was entered, changed or updated,
		/// and that paint calls GlobalFunctions.SendDestroyMessage before drawing.
		/// </summary>
		private bool bHaveBeenInPaint = false;
		/// <summary>
		/// Image URLs from the last server response, reversed so that index 0 is downloaded first
		/// into slot 0.
		/// </summary>
		private ArrayList UrlList;
		/// <summary>
		/// Country, state and map type to put back if an update fails. They are taken on load,
		/// before the map-selection dialog and after each successful UpdateAllImageryData.
		/// </summary>
		private string mOldCountryCode;
		private string mOldState;
		private ImageLabel ilTitle;
		private ImageLabel ilHeader;
		private ImageLabel ilUpdate;
		private ImageLabel ilChangeMap;
		private string mOldMapType;
		/// <summary>
		/// Marker shown only when maps are held and the last update is more than 12 hours old.
		/// </summary>
		private ImageLabel ilOld;
		/// <summary>
		/// Zero-width label created only by the portrait layout; it holds the focus and forwards
		/// keys to the form's key handler, and it stays null in landscape.
		/// </summary>
		private ImageLabelControl.ImageLabel txtForFocus;

		/// <summary>
		/// Shared handler for About, Help and Home Screen, built in InitializeStrings.
		/// </summary>
		private MenuHandler menuHandler;
		#endregion

		#region "Getter for all contants depending on Landscape/Portrait"

		// get value specific for this orientation
		private  static int GetPortValue(eImageryConstants inConstant)
		{
			// Portrait table: a 240x266 screen, a full map of 440x297, a 240x160 fitted map drawn
			// at (0,63), pan steps of 33 and 29 pixels and five maps. Any constant not listed,
			// such as the Imagery and jpg members used only for file names, yields -1.
			int retVal = -1;
			switch (inConstant) 
			{
				case eImageryConstants.ActualMapXcenter:
					retVal = 132;
					break;
				case eImageryConstants.ActualMapYcenter:
					retVal = 58;
					break;
				case eImageryConstants.ScreenWidth:
					retVal = 240;
					break;
				case eImageryConstants.ScreenHeight:
					retVal = 266;
					break;
				case eImageryConstants.MaxAnimationMaps:
					retVal = 5;
					break;
				case eImageryConstants.ActualSizeWidth:
					retVal = 440;
					break;
				case eImageryConstants.ActualSizeHeight:
					retVal = 297;
					break;
				case eImageryConstants.FitToScreenMapWidth:
					retVal = 240;
					break;
				case eImageryConstants.FitToScreenMapHeight:
					retVal = 160;
					break;
				case eImageryConstants.FitToScreenMapX:
					retVal = 0;
					break;
				case eImageryConstants.FitToScreenMapY:
					retVal = 63;
					break;
				case eImageryConstants.HorizontalStep:
					retVal = 33;
					break;
				case eImageryConstants.VerticalStep:
					retVal = 29;
					break;
				case eImageryConstants.UpdateFitToScreen:
					retVal = 60;
					break;
				default:
					break;
			}
			return retVal;
		}

		// get value specific for this orientation
		private static int GetLandValue(eImageryConstants inConstant)
		{
			// Landscape table: the same map size, steps and five-map limit as portrait, but a
			// 320x185 screen and a 238x156 fitted map drawn at (39,28).
			int retVal = -1;
			switch (inConstant) 
			{
		
				case eImageryConstants.ActualMapXcenter:
					retVal = 132;
					break;
				case eImageryConstants.ActualMapYcenter:
					retVal = 58;
					break;
				case eImageryConstants.ScreenWidth:
					retVal = 320;
					break;
				case eImageryConstants.ScreenHeight:
					retVal = 185;
					break;
				case eImageryConstants.MaxAnimationMaps:
					retVal = 5;
					break;
				case eImageryConstants.ActualSizeWidth:
					retVal = 440;
					break;
				case eImageryConstants.ActualSizeHeight:
					retVal = 297;
					break;
				case eImageryConstants.FitToScreenMapWidth:
					retVal = 238;
					break;
				case eImageryConstants.FitToScreenMapHeight:
					retVal = 156;
					break;
				case eImageryConstants.FitToScreenMapX:
					retVal = 39;
					break;
				case eImageryConstants.FitToScreenMapY:
					retVal = 28;
					break;
				case eImageryConstants.HorizontalStep:
					retVal = 33;
					break;
				case eImageryConstants.VerticalStep:
					retVal = 29;
					break;
				case eImageryConstants.UpdateFitToScreen:
					retVal = 60;
					break;
				default:
					break;
			}
			return retVal;
		}

		// get values according to this orientation
		private int this [eImageryConstants inConstant]
		{
			get
			{
				int retVal = -1;
				// Orientation is read on every access, so each value follows
				// StaticStuff.IsPortrait at the moment of the call.
				if(StaticStuff.IsPortrait)
				{
					retVal = GetPortValue(inConstant);
				}
				else
				{
					retVal = GetLandValue(inConstant);
				}
				return retVal;
			}
		}

		/// <summary>
		/// Get the zoomed part of the map around the map center, kept inside the map.
		/// </summary>
		/// <returns>the rectangle of the map part to display</returns>
		public Rectangle GetRectangleFromMapXandMapY()
		{
			// Clamps the map centre stored in the globals so that a screen-sized window around it
			// stays inside the map, writes the clamped values back, and returns that window.
			// Portrait example: maxX = 440 - 240/2 = 320 and minX = 120, so a stored X of 400
			// becomes 320 and the window runs from X 200 to the right edge 440. Vertically maxY =
			// 297 - 133 = 164 and minY = 133.
			int maxX = this[eImageryConstants.ActualSizeWidth] - this[eImageryConstants.ScreenWidth] / 2;
			if(GlobalFunctions.GetGlobals().PrImageryMapX > maxX)
			{
				GlobalFunctions.GetGlobals().PrImageryMapX = maxX;
			}
			int minX = this[eImageryConstants.ScreenWidth] / 2;
			if(GlobalFunctions.GetGlobals().PrImageryMapX < minX)
			{
				GlobalFunctions.GetGlobals().PrImageryMapX = minX;
			}
			int maxY = this[eImageryConstants.ActualSizeHeight] - this[eImageryConstants.ScreenHeight] / 2;
			if(GlobalFunctions.GetGlobals().PrImageryMapY > maxY)
			{
				GlobalFunctions.GetGlobals().PrImageryMapY = maxY;
			}
			int minY = this[eImageryConstants.ScreenHeight] / 2;
			if(GlobalFunctions.GetGlobals().PrImageryMapY < minY)
			{
				GlobalFunctions.GetGlobals().PrImageryMapY = minY;
			}
			// Halves use integer division: with the landscape height 185 the half is 92, so the
			// top is the centre minus 92.
			return new Rectangle(GlobalFunctions.GetGlobals().PrImageryMapX - this[eImageryConstants.ScreenWidth] / 2,
				GlobalFunctions.GetGlobals().PrImageryMapY - this[eImageryConstants.ScreenHeight] / 2,
				this[eImageryConstants.ScreenWidth], this[eImageryConstants.ScreenHeight]);
		}
		#endregion
		
		#region "Default and Initialization"

		/// <summary>
		/// default ctor
		/// </summary>
		/// <param name="parentForm">parentForm</param>
		/// <param name="DoImageryWeatherLogic">imagery form to show weather</param>
		/// <param name="InCountryIsoCode">code of the country to show</param>
		public frmImageryWeather(Form parentForm, bool DoImageryWeatherLogic  , string InCountryIsoCode )
		{
			//
			// Required for Windows Form Designer support
			//
			if(StaticStuff.IsPortrait)
			{
				// The layout is built first because InitializeStrings and InitializeStaticImages
				// write to the controls it creates.
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}

			// init private fields:
					
			mMyFont = new System.Drawing.Font("Tahoma", 12, System.Drawing.FontStyle.Bold);
			mBlackBrush = new SolidBrush(System.Drawing.Color.Black);
			mWhiteBrush = new SolidBrush(System.Drawing.Color.White);

			// Destination of the zoomed view: the whole screen, the same size as mOffScreenBmp.
			mScreenRect = new Rectangle(0, 0, this[eImageryConstants.ScreenWidth], this[eImageryConstants.ScreenHeight]);

			// Source of the fitted view: the whole map image, which DrawImage scales down into
			// mFitToScreenMapRect.
			mActualSizeFullRect = new Rectangle(0, 0, this[eImageryConstants.ActualSizeWidth], this[eImageryConstants.ActualSizeHeight]);

			mFitToScreenMapRect = new Rectangle(this[eImageryConstants.FitToScreenMapX], this[eImageryConstants.FitToScreenMapY], 
				this[eImageryConstants.FitToScreenMapWidth], this[eImageryConstants.FitToScreenMapHeight] );


			mUpdateFormFitToScrenRect = new Rectangle(0, 0, this[eImageryConstants.ScreenWidth],
				this[eImageryConstants.UpdateFitToScreen]);

			// init form graphics
			formGraphics = this.CreateGraphics();
			// Off-screen frame the size of the screen. Each paint composes the background and the
			// map here before one copy to formGraphics.
			mOffScreenBmp = new Bitmap(this[eImageryConstants.ScreenWidth], this[eImageryConstants.ScreenHeight]);	
			mOffScreenGraphics = Graphics.FromImage(mOffScreenBmp);
 
			InitializeStrings();
 
			InitializeStaticImages();

			// ilChangeMap is focused first; on load the portrait txtForFocus takes the focus
			// afterwards.
			ilChangeMap.Focus();

			//store values
			IsCountryFromWeatherForm = DoImageryWeatherLogic;
			this.InCountryIsoCode = InCountryIsoCode;
			mParentForm = parentForm;
			// The panel covers the whole screen in either orientation, replacing the 240x266 size
			// that both layouts set.
			pnlWeatherInfo.Size = new Size(this[eImageryConstants.ScreenWidth], this[eImageryConstants.ScreenHeight]);

			// Background color
			this.BackColor = GlobalFunctions.Background_RGB;
		}
		/// <summary>
		/// Init static bitmaps
		/// </summary>
		private void InitializeStaticImages()
		{
			// OnPaintBackground, the paint routine and the button focus handlers all draw this
			// bitmap.
			m_BackgroungBmp = StaticStuff.CreateBmp( BriroLixLogic.General.GlobalFunctions.AssemblyPath + "/Resources/WeatherMap.jpg");

            // ilHeader gets its own bitmap copy of the background rather than the shared instance.
            ilHeader.BackGroundImage = new Bitmap(m_BackgroungBmp, m_BackgroungBmp.Size);

            ilUpdate.BackGroundImage = StaticStuff.getImage(eImages.Button_Small);
            ilChangeMap.BackGroundImage = StaticStuff.getImage(eImages.Button_Small);
		}
		/// <summary>
		/// Init the menu handler and all strings from resource file
		/// </summary>
		private void InitializeStrings()
		{
            // The About, Help and Home Screen handlers call into this object, so it must exist
            // before any of those menu items is clicked.
            menuHandler = new MenuHandler(this, "WeatherMap");
			// These texts replace the placeholder names that the layout methods set.
			this.Text = GlobalFunctions.GetResourceString("strWorldMate");

			mitServices.Text = GlobalFunctions.GetResourceString("strServices");
			mitOptions.Text = GlobalFunctions.GetResourceString("strMenu");
			mitUpdate.Text = GlobalFunctions.GetResourceString("strUpdate");
			mitChangeMap.Text = GlobalFunctions.GetResourceString("strChangeMap");
			mitPlayPause.Text = GlobalFunctions.GetResourceString("strPlayPause");
			mitZoom.Text = GlobalFunctions.GetResourceString("strZoom");
			mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
			mitAbout.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");
			ilTitle.Text = GlobalFunctions.GetResourceString("strSatelliteImagery");
			ilChangeMap.Text = GlobalFunctions.GetResourceString("strChangeMap");
			ilUpdate.Text = GlobalFunctions.GetResourceString("strUpdate");
		}
		#endregion

		#region Misc
		/// <summary>
		/// Clean resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
			if( disposing )
			{
				// Releases the GDI objects that the constructor created.
				formGraphics.Dispose();
				mOffScreenGraphics.Dispose();
				mOffScreenBmp.Dispose();
				mMyFont.Dispose();
				mBlackBrush.Dispose();
				mWhiteBrush.Dispose();
			}
		}		
		/// <summary>
		/// Landscape layout
		/// </summary>
		private void InitializeComponentLand()
		{
			// Landscape layout: the title and both buttons start hidden, and every line in this
			// form that shows them checks for portrait first, so landscape works through the menu.
			// The header runs across the top, and no txtForFocus is created.
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitOptions = new System.Windows.Forms.MenuItem();
			this.mitUpdate = new System.Windows.Forms.MenuItem();
			this.mitChangeMap = new System.Windows.Forms.MenuItem();
			this.mitPlayPause = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitAbout = new System.Windows.Forms.MenuItem();
			this.timerAnimation = new System.Windows.Forms.Timer();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.pnlWeatherInfo = new System.Windows.Forms.Panel();
			this.ilDownloadInfo = new ImageLabelControl.ImageLabel();
			this.DownloadTimer = new System.Windows.Forms.Timer();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.ilHeader = new ImageLabelControl.ImageLabel();
			this.ilUpdate = new ImageLabelControl.ImageLabel();
			this.ilChangeMap = new ImageLabelControl.ImageLabel();
			this.ilOld = new ImageLabelControl.ImageLabel();
			this.mitZoom = new System.Windows.Forms.MenuItem();
			this.mitSeparator = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitServices);
			this.mainMenu1.MenuItems.Add(this.mitOptions);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitOptions
			// 
			this.mitOptions.MenuItems.Add(this.mitUpdate);
			this.mitOptions.MenuItems.Add(this.mitChangeMap);
			this.mitOptions.MenuItems.Add(this.mitPlayPause);
			this.mitOptions.MenuItems.Add(this.mitZoom);
			this.mitOptions.MenuItems.Add(this.mitSeparator);
			this.mitOptions.MenuItems.Add(this.mitHomeScreen);
			this.mitOptions.MenuItems.Add(this.mitHelp);
			this.mitOptions.MenuItems.Add(this.mitAbout);
			this.mitOptions.Text = "mitOptions";
			// 
			// mitUpdate
			// 
			this.mitUpdate.Text = "mitUpdate";
			this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
			// 
			// mitChangeMap
			// 
			this.mitChangeMap.Text = "mitChangeMap";
			this.mitChangeMap.Click += new System.EventHandler(this.mitChangeMap_Click);
			// 
			// mitPlayPause
			// 
			this.mitPlayPause.Text = "mitPlayPause";
			this.mitPlayPause.Click += new System.EventHandler(this.mitPlayPause_Click);
			// 
			// mitZoom
			// 
			this.mitZoom.Text = "mitZoom";
			this.mitZoom.Click += new System.EventHandler(this.mitZoom_Click);
			// 
			// mitSeparator
			// 
			this.mitSeparator.Text = "-";
			// 
			// mitHomeScreen
			// 
			this.mitHomeScreen.Text = "mitHomeScreen";
			this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitAbout
			// 
			this.mitAbout.Text = "mitAbout";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 500;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// pnlWeatherInfo
			// 
			this.pnlWeatherInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.pnlWeatherInfo.Controls.Add(this.ilDownloadInfo);
			this.pnlWeatherInfo.Location = new System.Drawing.Point(0, 0);
			this.pnlWeatherInfo.Size = new System.Drawing.Size(240, 266);
			this.pnlWeatherInfo.Visible = false;
			// 
			// ilDownloadInfo
			// 
			this.ilDownloadInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(212)), ((System.Byte)(102)));
			this.ilDownloadInfo.BackGroundImage = null;
			this.ilDownloadInfo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDownloadInfo.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilDownloadInfo.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilDownloadInfo.Location = new System.Drawing.Point(0, 0);
			this.ilDownloadInfo.Multiline = false;
			this.ilDownloadInfo.Size = new System.Drawing.Size(240, 62);
			this.ilDownloadInfo.Text = " sddsdssdds";
			this.ilDownloadInfo.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// DownloadTimer
			// 
			this.DownloadTimer.Interval = 300;
			this.DownloadTimer.Tick += new System.EventHandler(this.DownloadTimer_Tick);
			// 
			// ilTitle
			// 
			this.ilTitle.BackColor = System.Drawing.Color.White;
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(0, 0);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(240, 28);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.Visible = false;
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilHeader
			// 
			this.ilHeader.BackColor = System.Drawing.Color.White;
			this.ilHeader.BackGroundImage = null;
			this.ilHeader.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilHeader.Enabled = false;
			this.ilHeader.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilHeader.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilHeader.Location = new System.Drawing.Point(5, 0);
			this.ilHeader.Multiline = false;
			this.ilHeader.Size = new System.Drawing.Size(314, 23);
			this.ilHeader.Text = "ilHeader";
			this.ilHeader.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUpdate
			// 
			this.ilUpdate.BackColor = System.Drawing.Color.White;
			this.ilUpdate.BackGroundImage = null;
			this.ilUpdate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUpdate.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilUpdate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilUpdate.Location = new System.Drawing.Point(8, 229);
			this.ilUpdate.Multiline = false;
			this.ilUpdate.Size = new System.Drawing.Size(88, 31);
			this.ilUpdate.Text = "ilUpdate";
			this.ilUpdate.Visible = false;
			this.ilUpdate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// The focus handlers swap the button image between its normal and focused versions.
			this.ilUpdate.LostFocus += new System.EventHandler(this.ilUpdate_LostFocus);
			this.ilUpdate.GotFocus += new System.EventHandler(this.ilUpdate_GotFocus);
			this.ilUpdate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ilUpdate_KeyPress);
			this.ilUpdate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilUpdate_KeyDown);
			// 
			// ilChangeMap
			// 
			this.ilChangeMap.BackColor = System.Drawing.Color.White;
			this.ilChangeMap.BackGroundImage = null;
			this.ilChangeMap.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilChangeMap.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilChangeMap.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilChangeMap.Location = new System.Drawing.Point(103, 229);
			this.ilChangeMap.Multiline = false;
			this.ilChangeMap.Size = new System.Drawing.Size(128, 31);
			this.ilChangeMap.Text = "ilChangeMap";
			this.ilChangeMap.Visible = false;
			this.ilChangeMap.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilChangeMap.LostFocus += new System.EventHandler(this.ilChangeMap_LostFocus);
			this.ilChangeMap.GotFocus += new System.EventHandler(this.ilChangeMap_GotFocus);
			this.ilChangeMap.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ilChangeMap_KeyPress);
			this.ilChangeMap.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilChangeMap_KeyDown);
			// 
			// ilOld
			// 
			this.ilOld.BackGroundImage = null;
			this.ilOld.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOld.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilOld.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOld.Location = new System.Drawing.Point(215, 30);
			this.ilOld.Multiline = false;
			this.ilOld.Size = new System.Drawing.Size(63, 18);
			this.ilOld.Text = "ilOld";
			this.ilOld.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOld.Enabled = false;
			// 
			// frmImageryWeather
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.ilChangeMap);
			this.Controls.Add(this.ilUpdate);
			this.Controls.Add(this.ilHeader);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.pnlWeatherInfo);
			this.Controls.Add(this.ilOld);
			this.Menu = this.mainMenu1;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmImageryWeather_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmImageryWeather_KeyDown);
			this.Load += new System.EventHandler(this.frmImageryWeather_Load);

		}
		/// <summary>
		/// Portrait layout: the title, header and both buttons are visible. The buttons and
		/// txtForFocus get PreviewKeyDown so that arrow keys reach their KeyDown handlers.
		/// </summary>
		private void InitializeComponentPort()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitOptions = new System.Windows.Forms.MenuItem();
			this.mitUpdate = new System.Windows.Forms.MenuItem();
			this.mitChangeMap = new System.Windows.Forms.MenuItem();
			this.mitPlayPause = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitAbout = new System.Windows.Forms.MenuItem();
			this.timerAnimation = new System.Windows.Forms.Timer();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.pnlWeatherInfo = new System.Windows.Forms.Panel();
			this.ilDownloadInfo = new ImageLabelControl.ImageLabel();
			this.DownloadTimer = new System.Windows.Forms.Timer();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			this.ilHeader = new ImageLabelControl.ImageLabel();
			this.ilUpdate = new ImageLabelControl.ImageLabel();
			this.ilChangeMap = new ImageLabelControl.ImageLabel();
			this.ilOld = new ImageLabelControl.ImageLabel();
			this.txtForFocus = new ImageLabelControl.ImageLabel();
			this.mitZoom = new System.Windows.Forms.MenuItem();
			this.mitSeparator = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mitServices);
			this.mainMenu1.MenuItems.Add(this.mitOptions);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitOptions
			// 
			this.mitOptions.MenuItems.Add(this.mitUpdate);
			this.mitOptions.MenuItems.Add(this.mitChangeMap);
			this.mitOptions.MenuItems.Add(this.mitPlayPause);
			this.mitOptions.MenuItems.Add(this.mitZoom);
			this.mitOptions.MenuItems.Add(this.mitSeparator);
			this.mitOptions.MenuItems.Add(this.mitHomeScreen);
			this.mitOptions.MenuItems.Add(this.mitHelp);
			this.mitOptions.MenuItems.Add(this.mitAbout);
			this.mitOptions.Text = "mitOptions";
			// 
			// mitUpdate
			// 
			this.mitUpdate.Text = "mitUpdate";
			this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
			// 
			// mitChangeMap
			// 
			this.mitChangeMap.Text = "mitChangeMap";
			this.mitChangeMap.Click += new System.EventHandler(this.mitChangeMap_Click);
			// 
			// mitPlayPause
			// 
			this.mitPlayPause.Text = "mitPlayPause";
			this.mitPlayPause.Click += new System.EventHandler(this.mitPlayPause_Click);
			// 
			// mitZoom
			// 
			this.mitZoom.Text = "mitZoom";
			this.mitZoom.Click += new System.EventHandler(this.mitZoom_Click);
			// 
			// mitSeparator
			// 
			this.mitSeparator.Text = "-";
			// 
			// mitHomeScreen
			// 
			this.mitHomeScreen.Text = "mitHomeScreen";
			this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
			// 
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitAbout
			// 
			this.mitAbout.Text = "mitAbout";
			this.mitAbout.Click += new System.EventHandler(this.mitAbout_Click);
			// 
			// timerAnimation
			// 
			this.timerAnimation.Interval = 500;
			this.timerAnimation.Tick += new System.EventHandler(this.timerAnimation_Tick);
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// pnlWeatherInfo
			// 
			this.pnlWeatherInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.pnlWeatherInfo.Controls.Add(this.ilDownloadInfo);
			this.pnlWeatherInfo.Location = new System.Drawing.Point(0, 0);
			this.pnlWeatherInfo.Size = new System.Drawing.Size(240, 266);
			this.pnlWeatherInfo.Visible = false;
			// 
			// ilDownloadInfo
			// 
			this.ilDownloadInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(253)), ((System.Byte)(212)), ((System.Byte)(102)));
			this.ilDownloadInfo.BackGroundImage = null;
			this.ilDownloadInfo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDownloadInfo.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold );
			this.ilDownloadInfo.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilDownloadInfo.Location = new System.Drawing.Point(0, 0);
			this.ilDownloadInfo.Multiline = false;
			this.ilDownloadInfo.Size = new System.Drawing.Size(240, 62);
			this.ilDownloadInfo.Text = " sddsdssdds";
			this.ilDownloadInfo.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// DownloadTimer
			// 
			this.DownloadTimer.Interval = 300;
			this.DownloadTimer.Tick += new System.EventHandler(this.DownloadTimer_Tick);
			// 
			// ilTitle
			// 
			this.ilTitle.BackColor = System.Drawing.Color.White;
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.Enabled = false;
			this.ilTitle.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 3);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilHeader
			// 
			this.ilHeader.BackColor = System.Drawing.Color.White;
			this.ilHeader.BackGroundImage = null;
			this.ilHeader.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilHeader.Enabled = false;
			this.ilHeader.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilHeader.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilHeader.Location = new System.Drawing.Point(5, 26);
			this.ilHeader.Multiline = false;
			this.ilHeader.Size = new System.Drawing.Size(230, 36);
			this.ilHeader.Text = "ilHeader";
			this.ilHeader.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilUpdate
			// 
			this.ilUpdate.BackColor = System.Drawing.Color.White;
			this.ilUpdate.BackGroundImage = null;
			this.ilUpdate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilUpdate.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilUpdate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilUpdate.Location = new System.Drawing.Point(8, 229);
			this.ilUpdate.Multiline = false;
			this.ilUpdate.Size = new System.Drawing.Size(79, 31);
			this.ilUpdate.Text = "ilUpdate";
			this.ilUpdate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilUpdate.LostFocus += new System.EventHandler(this.ilUpdate_LostFocus);
			this.ilUpdate.GotFocus += new System.EventHandler(this.ilUpdate_GotFocus);
			this.ilUpdate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ilUpdate_KeyPress);
			this.ilUpdate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilUpdate_KeyDown);
			this.ilUpdate.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ImageLabel_PreviewKeyDown);
			// 
			// ilChangeMap
			// 
			this.ilChangeMap.BackColor = System.Drawing.Color.White;
			this.ilChangeMap.BackGroundImage = null;
			this.ilChangeMap.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilChangeMap.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilChangeMap.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilChangeMap.Location = new System.Drawing.Point(103, 229);
			this.ilChangeMap.Multiline = false;
			this.ilChangeMap.Size = new System.Drawing.Size(128, 31);
			this.ilChangeMap.Text = "ilChangeMap";
			this.ilChangeMap.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilChangeMap.LostFocus += new System.EventHandler(this.ilChangeMap_LostFocus);
			this.ilChangeMap.GotFocus += new System.EventHandler(this.ilChangeMap_GotFocus);
			this.ilChangeMap.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ilChangeMap_KeyPress);
			this.ilChangeMap.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilChangeMap_KeyDown);
			this.ilChangeMap.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ImageLabel_PreviewKeyDown);
			// 
			// ilOld
			// 
			this.ilOld.BackGroundImage = null;
			this.ilOld.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilOld.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
			this.ilOld.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilOld.Location = new System.Drawing.Point(175, 66);
			this.ilOld.Multiline = false;
			this.ilOld.Size = new System.Drawing.Size(63, 18);
			this.ilOld.Text = "ilOld";
			this.ilOld.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilOld.Enabled = false;
			// 
			// txtForFocus
			// 
			this.txtForFocus.Location = new System.Drawing.Point(80, 8);
			// A width of zero keeps this focus holder out of sight.
			this.txtForFocus.Size = new System.Drawing.Size(0, 24);
			this.txtForFocus.Text = "txtForFocus";
			this.txtForFocus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtForFocus_KeyDown);
			this.txtForFocus.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ImageLabel_PreviewKeyDown);
			// 
			// frmImageryWeather
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.ilTitle);
			this.Controls.Add(this.ilHeader);
			this.Controls.Add(this.txtForFocus);
			this.Controls.Add(this.ilUpdate);
			this.Controls.Add(this.ilChangeMap);
			this.Controls.Add(this.pnlWeatherInfo);
			this.Controls.Add(this.ilOld);
			this.Menu = this.mainMenu1;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmImageryWeather_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmImageryWeather_KeyDown);
			this.Load += new System.EventHandler(this.frmImageryWeather_Load);
		}
		
		/// <summary>
		/// Paint background data from resource image
		/// </summary>
		/// <param name="e">Data for Painting ineraction</param>

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Stretches the whole background bitmap over the client area, whatever size the form
			// has.
			base.OnPaintBackground (e);
			e.Graphics.DrawImage(this.m_BackgroungBmp, this.ClientRectangle , 
				new System.Drawing.Rectangle(0, 0, this.m_BackgroungBmp.Width, this.m_BackgroungBmp.Height),GraphicsUnit.Pixel);
		}
		
		/// <summary>
		/// Paint screen
		/// </summary>
		/// <param name="e">Interaction data for Painting</param>

		protected override void OnPaint(PaintEventArgs e)
		{
			// Every drawing step goes through frmImageryWeather_Paint and formGraphics, which
			// ignore these arguments; that is why other methods call the paint routine with nulls.
			frmImageryWeather_Paint(this, e);
		}
		#endregion

		#region Events and Work
	
		#region Load Event

		/// <summary>
		/// On load update with data and code from logic DLL
		/// </summary>
		/// <param name="sender">sender of even </param>
		/// <param name="e">data for event</param>
		
		private void frmImageryWeather_Load(object sender, System.EventArgs e)
		{
			// show first-imagery form if needed
			if( GlobalFunctions.GetGlobals().PrImageryFirstIn )
			{
				// First-run hint: it is shown once, then the flag is cleared and persisted. A
				// failure to persist is ignored, so the hint may appear again next time.
				MessageBox.Show( GlobalFunctions.GetResourceString("strFirstImageryIn"), 
					GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				this.Focus();
				
				try
				{
					GlobalFunctions.GetGlobals().PrImageryFirstIn = false;
					GlobalXmlFunctions.WriteGlobalEntity();
				}
				catch
				{
				}
			}
			
			// Everything below runs in one try whose catch discards the exception, so a failure
			// leaves the form in whatever state it had reached.
			try
			{
				// if parent is not null (working from main form)
				if(this.mParentForm != null )
				{
					// The opener is hidden while this form is up and shown again in
					// frmImageryWeather_Closing.
					mParentForm.Hide();
				}

				// set current form and displayed form
				GlobalFunctions.currentForm = this;
				mLastUpdateDate = GlobalFunctions.GetGlobals().PrImageryLastUpdateDate;
				mMapName = GlobalFunctions.GetGlobals().PrImageryMapName;
				// Snapshot for UpdateAllDataAndUIAfterFail, taken before the branch below can
				// change the country.
				mOldCountryCode = GlobalFunctions.GetGlobals().PrImageryCountry;
				mOldState = GlobalFunctions.GetGlobals().PrImageryState;
				mOldMapType = GlobalFunctions.GetGlobals().PrImageryMapType;
				// Initial pan window, taken from the stored and clamped map centre.
				mActualSizeZoomRect = GetRectangleFromMapXandMapY();
				// Starts the one-shot timer that records this form as the last one.
				FrmUsertimer.Enabled = true;

				// When the form is opened for a given country, that country is compared with the
				// stored imagery country, and a mismatch asks the user whether to switch.
				if( IsCountryFromWeatherForm )
				{
					// check if there's images to show
					if( GlobalFunctions.GetGlobals().PrImageryCountry != InCountryIsoCode )
					{
						// show message to user.
						string strAnswer = GlobalFunctions.GetResourceString("strNoAvailableMap");
						frmYesNoAlert frm = new frmYesNoAlert(this, strAnswer);
						frm.ShowDialog();
						// put the new country instead.
						if(frm.IsYesClick)
						{
							GlobalFunctions.GetGlobals().PrImageryCountry = InCountryIsoCode;
							// Any country other than US gets map type irsat; US keeps the stored
							// type.
							if(InCountryIsoCode !="US")
							{
								GlobalFunctions.GetGlobals().PrImageryMapType = "irsat";
							}
							// The choice is persisted before the update starts. The update only
							// arms DownloadTimer, so the download happens after Load has returned,
							// and this path does not read the files.
							GlobalXmlFunctions.WriteGlobalEntity();
							// update data from Sam server.
							UpdateWeatherImagesMapFromSam();
						}
						else
						{
							LoadImagesFromFiles();
						}
						frm.Dispose();

					}
					else
					{
						LoadImagesFromFiles();
					}
				}
				else
				{
					LoadImagesFromFiles();
				}

				// set visible old button
				ilOld.Visible = ((GlobalFunctions.mMapsArray.Count > 0) && (mLastUpdateDate.AddHours(12) < DateTime.UtcNow ) );
				// Counts entries in the shared array, not valid images; 1x1 placeholders count as
				// entries.
				if(GlobalFunctions.mMapsArray.Count == 0)
				{
					// no maps available
					string strMessage = GlobalFunctions.GetResourceString("strSelectedMapNotAvailable");
					MessageBox.Show(strMessage, 
						GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					this.Focus();
				}

				

				// get animate flag
				mAnimate = GlobalFunctions.GetGlobals().PrImageryIsAnimated;

				// These fields are read after the branch above. When an update was started there,
				// they still hold the old values until UpdateAllImageryData refreshes them.
				mMapCountry = GlobalFunctions.GetGlobals().PrImageryCountry;
				mMapState = GlobalFunctions.GetGlobals().PrImageryState;
				mMapName = GlobalFunctions.GetGlobals().PrImageryMapName;
				mLastUpdateDate = GlobalFunctions.GetGlobals().PrImageryLastUpdateDate;
				ilHeader.Text = GetMapHeaderText();
				ilOld.Text = GlobalFunctions.GetResourceString("strOld");
			}
			catch(Exception ex)
			{
				string str = ex.Message;
			}
			
			// txtForFocus exists only in portrait, so landscape keeps the focus set in the
			// constructor.
			if(txtForFocus != null)
			{
				txtForFocus.Focus();
			}
		}

		#endregion

		// load images from the files on the device
		private void LoadImagesFromFiles()
		{
			// Fills slots 0 to 4 from Imagery1.jpg to Imagery5.jpg next to the assembly, slot i
			// reading file i+1. The slots must already exist, because assigning an ArrayList index
			// at or beyond Count throws.
			for(int i = 0; i < this[eImageryConstants.MaxAnimationMaps]; i++ )
			{
				int FileNumberForFile = i + 1;
				string strAbsPath = System.IO.Path.Combine(GlobalFunctions.AssemblyPath, eImageryConstants.Imagery.ToString()
					+ FileNumberForFile.ToString() + "." + eImageryConstants.jpg.ToString());
				// The bitmap already in the slot is disposed before it is replaced.
				if(GlobalFunctions.mMapsArray[i] != null)
				{
					((Image)GlobalFunctions.mMapsArray[i]).Dispose();
				}
				try
				{
					// Reading all the bytes first builds the bitmap on a memory stream instead of
					// the open file, so the file can later be deleted or overwritten by a new
					// download.
					GlobalFunctions.mMapsArray[i] = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(strAbsPath)));
				}
				catch(Exception ex)
				{
					string str = ex.Message;
					// A missing or unreadable file becomes a 1x1 placeholder. Paint treats it as
					// no image because its height is under 10, and Play/Pause does not count it as
					// a valid map.
					GlobalFunctions.mMapsArray[i] = new Bitmap(1, 1);
				}
			}
		}
		private void frmImageryWeather_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Both timers stop before the opener comes back.
			LeaveForm();
			if(mParentForm != null)
			{
				mParentForm.Show();
				// Hands the current-form role back to the opener.
				GlobalFunctions.currentForm = mParentForm;
			}
		}
		
		
		
		// paint the form
		private void frmImageryWeather_Paint(object sender, System.Windows.Forms.PaintEventArgs e) 
		{
			// Marks this form as the displayed one on every paint, including direct calls with
			// null arguments.
			GlobalFunctions.currentDisplayedForm = this;
			
			// Only the first paint after bHaveBeenInPaint was cleared sends the destroy message.
			if(!bHaveBeenInPaint)
				GlobalFunctions.SendDestroyMessage();


			// The background is drawn first so that it shows around a fitted map. Then, if the
			// current slot is in range and not null, a slot under 10 pixels tall returns at once.
			// That early return skips the copy to the screen and the animation restart, so the
			// screen keeps the previous frame and bHaveBeenInPaint stays as it was.
			mOffScreenGraphics.DrawImage(this.m_BackgroungBmp, this.ClientRectangle , 
				new System.Drawing.Rectangle(0, 0, this.m_BackgroungBmp.Width, this.m_BackgroungBmp.Height),GraphicsUnit.Pixel);


			// check that the requested image is not null
			if( GlobalFunctions.mMapsArray.Count > mCurrentImageIndex && GlobalFunctions.mMapsArray[mCurrentImageIndex] != null )
			{
				// check if image is not exist (in other words this is the default image)
				if( ((Image)GlobalFunctions.mMapsArray[mCurrentImageIndex]).Height < 10 )
				{
					// do nothing. no image present. This is the only place that prevents bad situations.
					return;
				}
				// draw required part from normal image
				if(mZoomed)
				{
					// Zoomed: the mActualSizeZoomRect window of the full map is copied pixel for
					// pixel onto the whole screen. Drawing errors are swallowed.
					try
					{
						mOffScreenGraphics.DrawImage((Image)GlobalFunctions.mMapsArray[mCurrentImageIndex], 
							mScreenRect,
							mActualSizeZoomRect,
							GraphicsUnit.Pixel); 
					}
					catch{}
				}
				else
				{
					// Not zoomed: the whole 440x297 map is scaled into the fitted rectangle, which
					// is 240x160 at (0,63) in portrait.
					try
					{
						mOffScreenGraphics.DrawImage((Image)GlobalFunctions.mMapsArray[mCurrentImageIndex], 
							mFitToScreenMapRect,
							mActualSizeFullRect,
							GraphicsUnit.Pixel); 
					}
					catch{}
				}

				// draw on screen
				try
				{
					// The finished frame reaches the form in a single copy instead of piece by
					// piece, which avoids visible partial drawing.
					formGraphics.DrawImage(mOffScreenBmp, 0, 0); 
				}
				catch{}
				
				// animation
				if(mAnimate)
				{
					// Because the timer is re-armed on every paint, the animation keeps running
					// after anything that stopped the timer, as long as mAnimate is set.
					timerAnimation.Enabled = true;
				}
			}
			
			// Also reached when the index is past the end of the array or the slot is null.
			bHaveBeenInPaint = true;
		}
		
		// Get Name of country or state ("Israel, Haifa")
		private string GetCountryStateName(string IsoCountryCode)
		{
			// Looks the country up by ISO code and falls back to the code itself when no entity is
			// found, so an unknown code with no state yields just that code.
			CountryEntity CntryEntity = GlobalFunctions.GetCountryByISOCode(IsoCountryCode);
			string countryState = "";
			if( CntryEntity != null )
			{
				// Israel
				countryState += CntryEntity.PrName;
			}
			else
			{
				// Israel
				countryState += IsoCountryCode;
			}
			
			// The state comes from the mMapState field, not from a parameter. It must match on
			// both state code and country code, and only the first match is appended.
			if( mMapState != "" )
			{
				ArrayList stateEntityList = GlobalFunctions.GetStatesArray();
				for (int i = 0; i < stateEntityList.Count; i++)
				{
					if ( ( (StateEntity)stateEntityList[i] ).PrISOCode == mMapState && ( (StateEntity)stateEntityList[i] ).PrCountryCode == IsoCountryCode)
					{
						// Israel, Haifa
						countryState = countryState + ", " + ( (StateEntity)stateEntityList[i] ).PrName;
						break;
					}
				}
			}
			return countryState;
		}
		
		#endregion

		#region Events Handlers

		private void mitServices_Click(object sender, System.EventArgs e)
		{
			// Clearing this flag makes the first paint after the dialog send the destroy message
			// again.
			bHaveBeenInPaint = false;
			// The timers are stopped for the modal dialog and restarted by ReEnterForm.
			LeaveForm();
			frmServices frm = new frmServices(this);
			frm.ShowDialog();
			frm.Dispose();
			ReEnterForm();
		}

		/// <summary>
		/// Special Event for Key events
		/// </summary>
		private void frmImageryWeather_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Arrow keys pan the zoom window by HorizontalStep (33) or VerticalStep (29); a step
			// that would cross an edge snaps to that edge instead. Keys are matched by the name
			// that KeyCode.ToString() returns.
			switch(e.KeyCode.ToString())
			{
					// moving in zoomed state. if zoomed and "abilty to move" not zero - move it.
				case "Right":
					// Portrait trace: at X 150, 150 + 240 + 33 = 423 < 440, so X becomes 183. On
					// the next press 456 is not below 440, so X moves by 440 - 423 = 17 to 200,
					// the right edge.
					if( mZoomed && 
						mActualSizeZoomRect.X + this[eImageryConstants.ScreenWidth] + this[eImageryConstants.HorizontalStep] < this[eImageryConstants.ActualSizeWidth] )
					{
						mActualSizeZoomRect.X += this[eImageryConstants.HorizontalStep];
						frmImageryWeather_Paint(null, null);
					}
					else if( mZoomed )
					{
						int Replacment = this[eImageryConstants.ActualSizeWidth] - ( mActualSizeZoomRect.X + 
							this[eImageryConstants.ScreenWidth] );
						mActualSizeZoomRect.X += Replacment;
						frmImageryWeather_Paint(null, null);
					}
					break;
				case "Left":
					// Left stops at X 0: at X 20, 20 - 33 is not above 0, so X is reduced by its
					// whole value to 0.
					if( mZoomed && 
						(mActualSizeZoomRect.X - this[eImageryConstants.HorizontalStep] > 0 )  )
					{
						mActualSizeZoomRect.X -= this[eImageryConstants.HorizontalStep];
						frmImageryWeather_Paint(null, null);
					}
					else if( mZoomed )
					{
						int Replacment = mActualSizeZoomRect.X;
						mActualSizeZoomRect.X -= Replacment;
						frmImageryWeather_Paint(null, null);
					}
					break;
				case "Up":
					// Up mirrors Left with the vertical step and ends at Y 0.
					if( mZoomed && 
						(mActualSizeZoomRect.Y - this[eImageryConstants.VerticalStep] > 0) )
					{
						mActualSizeZoomRect.Y -= this[eImageryConstants.VerticalStep];
						frmImageryWeather_Paint(null, null);
					}
					else if( mZoomed )
					{
						int Replacment = mActualSizeZoomRect.Y;
						mActualSizeZoomRect.Y -= Replacment;
						frmImageryWeather_Paint(null, null);
					}
					break;
				case "Down":
					if( mZoomed )
					{

						// Portrait trace: at Y 0, 0 + 266 + 29 = 295 < 297, so Y becomes 29. On
						// the next press the sum is 324, so Y moves by 297 - 295 = 2 to 31, the
						// bottom edge.
						if( mActualSizeZoomRect.Y + this[eImageryConstants.ScreenHeight] + this[eImageryConstants.VerticalStep] < this[eImageryConstants.ActualSizeHeight] )
						{
							mActualSizeZoomRect.Y += this[eImageryConstants.VerticalStep];
							frmImageryWeather_Paint(null, null);
						}
						else
						{
							int Replacment = this[eImageryConstants.ActualSizeHeight] - ( mActualSizeZoomRect.Y + 
								this[eImageryConstants.ScreenHeight] );
							mActualSizeZoomRect.Y += Replacment;
							frmImageryWeather_Paint(null, null);
						}
					}
					else
					{
						// When not zoomed, Down moves the focus to the Update button instead of
						// panning.
						ilUpdate.Focus();
					}
					
					break;
				case "Enter":
				case "Return":
					// Enter toggles zoom, the same as the Zoom menu item.
					Zoom();
					break;

				default:
					break;
			}
		}
		
		// animation tick
		private void timerAnimation_Tick(object sender, System.EventArgs e)
		{
			// The timer is off while the next frame is drawn and on again afterwards, even when
			// drawing throws.
			timerAnimation.Enabled = false;
			try
			{
				// The index wraps around the shared array: with 5 entries it goes 0, 1, 2, 3, 4,
				// then back to 0. Placeholder slots are still visited, and for them paint leaves
				// the previous frame on screen.
				if(mCurrentImageIndex < GlobalFunctions.mMapsArray.Count - 1 )
				{
					mCurrentImageIndex++;
				}
				else
				{
					mCurrentImageIndex = 0;
				}
				frmImageryWeather_Paint(null, null);
			}
			catch
			{
			}
			timerAnimation.Enabled = true;
		}
		
		// calls whenever leaving the form
		private void LeaveForm()
		{
			// Clearing this flag makes the next paint send the destroy message again.
			bHaveBeenInPaint = false;
			FrmUsertimer.Enabled = false;
			timerAnimation.Enabled = false;
		}
		
		// calls whenever return to the from.
		private void ReEnterForm()
		{
			FrmUsertimer.Enabled = true;
			// Animation restarts from the persisted flag, not from mAnimate.
			if(GlobalFunctions.GetGlobals().PrImageryIsAnimated)
			{
				timerAnimation.Enabled = true;
			}
		}

		// stop animation -> first map. enable -> play
		private void mitPlayPause_Click(object sender, System.EventArgs e)
		{
			// count the number of valid maps
			int Valid = 0;
			// Valid maps are those taller than 10 pixels, which leaves out the 1x1 placeholders.
			for(int i = 0; i < GlobalFunctions.mMapsArray.Count; i++)
			{
				if( ((Image)GlobalFunctions.mMapsArray[i]).Height > 10 )
				{
					Valid++;
				}
			}

			// Branches on the persisted flag: when it is off, animation starts; when it is on,
			// animation stops and the view returns to the first map. Fewer than two valid maps
			// leave nothing to animate, so the user is asked whether to download a fresh set.
			if(!GlobalFunctions.GetGlobals().PrImageryIsAnimated)
			{
				// need to start animation.
				// check that there're animated maps
				if ( Valid < 2)
				{
					// no animation maps. need to ask the user: to update or not.
					DialogResult UpdateOrNot = MessageBox.Show( GlobalFunctions.GetResourceString("strAnimatedNotAvailable"), 
						GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.YesNo,
						MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					this.Focus();
					if( UpdateOrNot == DialogResult.Yes )
					{
						// This call only arms DownloadTimer, so the flag set to true just below is
						// already stored when the request is built, and the request asks for 5
						// images instead of 1.
						UpdateWeatherImagesMapFromSam();
						// get current images					
						timerAnimation.Enabled = true;
						mAnimate = true;
						GlobalFunctions.GetGlobals().PrImageryIsAnimated = true;
						GlobalXmlFunctions.WriteGlobalEntity();
					}
				}
				else
				{
					// get current images					
					timerAnimation.Enabled = true;
					mAnimate = true;
					GlobalFunctions.GetGlobals().PrImageryIsAnimated = true;
					GlobalXmlFunctions.WriteGlobalEntity();
				}
			}
			else
			{
				// need to stop animation,
				mCurrentImageIndex = 0;
				// Stopping is persisted at once, so ReEnterForm and later loads keep the animation
				// off.
				GlobalFunctions.GetGlobals().PrImageryIsAnimated = false;
				GlobalXmlFunctions.WriteGlobalEntity();
				timerAnimation.Enabled = false;
				mAnimate = false;
			}
			// Repaints at once; after a stop this shows the first map.
			frmImageryWeather_Paint(null ,null );
		}
		
		// tick - means the user left this form =)...
		private void FrmUsertimer_Tick(object sender, System.EventArgs e)
		{
			// Runs once per entry: the timer turns itself off after recording the form, and only
			// LeaveForm, ReEnterForm or Load change it again.
			GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.ImageryWeather);
			FrmUsertimer.Enabled = false;
		}
		
		// update with Geo-Sam
		private void mitUpdate_Click(object sender, System.EventArgs e)
		{
			// Refuses a new update within 15 minutes of the last one. Updated at 10:00 UTC and
			// asked again at 10:10 gives 10:15 > 10:10, so only a message is shown.
			bHaveBeenInPaint = false;
			
			// check last updated
			if(mLastUpdateDate.AddMinutes(15) > DateTime.UtcNow)
			{
				string strMessage = GlobalFunctions.GetResourceString("strMapUpToDate");
				MessageBox.Show(strMessage,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.Focus();
				return;
			}

			UpdateWeatherImagesMapFromSam();
		}
		
		// Main function that starts all - meaning updating with SAM
		private void UpdateWeatherImagesMapFromSam()
		{
			// show the downloading  screen.
			ShowDownloadPanel(true);
			// change txt to downloading 
			ilDownloadInfo.Text = " " + GlobalFunctions.GetResourceString("strDownlodingWeatherMaps");
			// Invalidate queues a repaint, so the panel and its message can be drawn before
			// DownloadTimer fires and StartSamRequestsAndUpdateWeatherMap runs on the UI thread.
			this.Invalidate();
			DownloadTimer.Enabled = true;
		}
		
		// request with GeoSam and download
		private void StartSamRequestsAndUpdateWeatherMap()
		{
			// get current setting (one or 5 maps
			string images = "1";
			// Animated mode asks the server for 5 maps; otherwise it asks for 1.
			bool animated = GlobalFunctions.GetGlobals().PrImageryIsAnimated;
			if (animated)
			{
				images = "5";
			}
			WeatherMapResponse responseParser = new WeatherMapResponse();

			// do buld query
			try
			{
				// Any exception while sending or parsing is reported with the parser's error text,
				// and the old settings are restored.
				string response = GlobalFunctions.BuildAndSendMapWeatherRequest(GlobalFunctions.GetGlobals().PrImageryCountry,
					GlobalFunctions.GetGlobals().PrImageryState, GlobalFunctions.GetGlobals().PrImageryMapType, 
					images);
				responseParser.Parse(response);
			}
			catch
			{
				string strMessage = GlobalFunctions.GetResourceString("strProblemConnecting") + " " + responseParser.ErrorMessages;
				MessageBox.Show(strMessage,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				UpdateAllDataAndUIAfterFail();
				return;
			}
			
			
			if( !responseParser.IsConnectionOK() )
			{
				string strMessage = GlobalFunctions.GetResourceString("strProblemConnecting");
				MessageBox.Show(strMessage,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				UpdateAllDataAndUIAfterFail();
				return;
			}
			
			// A rejected user is shown the server's error. Error codes at or above 0x80001 expire
			// the subscription first.
			if( !responseParser.IsUserLegal() )
			{
				if((int)responseParser.PrErrorCode >= 0x80001 )
				{
					SubscriptionManager.Expire();
				}
				if( GlobalFunctions.currentForm != null)
				{
					
					MessageBox.Show(responseParser.GetSamError(),GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					// When the subscription is now an expired evaluation, the subscription form is
					// shown and the method returns right after it, without calling
					// UpdateAllDataAndUIAfterFail.
					if(SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusEvaluationExpired)
					{
						frmSubscription frmFraud = new frmSubscription(this);
						frmFraud.ShowDialog();
						frmFraud.Dispose();
						return;
					}
				}
				UpdateAllDataAndUIAfterFail();
				return;
			}


			// A subscription notice is only shown as a warning, and the update continues.
			if( responseParser.GetSamSubscriptionMessage() != "" )
			{
				MessageBox.Show(responseParser.GetSamSubscriptionMessage(),GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.Focus();
			}

			// get url list
			if(  (responseParser.PrUrlList == null) || ( responseParser.PrUrlList.Count == 0 ) || 
				( responseParser.PrUrlList.Count == 1 && ((string)responseParser.PrUrlList[0]) == "" )   )
			{
				// No URL list, an empty list, or a single empty URL all count as failure; parser
				// errors are shown only when there are some.
				if( responseParser.ErrorMessages != "" )
				{
					MessageBox.Show(responseParser.ErrorMessages,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
				UpdateAllDataAndUIAfterFail();
				return;
			}
			
			// no errors. 
			if( responseParser.ErrorMessages != "" )
			{
				// When URLs are present, parser errors are shown only as a warning.
				MessageBox.Show(responseParser.ErrorMessages,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				this.Focus();
			}
			UrlList = responseParser.PrUrlList;

			if(UrlList.Count < 1)
			{
				string strMessage = GlobalFunctions.GetResourceString("strProblemConnecting") + " " + responseParser.ErrorMessages;
				MessageBox.Show(strMessage,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				UpdateAllDataAndUIAfterFail();
				return;
			}

			this.Focus();
			// invert order
			UrlList.Reverse(0, UrlList.Count);
			// download first map to view it first. (lowest number = lower prioty)
			try
			{
				// After the reversal, slot 0 receives the last URL of the response, saved under
				// file number 1 with the true flag. If this first download fails, nothing has been
				// deleted yet, slot 0 keeps its bitmap and the old settings are restored.
				GlobalFunctions.mMapsArray[0] = 
					GlobalWeatherFunctions.GetWeatherMapImageFromNet((string)UrlList[0], 1, true);
				
			}
			catch
			{
				// failed. exit here to restore everything back
				if( responseParser.ErrorMessages != "" )
				{
					MessageBox.Show(responseParser.ErrorMessages,GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
				UpdateAllDataAndUIAfterFail();

				return;
			}

			// clean all the other images
			for(int i = 2; i <= this[eImageryConstants.MaxAnimationMaps]; i++)
			{
				// Clears slots 1 to 4 and deletes Imagery2.jpg to Imagery5.jpg, so a shorter
				// response cannot leave maps from the previous set behind. These names must match
				// the ones LoadImagesFromFiles reads.
				string strFileName = System.IO.Path.Combine(GlobalFunctions.AssemblyPath, "Imagery" + i.ToString()  + ".jpg");
				System.IO.FileInfo fi = new System.IO.FileInfo(strFileName);
				if(GlobalFunctions.mMapsArray[i-1] != null)
				{
					((Image)GlobalFunctions.mMapsArray[i-1]).Dispose();
				}
				if( fi.Exists )
				{
					try
					{
						fi.Delete();
					}
					catch{}
				}
				// Each cleared slot holds a 1x1 placeholder until its own download succeeds.
				GlobalFunctions.mMapsArray[i-1] = new Bitmap(1, 1);
			}
			// update all things. 
			UpdateAllImageryData(responseParser.PrMapName, responseParser.PrMapX, responseParser.PrMapY );

			// UpdateAllImageryData has already stored the new settings, so from here on a failure
			// keeps the new map instead of restoring the old one. URL i goes into slot i as file
			// number i+1: with 5 URLs, slots 1 to 4 are filled as files 2 to 5.
			for(int i = 1; i < UrlList.Count; i++)
			{
				try
				{
					int FileNumberForFile = i +1;
					GlobalFunctions.mMapsArray[i] = GlobalWeatherFunctions.GetWeatherMapImageFromNet((string)UrlList[i], FileNumberForFile, false);
				}
				catch
				{
					// A failed download leaves a placeholder in its slot, the remaining URLs are
					// skipped, and the maps received so far are shown.
					GlobalFunctions.mMapsArray[i] = new Bitmap(1, 1);
					ShowDownloadPanel(false);
					GlobalFunctions.WaitCursorOff();

					mActualSizeZoomRect = GetRectangleFromMapXandMapY();
					// On start show the first map - so yes - there is a danger
					// if the first map 'Map1.jpg' was damaged during the 
					// download and you won't see the new map.
					// Solution: start with animation off.
					mCurrentImageIndex = 0;
					bHaveBeenInPaint = false;
					frmImageryWeather_Paint(null, null);
					this.Focus();
					return;
				}				
			}

			GlobalFunctions.WaitCursorOff();
			ShowDownloadPanel(false);
			this.Focus();

			// The pan window is recomputed from the map centre that the server returned.
			mActualSizeZoomRect = GetRectangleFromMapXandMapY();
			// On start show the first map - so yes - there is a danger
			// if the first map 'Map1.jpg' was damaged during the 
			// download and you won't see the new map.
			// Solution: start with animation off.
			mCurrentImageIndex = 0;
			bHaveBeenInPaint = false;
			frmImageryWeather_Paint(null, null);

			// update header
			ilHeader.Text = GetMapHeaderText();
			// Right after an update mLastUpdateDate is the current time, so ilOld becomes hidden.
			ilOld.Visible = ((GlobalFunctions.mMapsArray.Count > 0) && (mLastUpdateDate.AddHours(12) < DateTime.UtcNow ) );
			this.Focus();
		}
	  
		// if an error occurs during the update this function stores back the old data,
		// update the data on the UI and close the panel.
		private void UpdateAllDataAndUIAfterFail()
		{
			// Hides the panel, puts back the snapshot taken in Load, in mitChangeMap_Click or by
			// the last UpdateAllImageryData, and persists it. Map X, Y, name and date are not
			// touched.
			GlobalFunctions.WaitCursorOff();
			ShowDownloadPanel(false);
			
			// restore back values
			GlobalFunctions.GetGlobals().PrImageryCountry = mOldCountryCode;
			GlobalFunctions.GetGlobals().PrImageryState = mOldState;
			GlobalFunctions.GetGlobals().PrImageryMapType = mOldMapType;
			bHaveBeenInPaint = false;
			// On start show the first map - so yes - there is a danger
			// if the first map 'Map1.jpg' was damaged during the 
			// download and you won't see the new map.
			// Solution: start with animation off.
			mCurrentImageIndex = 0;
			this.Focus();
			frmImageryWeather_Paint(null, null);
			GlobalXmlFunctions.WriteGlobalEntity();
		}
		
		// updates all data on the screen and on the backup variables.
		private void UpdateAllImageryData(string InMapName, int inMapX, int inMapY  )
		{
			// keep current data for restoring from failure
			mOldCountryCode = GlobalFunctions.GetGlobals().PrImageryCountry;
			// The country, state and map type just applied become the restore point, so a later
			// failed update returns to this map rather than to the one before.
			mOldState = GlobalFunctions.GetGlobals().PrImageryState;
			mOldMapType = GlobalFunctions.GetGlobals().PrImageryMapType; 
			// set parameters
			GlobalFunctions.GetGlobals().PrImageryMapX = inMapX;
			GlobalFunctions.GetGlobals().PrImageryMapY = inMapY;
			GlobalFunctions.GetGlobals().PrImageryMapName = InMapName;
			GlobalFunctions.GetGlobals().PrImageryLastUpdateDate = DateTime.UtcNow;

			mMapCountry = GlobalFunctions.GetGlobals().PrImageryCountry;
			mMapState = GlobalFunctions.GetGlobals().PrImageryState;
			mMapName = GlobalFunctions.GetGlobals().PrImageryMapName;
			mLastUpdateDate = GlobalFunctions.GetGlobals().PrImageryLastUpdateDate;
			// All values are persisted together before the header is rebuilt.
			GlobalXmlFunctions.WriteGlobalEntity();

			bHaveBeenInPaint = false;

			// update header
			ilHeader.Text = GetMapHeaderText();
		}

		private void mitAbout_Click(object sender, System.EventArgs e)
		{
			// About, Help and Home Screen all stop the timers around the shared menu handler's
			// action and restart them afterwards.
			LeaveForm();
			menuHandler.mitAboutWorldMate_Click(sender, e);
			ReEnterForm();
		}

		private void mitChangeMap_Click(object sender, System.EventArgs e)
		{
			// The timers stay stopped while the map-selection dialog is open.
			LeaveForm();
			// save old values for later use
			mOldCountryCode = GlobalFunctions.GetGlobals().PrImageryCountry;
			mOldState = GlobalFunctions.GetGlobals().PrImageryState;
			mOldMapType = GlobalFunctions.GetGlobals().PrImageryMapType; 
			frmMapSelection frm = new frmMapSelection(this);
			DialogResult result = frm.ShowDialog();
			// The timers restart before the result is handled, whichever button closed the dialog.
			ReEnterForm();
			if( result == DialogResult.Yes )
			{
				// Only a Yes result applies the choice. The animated flag is persisted here;
				// country, state and type are persisted later by the update, or restored and
				// persisted if it fails.
				GlobalFunctions.GetGlobals().PrImageryIsAnimated = frm.PrAnimated;
				GlobalXmlFunctions.WriteGlobalEntity();
				GlobalFunctions.GetGlobals().PrImageryCountry = frm.PrCountryCode;
				GlobalFunctions.GetGlobals().PrImageryState =  frm.PrStateCode;
				GlobalFunctions.GetGlobals().PrImageryMapType =  frm.PrMapType;
				// update with Geo-Sam server
				UpdateWeatherImagesMapFromSam();
			}
			else // user pressed cancel
			{
				// Any other result restores the snapshot and persists it, so the globals go back
				// to their pre-dialog values whatever they hold after the dialog.
				GlobalFunctions.GetGlobals().PrImageryCountry = mOldCountryCode;
				GlobalFunctions.GetGlobals().PrImageryState = mOldState;
				GlobalFunctions.GetGlobals().PrImageryMapType = mOldMapType; 
				GlobalXmlFunctions.WriteGlobalEntity();
			}
			frm.Dispose();
		}

		// calls after calling to download panel.
		private void DownloadTimer_Tick(object sender, System.EventArgs e)
		{
			// Disabled before the request runs, so each update fires the timer only once.
			DownloadTimer.Enabled = false;
			StartSamRequestsAndUpdateWeatherMap();
		}

		// zoom events.
		private void mitZoom_Click(object sender, System.EventArgs e)
		{
			Zoom();
		}

		private void mitHelp_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHelp_Click(sender, e);
			ReEnterForm();
		}

		private void mitHomeScreen_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitHomeScreen_Click(sender, e);
			ReEnterForm();
		}

		private void ilUpdate_GotFocus(object sender, System.EventArgs e)
		{
            // Redraws the background under the button, then lays the focused button image over it
            // with magenta as the transparent colour.
            ilUpdate.SetTransparentImage(m_BackgroungBmp);
            ilUpdate.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Focus), Color.Magenta);
		}

		private void ilUpdate_LostFocus(object sender, System.EventArgs e)
		{
            // Same as the focus handler, but with the normal button image.
            ilUpdate.SetTransparentImage(m_BackgroungBmp);
            ilUpdate.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small), Color.Magenta);
		}

		private void ilChangeMap_LostFocus(object sender, System.EventArgs e)
		{
            ilChangeMap.SetTransparentImage(m_BackgroungBmp);
            ilChangeMap.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small), Color.Magenta);
		}

		private void ilChangeMap_GotFocus(object sender, System.EventArgs e)
		{
            ilChangeMap.SetTransparentImage(m_BackgroungBmp);
            ilChangeMap.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Small_Focus), Color.Magenta);
		}

		// portrait only event
		private void ilUpdate_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		private void ilChangeMap_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		private void ilChangeMap_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Portrait only: Left moves to Update, Up returns the focus to the form, and Enter
			// runs Change Map.
			if(StaticStuff.IsPortrait)
			{
				switch(e.KeyCode)
				{
					case System.Windows.Forms.Keys.Left:
						ilUpdate.Focus();
						break;
					case System.Windows.Forms.Keys.Up:
						this.Focus();
						break;
					case System.Windows.Forms.Keys.Enter:
						mitChangeMap_Click(sender, e);
						break;
				}
			}
		}

		private void ilUpdate_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Portrait only: Right moves to Change Map, Up returns the focus to the form, and
			// Enter runs the same update as the menu, including the 15-minute check.
			if(StaticStuff.IsPortrait)
			{
				switch(e.KeyCode)
				{
					case System.Windows.Forms.Keys.Right:
						ilChangeMap.Focus();
						break;
					case System.Windows.Forms.Keys.Up:
						this.Focus();
						break;
					case System.Windows.Forms.Keys.Enter:
						mitUpdate_Click(sender, e);
						break;
				}
			}
		}

		// the arrows reach the labels' KeyDown as on the phone (not moving the focus)
		private void ImageLabel_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// Keys.Left to Keys.Down are the consecutive values 37 to 40, so this range matches
			// exactly the four arrow keys.
			e.IsInputKey = e.KeyCode >= System.Windows.Forms.Keys.Left && e.KeyCode <= System.Windows.Forms.Keys.Down;
		}

		private void txtForFocus_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Forwards to the form's key handler, so panning and zoom work while the invisible
			// label has the focus.
			if(StaticStuff.IsPortrait)
			{
				frmImageryWeather_KeyDown(sender, e);
			}

		}
		
		private string GetMapHeaderText()
		{
			// The header joins the country (with its state) and the map name. In portrait the
			// result goes through GetTruncatedText with a limit of 35.
			string s = GetCountryStateName(mMapCountry) + ", " + mMapName;
			if (StaticStuff.IsPortrait)
			{
				s = GlobalFunctions.GetTruncatedText(s, 35);
			}
			return s;
		}
		
		private void ShowDownloadPanel(bool inShow)
		{
			// The panel covers the whole form while it is shown. The header, and in portrait the
			// title and buttons, come back only when the panel closes and the view is not zoomed.
			pnlWeatherInfo.Visible = inShow;
			if (StaticStuff.IsPortrait)
			{
				ilTitle.Visible = (!inShow) && (!mZoomed);
				ilUpdate.Visible = (!inShow) && (!mZoomed);
				ilChangeMap.Visible = (!inShow) && (!mZoomed);
			}
			ilHeader.Visible = (!inShow) && (!mZoomed);
		}
		
		private void Zoom()
		{
			// The first-zoom hint appears once, on entering zoom, then the flag is cleared and
			// persisted; a failure to persist is ignored.
			if( !mZoomed && GlobalFunctions.GetGlobals().PrImageryFirstZoom )
			{
				MessageBox.Show(GlobalFunctions.GetResourceString("strNavigateMap"), 
					GlobalFunctions.GetResourceString("strWorldMate") , MessageBoxButtons.OK,
					MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				this.Focus();
				
				try
				{
					GlobalFunctions.GetGlobals().PrImageryFirstZoom = false;
					GlobalXmlFunctions.WriteGlobalEntity();
				}
				catch
				{}
			}
			// The pan window is not reset here, so leaving and re-entering zoom returns to the
			// same spot until a load or update recomputes it.
			mZoomed = !mZoomed;
			if(!mZoomed)
			{
				// repaint from scratch
				bHaveBeenInPaint = false;
			}
			// Zoom takes the whole screen, so the header and, in portrait, the title and buttons
			// are hidden.
			ilHeader.Visible = !mZoomed;
			if (StaticStuff.IsPortrait)
			{
				ilUpdate.Visible = !mZoomed;
				ilChangeMap.Visible = !mZoomed;
				ilTitle.Visible = !mZoomed;
			}
			frmImageryWeather_Paint(null, null);
		}


		#endregion
	}
}
