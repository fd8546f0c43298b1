/*
 * Runs a form where the user picks a recent query or an airline, types a numeric flight number and
 * picks a day from yesterday to two days ahead, then requests that flight's status and shows the
 * result in frmFlightStatusResponse. The constructor builds a portrait or landscape layout, fills
 * the three drop-downs from stored XML data and resource strings, and starts a one-shot timer that
 * records this form in the registry. A successful query is inserted at the top of the
 * recent-queries list, duplicates of it are removed, the list is trimmed and written back, and
 * then the result dialog opens. Every child dialog is wrapped by LeaveForm and ReEnterForm, which
 * detach and reattach the focus handlers and restore focus through the shared LastFocusdControl
 * field. The parent form is hidden on load and shown again on close.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using BriroLixLogic.General;
using BriroLixLogic.DataExchange;
using BriroLixLogic.Entities;

namespace BriroLix
{
	/// <summary>
	/// Flight Status Query recent Form
	/// </summary>
	public class frmFlightStatus : Form
	{
		/// <summary>
		/// Airline entities read from stored XML in InitializeControls; null when nothing is
		/// stored, and in that case cmbAirlines stays empty.
		/// </summary>
		private ArrayList airlinesArray;
		/// <summary>
		/// Form that opened this one; it is hidden in frmFlightStatus_Load and shown again in
		/// frmFlightStatus_Closing, and a null value skips both steps.
		/// </summary>
		private System.Windows.Forms.Form mParentForm = null;
		private System.Windows.Forms.MainMenu mnuBar;
		private System.Windows.Forms.MenuItem mitOptions;
		private System.Windows.Forms.MenuItem mitGetFlightStatus;
		private System.Windows.Forms.MenuItem mitShowLastResult;
		private System.Windows.Forms.MenuItem mitSettings;
		private System.Windows.Forms.MenuItem mitSubscribe;
		private System.Windows.Forms.MenuItem mitAboutWorldMate;
		/// <summary>
		/// Index 0 always holds a caption string, either the recent-queries caption or the
		/// no-previous-query text, and every later item is a RecentQueryEntity, which is why the
		/// handlers treat index 0 as nothing selected.
		/// </summary>
		private SearchComboBoxControl.SearchComboBox cmbRecentQueries;
		private SearchComboBoxControl.SearchComboBox cmbAirlines;
		private System.Windows.Forms.TextBox txtFlight;
		/// <summary>
		/// Holds four entries in this order: yesterday, today, tomorrow and in two days. Index 1,
		/// today, is the default that several handlers reset to.
		/// </summary>
		private SearchComboBoxControl.SearchComboBox cmbDates;
		/// <summary>
		/// Image label used as the get-flight-status button; its picture is rebuilt from the
		/// background plus a normal, focused or pressed button image as focus and keys change.
		/// </summary>
		private ImageLabelControl.ImageLabel ilbGetFlightStatus;
		private System.Drawing.Font mainFont = new System.Drawing.Font("Nina", 9, FontStyle.Bold);
		/// <summary>
		/// Form background, drawn in Paint and also given to every image label so that their
		/// transparent areas match the form behind them.
		/// </summary>
		private System.Drawing.Image m_BackgroungBmp;
		/// <summary>
		/// Shows the code of the selected airline next to the flight-number box; its Text is the
		/// airline code that is sent with the request and stored in recent queries.
		/// </summary>
		private ImageLabelControl.ImageLabel ilAirlineCode;
		/// <summary>
		/// One-shot 500 ms timer, enabled in the constructor and by ReEnterForm, and disabled by
		/// LeaveForm and by its own Tick.
		/// </summary>
		private System.Windows.Forms.Timer FrmUsertimer;
		private System.Windows.Forms.MenuItem mitServices;
		private System.Windows.Forms.MenuItem mitHomeScreen;
		/// <summary>
		/// Control that gets focus back after Paint or a child dialog. The GotFocus handlers set
		/// it, and the constructor seeds it with cmbRecentQueries, so it is not null once
		/// construction ends.
		/// </summary>
		private System.Windows.Forms.Control LastFocusdControl = null;
		private ImageLabelControl.ImageLabel ilAirLine;
		private ImageLabelControl.ImageLabel ilFlight;
		private ImageLabelControl.ImageLabel ilDate;
		/// <summary>
		/// Zero-width text box whose only handler passes focus on to cmbRecentQueries.
		/// </summary>
		private System.Windows.Forms.TextBox txtForLostFocus;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mitHelp;
		private System.Windows.Forms.MenuItem mitCancel;
		private static int GET_FS_IL_X = (int)(11*StaticStuff.LargeSmartphoneXRelation);
		private static int GET_FS_IL_Y = (int)(142*StaticStuff.LargeSmartphoneYRelation);
		private ImageLabelControl.ImageLabel ilRecent;
		private ImageLabelControl.ImageLabel ilTitle;
		/// <summary>
		/// Shared menu actions (settings, subscribe, about, home screen), created in
		/// InitializeStrings with the key FlightStatus.
		/// </summary>
		private MenuHandler menuHandler;

		#region Constructor & InitializeComponent
		
		public frmFlightStatus(System.Windows.Forms.Form inParentForm)
		{
			// The layout must be built first because every later line uses controls created by
			// InitializeComponentPort or InitializeComponentLand. Both methods create the same set
			// of controls at different positions.
			if (StaticStuff.IsPortrait)
			{
				InitializeComponentPort();
			}
			else
			{
				InitializeComponentLand();
			}
			
			mParentForm = inParentForm;
			// Loaded before the SetTransparentImage calls and before any Paint can run, since both
			// read it.
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.FSTBackground);
			// Starts the timer whose first tick records this form as the user's last form.
			FrmUsertimer.Enabled = true;
			
			this.ilAirlineCode.SetTransparentImage(m_BackgroungBmp);
			this.ilAirLine.SetTransparentImage(m_BackgroungBmp);
			this.ilFlight.SetTransparentImage(m_BackgroungBmp);
			this.ilDate.SetTransparentImage(m_BackgroungBmp);
			this.ilAirLine.SetTransparentImage(m_BackgroungBmp);
			this.ilRecent.SetTransparentImage(m_BackgroungBmp);
			this.ilTitle.SetTransparentImage(m_BackgroungBmp);
			this.ilbGetFlightStatus.SetTransparentImage(m_BackgroungBmp);

			// Portrait uses the mid-size button image and landscape uses the big one; the focus
			// and key handlers repeat the same choice.
			if (StaticStuff.IsPortrait)
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid), Color.Magenta);
			}
			else
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Big), Color.Magenta);
			}

			// Strings are applied after the layout so that they overwrite the placeholder Text
			// values set there; InitializeStrings also creates menuHandler.
			InitializeStrings();
			
			InitializeControls();
			// Seeds the focus target so that Paint and ReEnterForm do not call Focus on null.
			this.LastFocusdControl = this.cmbRecentQueries;
			// The show-last-result item starts disabled when no saved result exists, and
			// mitGetFlightStatus_Click enables it again once a saved result is found.
			if(!GlobalXmlFunctions.IsLastFlightStatusExist())
			{
				mitShowLastResult.Enabled = false;
			}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}



		/// <summary>
		/// Landscape layout in a 320×186 client area, with captions at x 12, inputs at x 87 and the
		/// button across the bottom. Text values set here are placeholders that InitializeStrings
		/// replaces.
		/// </summary>
		private void InitializeComponentLand()
		{
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitOptions = new System.Windows.Forms.MenuItem();
			this.mitGetFlightStatus = new System.Windows.Forms.MenuItem();
			this.mitShowLastResult = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mitCancel = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitAboutWorldMate = new System.Windows.Forms.MenuItem();
			this.cmbRecentQueries = new SearchComboBoxControl.SearchComboBox();
			this.cmbAirlines = new SearchComboBoxControl.SearchComboBox();
			this.txtFlight = new System.Windows.Forms.TextBox();
			this.cmbDates = new SearchComboBoxControl.SearchComboBox();
			this.ilbGetFlightStatus = new ImageLabelControl.ImageLabel();
			this.ilAirlineCode = new ImageLabelControl.ImageLabel();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.ilAirLine = new ImageLabelControl.ImageLabel();
			this.ilFlight = new ImageLabelControl.ImageLabel();
			this.ilDate = new ImageLabelControl.ImageLabel();
			this.txtForLostFocus = new System.Windows.Forms.TextBox();
			this.ilRecent = new ImageLabelControl.ImageLabel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mnuBar
			// 
			this.mnuBar.MenuItems.Add(this.mitServices);
			this.mnuBar.MenuItems.Add(this.mitOptions);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitOptions
			// 
			this.mitOptions.MenuItems.Add(this.mitGetFlightStatus);
			this.mitOptions.MenuItems.Add(this.mitShowLastResult);
			this.mitOptions.MenuItems.Add(this.menuItem1);
			this.mitOptions.MenuItems.Add(this.mitCancel);
			this.mitOptions.MenuItems.Add(this.mitSettings);
			this.mitOptions.MenuItems.Add(this.mitHomeScreen);
			this.mitOptions.MenuItems.Add(this.mitSubscribe);
			this.mitOptions.MenuItems.Add(this.mitHelp);
			this.mitOptions.MenuItems.Add(this.mitAboutWorldMate);
			this.mitOptions.Text = "mitOptions";
			// 
			// mitGetFlightStatus
			// 
			this.mitGetFlightStatus.Text = "mitGetFlightStatus";
			this.mitGetFlightStatus.Click += new System.EventHandler(this.mitGetFlightStatus_Click);
			// 
			// mitShowLastResult
			// 
			this.mitShowLastResult.Text = "mitShowLastResult";
			this.mitShowLastResult.Click += new System.EventHandler(this.mitShowLastResult_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mitCancel
			// 
			this.mitCancel.Text = "mitCancel";
			this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
			// 
			// mitSettings
			// 
			this.mitSettings.Text = "mitSettings";
			this.mitSettings.Click += new System.EventHandler(this.mitSettings_Click);
			// 
			// mitSubscribe
			// 
			this.mitSubscribe.Text = "mitSubscribe";
			this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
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
			// mitAboutWorldMate
			// 
			this.mitAboutWorldMate.Text = "mitAboutWorldMate";
			this.mitAboutWorldMate.Click += new System.EventHandler(this.mitAboutWorldMate_Click);
			// 
			// cmbRecentQueries
			// 
			this.cmbRecentQueries.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbRecentQueries.Location = new System.Drawing.Point(87, 32);
			this.cmbRecentQueries.Size = new System.Drawing.Size(220, 23);
			this.cmbRecentQueries.SelectedIndexChanged += new System.EventHandler(this.cmbRecentQueries_SelectedIndexChanged);
			this.cmbRecentQueries.GotFocus += new System.EventHandler(this.cmbRecentQueries_GotFocus);
			// 
			// cmbAirlines
			// 
			this.cmbAirlines.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbAirlines.Location = new System.Drawing.Point(87, 61);
			this.cmbAirlines.Size = new System.Drawing.Size(220, 23);
			this.cmbAirlines.SelectedIndexChanged += new System.EventHandler(this.cmbAirlines_SelectedIndexChanged);
			this.cmbAirlines.LostFocus += new System.EventHandler(this.cmbAirlines_LostFocus);
			this.cmbAirlines.GotFocus += new System.EventHandler(this.cmbAirlines_GotFocus);
			// 
			// txtFlight
			// 
			this.txtFlight.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtFlight.Location = new System.Drawing.Point(120, 90);
			// Limits the flight number to five characters, and the shared key-press handler
			// filters what is typed. mitGetFlightStatus_Click still checks each character, which
			// also covers text set in code, such as a flight number loaded from a recent query.
			this.txtFlight.MaxLength = 5;
			this.txtFlight.Size = new System.Drawing.Size(187, 23);
			this.txtFlight.LostFocus += new System.EventHandler(this.txtFlight_LostFocus);
			this.txtFlight.GotFocus += new System.EventHandler(this.txtFlight_GotFocus);
			this.txtFlight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(BriroLixLogic.General.GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// cmbDates
			// 
			this.cmbDates.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbDates.Location = new System.Drawing.Point(87, 120);
			this.cmbDates.Size = new System.Drawing.Size(220, 23);
			this.cmbDates.LostFocus += new System.EventHandler(this.cmbDates_LostFocus);
			this.cmbDates.GotFocus += new System.EventHandler(this.cmbDates_GotFocus);
			// 
			// ilbGetFlightStatus
			// 
			this.ilbGetFlightStatus.BackColor = System.Drawing.Color.White;
			this.ilbGetFlightStatus.BackGroundImage = null;
			this.ilbGetFlightStatus.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilbGetFlightStatus.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Bold);
			this.ilbGetFlightStatus.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilbGetFlightStatus.Location = new System.Drawing.Point(12, 153);
			this.ilbGetFlightStatus.Multiline = false;
			this.ilbGetFlightStatus.Size = new System.Drawing.Size(298, 31);
			this.ilbGetFlightStatus.Text = "ilbGetFlightStatus";
			this.ilbGetFlightStatus.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilbGetFlightStatus.LostFocus += new System.EventHandler(this.ilbGetFlightStatus_LostFocus);
			this.ilbGetFlightStatus.GotFocus += new System.EventHandler(this.ilbGetFlightStatus_GotFocus);
			this.ilbGetFlightStatus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilbGetFlightStatus_KeyDown);
			this.ilbGetFlightStatus.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilbGetFlightStatus_KeyUp);
			// 
			// ilAirlineCode
			// 
			this.ilAirlineCode.BackColor = System.Drawing.Color.White;
			this.ilAirlineCode.BackGroundImage = null;
			this.ilAirlineCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilAirlineCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.ilAirlineCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			// Sits directly left of txtFlight: the label covers x 87 to 118 and the box starts at
			// 120, so the airline code reads as a prefix of the flight number.
			this.ilAirlineCode.Location = new System.Drawing.Point(87, 90);
			this.ilAirlineCode.Multiline = false;
			this.ilAirlineCode.Size = new System.Drawing.Size(32, 23);
			this.ilAirlineCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ilAirLine
			// 
			this.ilAirLine.BackGroundImage = null;
			this.ilAirLine.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilAirLine.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilAirLine.Location = new System.Drawing.Point(12, 61);
			this.ilAirLine.Multiline = false;
			this.ilAirLine.Size = new System.Drawing.Size(58, 23);
			this.ilAirLine.Text = "ilAirLine";
			this.ilAirLine.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilFlight
			// 
			this.ilFlight.BackGroundImage = null;
			this.ilFlight.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilFlight.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilFlight.Location = new System.Drawing.Point(12, 90);
			this.ilFlight.Multiline = false;
			this.ilFlight.Size = new System.Drawing.Size(58, 23);
			this.ilFlight.Text = "ilFlight";
			this.ilFlight.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDate
			// 
			this.ilDate.BackGroundImage = null;
			this.ilDate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDate.Location = new System.Drawing.Point(12, 120);
			this.ilDate.Multiline = false;
			this.ilDate.Size = new System.Drawing.Size(58, 23);
			this.ilDate.Text = "ilDate";
			this.ilDate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtForLostFocus
			// 
			this.txtForLostFocus.Location = new System.Drawing.Point(9, 26);
			// Zero width keeps this box out of sight; see txtForLostFocus_GotFocus for what
			// happens when it gets focus.
			this.txtForLostFocus.Size = new System.Drawing.Size(0, 32);
			this.txtForLostFocus.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// ilRecent
			// 
			this.ilRecent.BackGroundImage = null;
			this.ilRecent.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilRecent.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilRecent.Location = new System.Drawing.Point(12, 32);
			this.ilRecent.Multiline = false;
			this.ilRecent.Size = new System.Drawing.Size(58, 23);
			this.ilRecent.Text = "ilRecent";
			this.ilRecent.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(12, 2);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(295, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmFlightStatus
			// 
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.txtForLostFocus);
			this.Controls.Add(this.cmbRecentQueries);
			this.Controls.Add(this.cmbAirlines);
			this.Controls.Add(this.txtFlight);
			this.Controls.Add(this.cmbDates);
			this.Controls.Add(this.ilbGetFlightStatus);
			this.Controls.Add(this.ilDate);
			this.Controls.Add(this.ilFlight);
			this.Controls.Add(this.ilAirLine);
			this.Controls.Add(this.ilAirlineCode);
			this.Controls.Add(this.ilRecent);
			this.Controls.Add(this.ilTitle);
			this.Menu = this.mnuBar;
			// Paint, Closing and Load are wired in both layout methods, so form-level behaviour is
			// the same in either orientation.
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmFlightStatus_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFlightStatus_Closing);
			this.Load += new System.EventHandler(this.frmFlightStatus_Load);

		}

		/// <summary>
		/// Portrait layout in a 240×266 client area. It has the same controls, handlers and
		/// placeholder texts as InitializeComponentLand, and only positions and widths differ:
		/// inputs are 150 wide at x 84 and the button is 193 wide at y 218. Keep the two methods in
		/// step, because the constructor uses every field whatever the orientation.
		/// </summary>
		private void InitializeComponentPort()
		{
			
			this.mnuBar = new System.Windows.Forms.MainMenu();
			this.mitServices = new System.Windows.Forms.MenuItem();
			this.mitOptions = new System.Windows.Forms.MenuItem();
			this.mitGetFlightStatus = new System.Windows.Forms.MenuItem();
			this.mitShowLastResult = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mitCancel = new System.Windows.Forms.MenuItem();
			this.mitHomeScreen = new System.Windows.Forms.MenuItem();
			this.mitSettings = new System.Windows.Forms.MenuItem();
			this.mitSubscribe = new System.Windows.Forms.MenuItem();
			this.mitHelp = new System.Windows.Forms.MenuItem();
			this.mitAboutWorldMate = new System.Windows.Forms.MenuItem();
			this.cmbRecentQueries = new SearchComboBoxControl.SearchComboBox();
			this.cmbAirlines = new SearchComboBoxControl.SearchComboBox();
			this.txtFlight = new System.Windows.Forms.TextBox();
			this.cmbDates = new SearchComboBoxControl.SearchComboBox();
			this.ilbGetFlightStatus = new ImageLabelControl.ImageLabel();
			this.ilAirlineCode = new ImageLabelControl.ImageLabel();
			this.FrmUsertimer = new System.Windows.Forms.Timer();
			this.ilAirLine = new ImageLabelControl.ImageLabel();
			this.ilFlight = new ImageLabelControl.ImageLabel();
			this.ilDate = new ImageLabelControl.ImageLabel();
			this.txtForLostFocus = new System.Windows.Forms.TextBox();
			this.ilRecent = new ImageLabelControl.ImageLabel();
			this.ilTitle = new ImageLabelControl.ImageLabel();
			// 
			// mnuBar
			// 
			this.mnuBar.MenuItems.Add(this.mitServices);
			this.mnuBar.MenuItems.Add(this.mitOptions);
			// 
			// mitServices
			// 
			this.mitServices.Text = "mitServices";
			this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
			// 
			// mitOptions
			// 
			this.mitOptions.MenuItems.Add(this.mitGetFlightStatus);
			this.mitOptions.MenuItems.Add(this.mitShowLastResult);
			this.mitOptions.MenuItems.Add(this.menuItem1);
			this.mitOptions.MenuItems.Add(this.mitCancel);
			this.mitOptions.MenuItems.Add(this.mitSettings);
			this.mitOptions.MenuItems.Add(this.mitHomeScreen);
			this.mitOptions.MenuItems.Add(this.mitSubscribe);
			this.mitOptions.MenuItems.Add(this.mitHelp);
			this.mitOptions.MenuItems.Add(this.mitAboutWorldMate);
			this.mitOptions.Text = "mitOptions";
			// 
			// mitGetFlightStatus
			// 
			this.mitGetFlightStatus.Text = "mitGetFlightStatus";
			this.mitGetFlightStatus.Click += new System.EventHandler(this.mitGetFlightStatus_Click);
			// 
			// mitShowLastResult
			// 
			this.mitShowLastResult.Text = "mitShowLastResult";
			this.mitShowLastResult.Click += new System.EventHandler(this.mitShowLastResult_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "-";
			// 
			// mitCancel
			// 
			this.mitCancel.Text = "mitCancel";
			this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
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
			// mitHelp
			// 
			this.mitHelp.Text = "mitHelp";
			this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
			// 
			// mitAboutWorldMate
			// 
			this.mitAboutWorldMate.Text = "mitAboutWorldMate";
			this.mitAboutWorldMate.Click += new System.EventHandler(this.mitAboutWorldMate_Click);
			// 
			// cmbRecentQueries
			// 
			this.cmbRecentQueries.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbRecentQueries.Location = new System.Drawing.Point(84, 43);
			this.cmbRecentQueries.Size = new System.Drawing.Size(150, 23);
			this.cmbRecentQueries.SelectedIndexChanged += new System.EventHandler(this.cmbRecentQueries_SelectedIndexChanged);
			this.cmbRecentQueries.GotFocus += new System.EventHandler(this.cmbRecentQueries_GotFocus);
			// 
			// cmbAirlines
			// 
			this.cmbAirlines.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbAirlines.Location = new System.Drawing.Point(84, 98);
			this.cmbAirlines.Size = new System.Drawing.Size(150, 23);
			this.cmbAirlines.SelectedIndexChanged += new System.EventHandler(this.cmbAirlines_SelectedIndexChanged);
			this.cmbAirlines.LostFocus += new System.EventHandler(this.cmbAirlines_LostFocus);
			this.cmbAirlines.GotFocus += new System.EventHandler(this.cmbAirlines_GotFocus);
			// 
			// txtFlight
			// 
			this.txtFlight.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.txtFlight.Location = new System.Drawing.Point(126, 131);
			// Same five-character limit and numeric key filter as in the landscape layout.
			this.txtFlight.MaxLength = 5;
			this.txtFlight.Size = new System.Drawing.Size(107, 23);
			this.txtFlight.LostFocus += new System.EventHandler(this.txtFlight_LostFocus);
			this.txtFlight.GotFocus += new System.EventHandler(this.txtFlight_GotFocus);
			this.txtFlight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(BriroLixLogic.General.GlobalFunctions.HandleNumericTextBoxKeyPress);
			// 
			// cmbDates
			// 
			this.cmbDates.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.cmbDates.Location = new System.Drawing.Point(84, 165);
			this.cmbDates.Size = new System.Drawing.Size(150, 23);
			this.cmbDates.LostFocus += new System.EventHandler(this.cmbDates_LostFocus);
			this.cmbDates.GotFocus += new System.EventHandler(this.cmbDates_GotFocus);
			// 
			// ilbGetFlightStatus
			// 
			this.ilbGetFlightStatus.BackColor = System.Drawing.Color.White;
			this.ilbGetFlightStatus.BackGroundImage = null;
			this.ilbGetFlightStatus.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilbGetFlightStatus.Font = new System.Drawing.Font("Nina", 9.75F, System.Drawing.FontStyle.Bold);
			this.ilbGetFlightStatus.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Middle;
			this.ilbGetFlightStatus.Location = new System.Drawing.Point(25, 218);
			this.ilbGetFlightStatus.Multiline = false;
			this.ilbGetFlightStatus.Size = new System.Drawing.Size(193, 31);
			this.ilbGetFlightStatus.Text = "ilbGetFlightStatus";
			this.ilbGetFlightStatus.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			this.ilbGetFlightStatus.LostFocus += new System.EventHandler(this.ilbGetFlightStatus_LostFocus);
			this.ilbGetFlightStatus.GotFocus += new System.EventHandler(this.ilbGetFlightStatus_GotFocus);
			this.ilbGetFlightStatus.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ilbGetFlightStatus_KeyDown);
			this.ilbGetFlightStatus.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ilbGetFlightStatus_KeyUp);
			// 
			// ilAirlineCode
			// 
			this.ilAirlineCode.BackColor = System.Drawing.Color.White;
			this.ilAirlineCode.BackGroundImage = null;
			this.ilAirlineCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilAirlineCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
			this.ilAirlineCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilAirlineCode.Location = new System.Drawing.Point(84, 131);
			this.ilAirlineCode.Multiline = false;
			this.ilAirlineCode.Size = new System.Drawing.Size(32, 23);
			this.ilAirlineCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// FrmUsertimer
			// 
			this.FrmUsertimer.Interval = 500;
			this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
			// 
			// ilAirLine
			// 
			this.ilAirLine.BackGroundImage = null;
			this.ilAirLine.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilAirLine.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilAirLine.Location = new System.Drawing.Point(5, 98);
			this.ilAirLine.Multiline = false;
			this.ilAirLine.Size = new System.Drawing.Size(58, 23);
			this.ilAirLine.Text = "ilAirLine";
			this.ilAirLine.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilFlight
			// 
			this.ilFlight.BackGroundImage = null;
			this.ilFlight.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilFlight.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilFlight.Location = new System.Drawing.Point(5, 131);
			this.ilFlight.Multiline = false;
			this.ilFlight.Size = new System.Drawing.Size(58, 23);
			this.ilFlight.Text = "ilFlight";
			this.ilFlight.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilDate
			// 
			this.ilDate.BackGroundImage = null;
			this.ilDate.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilDate.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilDate.Location = new System.Drawing.Point(5, 165);
			this.ilDate.Multiline = false;
			this.ilDate.Size = new System.Drawing.Size(58, 23);
			this.ilDate.Text = "ilDate";
			this.ilDate.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// txtForLostFocus
			// 
			this.txtForLostFocus.Location = new System.Drawing.Point(9, 26);
			this.txtForLostFocus.Size = new System.Drawing.Size(0, 32);
			this.txtForLostFocus.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
			// 
			// ilRecent
			// 
			this.ilRecent.BackGroundImage = null;
			this.ilRecent.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilRecent.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilRecent.Location = new System.Drawing.Point(5, 43);
			this.ilRecent.Multiline = false;
			this.ilRecent.Size = new System.Drawing.Size(58, 23);
			this.ilRecent.Text = "ilRecent";
			this.ilRecent.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// ilTitle
			// 
			this.ilTitle.BackGroundImage = null;
			this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
			this.ilTitle.Location = new System.Drawing.Point(5, 3);
			this.ilTitle.Multiline = false;
			this.ilTitle.Size = new System.Drawing.Size(230, 23);
			this.ilTitle.Text = "ilTitle";
			this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
			// 
			// frmFlightStatus
			// 
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.txtForLostFocus);
			this.Controls.Add(this.cmbRecentQueries);
			this.Controls.Add(this.cmbAirlines);
			this.Controls.Add(this.txtFlight);
			this.Controls.Add(this.cmbDates);
			this.Controls.Add(this.ilbGetFlightStatus);
			this.Controls.Add(this.ilDate);
			this.Controls.Add(this.ilFlight);
			this.Controls.Add(this.ilAirLine);
			this.Controls.Add(this.ilAirlineCode);
			this.Controls.Add(this.ilRecent);
			this.Controls.Add(this.ilTitle);
			this.Menu = this.mnuBar;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmFlightStatus_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFlightStatus_Closing);
			this.Load += new System.EventHandler(this.frmFlightStatus_Load);

		}


		/// <summary>
		/// Replaces every placeholder Text with a resource string, for the form title, menu items,
		/// captions and button; menuItem1 keeps its "-" text.
		/// </summary>
		private void InitializeStrings()
		{
			// Created here so that it exists before any menu click; the constructor always calls
			// this method.
			menuHandler = new MenuHandler(this, "FlightStatus");

			this.Text = GlobalFunctions.GetResourceString("strWorldMate");
			mitCancel.Text = GlobalFunctions.GetResourceString("strCancel");
			mitOptions.Text = GlobalFunctions.GetResourceString("strMenu");
			mitGetFlightStatus.Text = GlobalFunctions.GetResourceString("strGetFlightStatus");
			mitShowLastResult.Text = GlobalFunctions.GetResourceString("strShowLastResult");
			mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
			mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
			mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
			mitAboutWorldMate.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");

			// The button and the menu item share one resource string because both start the same
			// query.
			ilbGetFlightStatus.Text = GlobalFunctions.GetResourceString("strGetFlightStatus");
			
			mitServices.Text = GlobalFunctions.GetResourceString("strServices");
			ilAirLine.Text = GlobalFunctions.GetResourceString("strAirline");
			ilFlight.Text = GlobalFunctions.GetResourceString("strFlightUI");
			ilDate.Text = GlobalFunctions.GetResourceString("strDate");
			ilRecent.Text = GlobalFunctions.GetResourceString("strRecent");
			ilTitle.Text = GlobalFunctions.GetResourceString("strFlightStatus");
			
			mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
		}

		/// <summary>
		/// Fills the three drop-downs and sets their first selections. Setting SelectedIndex can
		/// raise the selection handlers, which rely on the controls the layout method already
		/// created.
		/// </summary>
		private void InitializeControls()
		{
			//Init the Queries Dropdown
			ArrayList recentQueriesArray = GlobalXmlFunctions.ReadRecentQueries();
			// A stored list gets a caption row at index 0 followed by the queries; with no stored
			// list there is only the no-previous-query row. In both cases index 0 is not a query,
			// so selecting it loads nothing.
			if (recentQueriesArray != null)
			{
				this.cmbRecentQueries.Items.Add(GlobalFunctions.GetResourceString("strRecentQueries"));
				for (int i = 0; i < recentQueriesArray.Count; i++)
				{
					this.cmbRecentQueries.Items.Add(recentQueriesArray[i]);
				}
			}
			else
			{
				this.cmbRecentQueries.Items.Add(GlobalFunctions.GetResourceString("strNoPreviousQuery"));
			}
			this.cmbRecentQueries.SelectedIndex = 0;

			//Init the Arlines Dropdown
			airlinesArray = GlobalXmlFunctions.ReadAirlines();
			// With no stored airlines the combo stays empty, no SelectedIndex is set and
			// ilAirlineCode stays blank. Selecting index 0 can run
			// cmbAirlines_SelectedIndexChanged while cmbDates is still empty, which is why that
			// handler checks Items.Count.
			if (airlinesArray != null)
			{
				for (int i = 0; i < airlinesArray.Count; i++)
				{
					this.cmbAirlines.Items.Add((AirlineEntity)airlinesArray[i]);
				}
				this.cmbAirlines.SelectedIndex = 0;
			}
			
			//Init the Flight Dates Dropdowm
			this.cmbDates.Items.Add(GlobalFunctions.GetResourceString("strYesterday"));
			this.cmbDates.Items.Add(GlobalFunctions.GetResourceString("strToday"));
			this.cmbDates.Items.Add(GlobalFunctions.GetResourceString("strTomorrow"));
			this.cmbDates.Items.Add(GlobalFunctions.GetResourceString("strIn2Days"));
			// Index 1 is today, the default day.
			this.cmbDates.SelectedIndex = 1;

		}


		#endregion Constructor & InitializeComponent

		#region Events

		#region Focus Handling
		/// <summary>
		/// Detaches the GotFocus and LostFocus handlers of the five focus-tracking controls, so
		/// focus moves while a child dialog is open do not overwrite LastFocusdControl or repaint
		/// the button. Only LeaveForm calls it.
		/// </summary>
		private void DisableControlsFocusEvents()
		{
			this.cmbRecentQueries.GotFocus -= new EventHandler(this.cmbRecentQueries_GotFocus);
			// Removing a handler that is not attached does nothing, so this line has no effect
			// until EnableControlsFocusEvents has attached cmbRecentQueries_LostFocus once.
			this.cmbRecentQueries.LostFocus -= new EventHandler(this.cmbRecentQueries_LostFocus);
			this.txtFlight.GotFocus -= new EventHandler(this.txtFlight_GotFocus);
			this.txtFlight.LostFocus -= new EventHandler(this.txtFlight_LostFocus);
			this.cmbAirlines.GotFocus -= new EventHandler(this.cmbAirlines_GotFocus);
			this.cmbAirlines.LostFocus -= new EventHandler(this.cmbAirlines_LostFocus);
			this.cmbDates.GotFocus -= new EventHandler(this.cmbDates_GotFocus);
			this.cmbDates.LostFocus -= new EventHandler(this.cmbDates_LostFocus);
			this.ilbGetFlightStatus.GotFocus -= new EventHandler(this.ilbGetFlightStatus_GotFocus);
			this.ilbGetFlightStatus.LostFocus -= new EventHandler(this.ilbGetFlightStatus_LostFocus);
		}
		/// <summary>
		/// Reattaches the same ten handlers. Each call adds one subscription, so it must follow a
		/// matching DisableControlsFocusEvents call or each handler would run twice. Only
		/// ReEnterForm calls it.
		/// </summary>
		private void EnableControlsFocusEvents()
		{
			this.cmbRecentQueries.GotFocus += new EventHandler(this.cmbRecentQueries_GotFocus);
			this.cmbRecentQueries.LostFocus += new EventHandler(this.cmbRecentQueries_LostFocus);
			this.txtFlight.GotFocus += new EventHandler(this.txtFlight_GotFocus);
			this.txtFlight.LostFocus += new EventHandler(this.txtFlight_LostFocus);
			this.cmbAirlines.GotFocus += new EventHandler(this.cmbAirlines_GotFocus);
			this.cmbAirlines.LostFocus += new EventHandler(this.cmbAirlines_LostFocus);
			this.cmbDates.GotFocus += new EventHandler(this.cmbDates_GotFocus);
			this.cmbDates.LostFocus += new EventHandler(this.cmbDates_LostFocus);
			this.ilbGetFlightStatus.GotFocus += new EventHandler(this.ilbGetFlightStatus_GotFocus);
			this.ilbGetFlightStatus.LostFocus += new EventHandler(this.ilbGetFlightStatus_LostFocus);
		}
		#endregion Focus Handling

        #region Form Events

		/// <summary>
		/// Hands control back to the parent by showing it and making it the current form again.
		/// This handler never cancels the close.
		/// </summary>
		private void frmFlightStatus_Closing(object sender, CancelEventArgs e)
		{
			if (mParentForm != null)
			{
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}
		}

		/// <summary>
		/// Hides the parent so that only this form shows, registers this form as current, and
		/// focuses the recent-queries combo, whose GotFocus sets LastFocusdControl.
		/// </summary>
		private void frmFlightStatus_Load(object sender, EventArgs e)
		{
			if (mParentForm != null)
			{
				mParentForm.Hide();
			}
			GlobalFunctions.currentForm = this;

			cmbRecentQueries.Focus();
		}

		#endregion Form Events
		
		#region GetFlightStatus Events
		
		private void ilbGetFlightStatus_KeyDown(object sender, KeyEventArgs e)
		{
			// Up arrow moves focus from the button to the date combo, the control above it.
			if (e.KeyCode == Keys.Up)
			{
				cmbDates.Focus();
			}
			
			// Enter only swaps in the pressed button image. The query itself runs on key-up, so
			// the pressed look stays while the key is held down.
			if (e.KeyCode == Keys.Enter)
			{
				// Resets to the plain background before adding the button picture on top, the same
				// two steps the focus handlers use.
				ilbGetFlightStatus.SetTransparentImage(m_BackgroungBmp);
				
				if (StaticStuff.IsPortrait)
				{
					ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid_Down), Color.Magenta);
				}
				else
				{
					ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Big_Down), Color.Magenta);
				}
				
			}
		}
		private void ilbGetFlightStatus_KeyUp(object sender, KeyEventArgs e)
		{
			// Releasing Enter starts the query by calling the menu handler directly with null
			// sender and args; mitGetFlightStatus_Click reads neither.
			if (e.KeyCode == Keys.Enter)
			{
				mitGetFlightStatus_Click(null, null);
			}
		}
		#endregion

		#region Button Events

		/// <summary>
		/// Loads a stored query into the form, ignoring index 0 because it is the caption row. Any
		/// exception, such as a failed cast, is swallowed and can leave the form partly filled.
		/// </summary>
		private void cmbRecentQueries_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cmbRecentQueries.SelectedIndex > 0)
			{
				try
				{
					RecentQueryEntity tmpRecentQueryEntity = (RecentQueryEntity)this.cmbRecentQueries.SelectedItem;
					// An empty airline name skips the search and keeps the current airline, but
					// the code and flight number below are still applied.
					if (tmpRecentQueryEntity.PrAirlineName.Length > 0)
					{
						// Linear search by airline name without a break, so if two airlines share
						// a name the last one is selected.
						for (int i=0; i < this.cmbAirlines.Items.Count; i++)
						{
							if (((AirlineEntity)this.cmbAirlines.Items[i]).PrAirlineName == tmpRecentQueryEntity.PrAirlineName)
							{
								this.cmbAirlines.SelectedIndex = i;
							}	
						}
					}
					// These assignments must follow the airline selection. When the change in
					// cmbAirlines raises its SelectedIndexChanged, that handler overwrites
					// ilAirlineCode and clears txtFlight, so setting them first would lose the
					// flight number.
					this.ilAirlineCode.Text = tmpRecentQueryEntity.PrAirlineCode;
					this.txtFlight.Text = tmpRecentQueryEntity.PrFlightNumber;
					// A stored query holds no day, so the day resets to today.
					cmbDates.SelectedIndex=1;
				}
				catch{}
			}
		}

		/// <summary>
		/// Keeps the code label in step with the chosen airline and clears the flight number, so a
		/// number entered for the previous airline is not sent with the new code; the day then
		/// resets to today. The two try blocks are independent, so a failure in the first still
		/// lets the day reset.
		/// </summary>
		private void cmbAirlines_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (this.cmbAirlines.SelectedItem != null && this.cmbAirlines.SelectedItem.ToString().Length > 0 )
				{
					this.ilAirlineCode.Text = ((AirlineEntity)this.cmbAirlines.SelectedItem).PrAirlineCode;
					this.txtFlight.Text = "";
				}
			}
			catch{}
			try
			{
				// Covers the call made while InitializeControls fills cmbAirlines, before cmbDates
				// has any items; setting SelectedIndex to 1 on an empty list would throw.
				if (this.cmbDates.Items.Count > 0 )
				{
					this.cmbDates.SelectedIndex = 1;
				}
			}
			catch{}
		}

		private void txtFlight_GotFocus(object sender, System.EventArgs e)
		{
			// Records the text box as the focus target, switches device input to numbers, turns
			// off auto-complete and puts the caret after the last character; for text 123,
			// SelectionStart becomes 3.
			LastFocusdControl = txtFlight;
			try
			{
				GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_NUMBERS);
				GlobalFunctions.DisableFoucusedControlAutoComplete();
				this.txtFlight.SelectionStart = this.txtFlight.Text.Length;
			}
			catch{}
		}

		/// <summary>
		/// Runs the whole query. It checks the flight number, turns the chosen day into a
		/// timestamp, sends the request and parses the reply, then handles connection, subscription
		/// and no-result outcomes. It then stores the query in the recent list and shows the result
		/// dialog. Each handled failure ends with a message box and return, and any exception is
		/// swallowed by the outer catch after the wait cursor is cleared.
		/// </summary>
		private void mitGetFlightStatus_Click(object sender, System.EventArgs e)
		{
			try
			{

				// Empty input is rejected before the digit loop, which on its own would accept an
				// empty string.
				if (this.txtFlight.Text == "")
				{
					MessageBox.Show(GlobalFunctions.GetResourceString("strPleaseEnterAFlighNumber"), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					return;

				}

				// Rejects any non-digit character; for 12A the loop stops at index 2 and shows the
				// invalid-number message.
				for (int i=0; i < this.txtFlight.Text.Length; i++)
				{
					if (! Char.IsDigit(this.txtFlight.Text.ToCharArray()[i]))
					{
						MessageBox.Show(GlobalFunctions.GetResourceString("strPleaseEnterAValidFlighNumber"), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
						return;

					}
				}

				// The day is found by comparing the combo text with the same resource strings used
				// to fill it. If none matches, queryDate keeps the DateTime default. Every branch
				// keeps the current time of day and only moves the date.
				DateTime queryDate = new DateTime();
				if (this.cmbDates.Text == GlobalFunctions.GetResourceString("strYesterday"))
				{
					queryDate = DateTime.Now.Subtract(System.TimeSpan.FromDays(1));
				}
				else if (this.cmbDates.Text == GlobalFunctions.GetResourceString("strToday"))
				{
					queryDate = DateTime.Now;
				}
				else if (this.cmbDates.Text == GlobalFunctions.GetResourceString("strTomorrow"))
				{
					queryDate = DateTime.Now.AddDays(1);
				}
				else if (this.cmbDates.Text == GlobalFunctions.GetResourceString("strIn2Days"))
				{
					queryDate = DateTime.Now.AddDays(2);
				}
				
				// Pattern with a literal T between date and time and no time-zone part, giving the
				// local date and time to the second.
				string queryDateStr = queryDate.ToString("yyyy-MM-ddTHH:mm:ss");

				// The wait cursor covers both the request and the parse; the outer catch turns it
				// off if either one throws.
				GlobalFunctions.WaitCursorOn();
				
				// Sends the reply request and returns it as a string. The code comes from
				// ilAirlineCode, not the combo, so a code loaded from a recent query is sent even
				// when no airline matched its name.
				string BuiltAndSendSoapMessageStr = GlobalFunctions.BuildAndSendFlightStatusRequest(this.ilAirlineCode.Text, this.txtFlight.Text, queryDateStr);
				

				// Parse fills this object from the reply string, and every check below reads only
				// this object.
				FlightStatusResponse tmpFSResponse = new FlightStatusResponse();
				tmpFSResponse.Parse(BuiltAndSendSoapMessageStr);
				
				GlobalFunctions.WaitCursorOff();
				
				// A failed connection stops here, before any stored data changes.
				if(!tmpFSResponse.IsConnectionOK())
				{
					MessageBox.Show(GlobalFunctions.GetResourceString("strConnectionToInternetFailed"), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					return;
				}


				// For an illegal user, an error code of 524289 or above also calls
				// SubscriptionManager.Expire before the server's error text is shown. Only if the
				// state is then evaluation-expired does it open frmSubscription and stop;
				// otherwise processing continues with the same response.
				if (! tmpFSResponse.IsUserLegal())
				{
					if((int)tmpFSResponse.PrErrorCode >= 524289)
					{
						BriroLixLogic.Subscription.SubscriptionManager.Expire();
					}
					MessageBox.Show(tmpFSResponse.GetSamError(), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					if(BriroLixLogic.Subscription.SubscriptionManager.GetSubscriptionState()==BriroLixLogic.Subscription.eSubscriptionState.kSubscriptionStatusEvaluationExpired)
					{
						System.Windows.Forms.Form tmpForm = new frmSubscription(this);
						tmpForm.ShowDialog();
						tmpForm.Dispose();
						return;
					}
				}
				else if (tmpFSResponse.GetSamSubscriptionMessage() != "")
				{
					// A legal user can still receive a subscription notice, which is shown as a
					// warning before the results.
					MessageBox.Show(tmpFSResponse.GetSamSubscriptionMessage(), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
				
				// The reply's carrier list replaces the stored airline list only when it has more
				// than one entry. The combo is not refilled here; only InitializeControls reads
				// that list.
				if (tmpFSResponse.CarrierList.Length > 1)
				{
					GlobalXmlFunctions.WriteAirlines(tmpFSResponse.CarrierList);
				}

				// Zero flight records means there is nothing to show: the reply's error text is
				// displayed and the query is not added to the recent list.
				if (tmpFSResponse.PrNumberOfFlightRecords == 0)
				{
					
					MessageBox.Show(tmpFSResponse.ErrorMessages, GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
					return;
				}
				
				// The airline name is taken from the combo text, and
				// cmbRecentQueries_SelectedIndexChanged later matches that text against
				// PrAirlineName.
				RecentQueryEntity newRecentQueryEntity = new RecentQueryEntity();
				newRecentQueryEntity.PrAirlineCode = this.ilAirlineCode.Text;
				newRecentQueryEntity.PrAirlineName = this.cmbAirlines.Text;
				newRecentQueryEntity.PrFlightNumber = this.txtFlight.Text;
				// The new entry goes to index 1, just under the caption row. Selecting index 0
				// afterwards leaves the form fields unchanged, because the selection handler
				// ignores index 0.
				this.cmbRecentQueries.Items.Insert(1,newRecentQueryEntity);
				this.cmbRecentQueries.SelectedIndex = 0;
				this.cmbRecentQueries.Invalidate();

				// Removes older entries with the same airline code and flight number, starting at
				// 2 so that the new entry at index 1 stays. The comparison ignores the airline
				// name.
				for (int i = 2; i < this.cmbRecentQueries.Items.Count; i++)
				{
					RecentQueryEntity tmpEntity = (RecentQueryEntity)this.cmbRecentQueries.Items[i];
					if (tmpEntity.PrAirlineCode == newRecentQueryEntity.PrAirlineCode && tmpEntity.PrFlightNumber == newRecentQueryEntity.PrFlightNumber)
					{
						this.cmbRecentQueries.Items.RemoveAt(i);
					}
				}

				// Caps the list at the caption plus five queries. For example, the caption, five
				// old queries and the new one make 7 items, and removing index 6 drops the oldest
				// and leaves 6.
				if (this.cmbRecentQueries.Items.Count > 6)
				{
					this.cmbRecentQueries.Items.RemoveAt(6);
				}

				// Saves every entry after the caption row in display order, newest first.
				ArrayList tmpWriteRecArray = new ArrayList();
				for (int i = 1; i < this.cmbRecentQueries.Items.Count; i++)
				{
					tmpWriteRecArray.Add((RecentQueryEntity)this.cmbRecentQueries.Items[i]);
				}
				GlobalXmlFunctions.WriteRecentQueries(tmpWriteRecArray);
				
				// The result dialog is wrapped in LeaveForm and ReEnterForm. It gets false here
				// and true in mitShowLastResult_Click, where the data comes from the saved last
				// result.
				LeaveForm();
				frmFlightStatusResponse tmpFormFlightStatusResponse = new frmFlightStatusResponse(this, tmpFSResponse.Legs, false);
				tmpFormFlightStatusResponse.ShowDialog();
				tmpFormFlightStatusResponse.Dispose();
				ReEnterForm();
				// Checks again for a saved last result after the dialog closes and enables the
				// menu item if one exists; this method never disables it.
				if (GlobalXmlFunctions.IsLastFlightStatusExist() )
				{
					this.mitShowLastResult.Enabled = true;
				}



			}
			catch
			{
				// Any exception ends the query silently, and only the wait cursor is restored.
				GlobalFunctions.WaitCursorOff();
			}
					
		}

		/// <summary>
		/// Reopens the last saved result in the same response dialog without a network request. A
		/// missing saved result does nothing, a null or empty list shows a not-available warning,
		/// and exceptions are swallowed.
		/// </summary>
		private void mitShowLastResult_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (GlobalXmlFunctions.IsLastFlightStatusExist() )
				{
					ArrayList LastFlightStatusArray = GlobalXmlFunctions.ReadLastFlightStatus();
					if (LastFlightStatusArray != null && LastFlightStatusArray.Count > 0 )
					{
						LeaveForm();
						frmFlightStatusResponse tmpFormFlightStatusResponse = new frmFlightStatusResponse(this, LastFlightStatusArray, true);
						tmpFormFlightStatusResponse.ShowDialog();
						tmpFormFlightStatusResponse.Dispose();
						ReEnterForm();
					}
					else
					{
						MessageBox.Show(GlobalFunctions.GetResourceString("strLastFlightStatusNA"), GlobalFunctions.GetResourceString("strWorldMate"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					}
				}
			}
			catch{}
		}

		#endregion Button Events

		/// <summary>
		/// Shared menu actions are wrapped in LeaveForm and ReEnterForm, like the dialogs this form
		/// opens itself, so the timer and focus tracking pause and focus returns to the previous
		/// control.
		/// </summary>
		private void mitSettings_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSettings_Click(sender, e);
			ReEnterForm();
		}
		private void mitSubscribe_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitSubscribe_Click(sender, e);
			ReEnterForm();
		}
		private void mitAboutWorldMate_Click(object sender, System.EventArgs e)
		{
			LeaveForm();
			menuHandler.mitAboutWorldMate_Click(sender, e);
			ReEnterForm();
		}

		/// <summary>
		/// Each repaint marks this form as the displayed one and calls SendDestroyMessage. It then
		/// stretches the background over the client area, outlines the four input controls and
		/// gives focus back to LastFocusdControl.
		/// </summary>
		private void frmFlightStatus_Paint(object sender, PaintEventArgs e)
		{
			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();
			// The whole bitmap is scaled into ClientRectangle, so one image fills both the 320×186
			// and the 240×266 layouts.
			e.Graphics.DrawImage(m_BackgroungBmp, this.ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);

			Pen blackPen = new Pen(Color.Black);
			Rectangle rec;
			foreach (Control control in new Control[] {cmbRecentQueries, cmbAirlines, txtFlight, cmbDates})
			{
				// Moves the rectangle up and left by one and grows it by one, so the frame sits on
				// the control's edge rather than inside it; landscape cmbRecentQueries at (87,32)
				// sized 220×23 gets a frame at (86,31) sized 221×24.
				rec = control.Bounds;
				rec.Offset(-1, -1);
				rec.Width += 1;
				rec.Height += 1;
				e.Graphics.DrawRectangle(blackPen, rec);

			}
			blackPen.Dispose();
			// Focus is restored on every paint, so the last used control stays focused; the else
			// branch covers a null focus target.
			if (LastFocusdControl != null)
			{
				LastFocusdControl.Focus();
			}
			else
			{
				cmbRecentQueries.Focus();
			}
		}

		# region PaintImages

		/// <summary>
		/// Records the button as the focus target and swaps in the focused button image for the
		/// current orientation.
		/// </summary>
		private void ilbGetFlightStatus_GotFocus(object sender, EventArgs e)
		{
			LastFocusdControl = ilbGetFlightStatus;
			this.ilbGetFlightStatus.SetTransparentImage(m_BackgroungBmp);
			if (StaticStuff.IsPortrait)
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid_Focus), Color.Magenta);
			}
			else
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Big_Focus), Color.Magenta);
			}
		}

		/// <summary>
		/// Restores the normal button image, which also replaces the pressed image set in
		/// ilbGetFlightStatus_KeyDown once focus leaves.
		/// </summary>
		private void ilbGetFlightStatus_LostFocus(object sender, EventArgs e)
		{
			this.ilbGetFlightStatus.SetTransparentImage(m_BackgroungBmp);
			if (StaticStuff.IsPortrait)
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Mid), Color.Magenta);
			}
			else
			{
				ilbGetFlightStatus.AddTransparentImageToExistingBackground(StaticStuff.getImage(eImages.Button_Big), Color.Magenta);
			}
		}
		# endregion PaintImages

		/// <summary>
		/// Only records the focus target; the matching LostFocus handler is empty.
		/// </summary>
		private void cmbRecentQueries_GotFocus(object sender, EventArgs e)
		{
			this.LastFocusdControl = cmbRecentQueries;
		}
		private void cmbRecentQueries_LostFocus(object sender, EventArgs e)
		{
		
		}
		/// <summary>
		/// Entering the airline combo resets the recent-queries combo to its caption row, so no
		/// query is shown while the airline is changed; selecting index 0 loads nothing.
		/// </summary>
		private void cmbAirlines_GotFocus(object sender, EventArgs e)
		{
			this.LastFocusdControl = cmbAirlines;
			cmbRecentQueries.SelectedIndex=0;
		}
		private void cmbAirlines_LostFocus(object sender, EventArgs e)
		{
		
		}
		private void txtFlight_LostFocus(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Records the date combo as the focus target.
		/// </summary>
		private void cmbDates_GotFocus(object sender, EventArgs e)
		{
			this.LastFocusdControl = cmbDates;
		}
		private void cmbDates_LostFocus(object sender, EventArgs e)
		{
		
		}
		/// <summary>
		/// Reverses LeaveForm: restarts the timer, so the registry is written again 500 ms later,
		/// reattaches the focus handlers and refocuses the saved control. Call it once after each
		/// LeaveForm.
		/// </summary>
		private void ReEnterForm()
		{
			this.FrmUsertimer.Enabled = true;
			this.EnableControlsFocusEvents();
			this.LastFocusdControl.Focus();
			
		}
		/// <summary>
		/// Prepares for a child dialog. It saves the focus target, stops the timer, moves focus to
		/// ilAirlineCode while the handlers are still attached, then detaches them and restores the
		/// saved target, so the focus move does not change which control ReEnterForm returns to.
		/// </summary>
		private void LeaveForm()
		{
			Control ctrl = LastFocusdControl;
			this.FrmUsertimer.Enabled = false;
			ilAirlineCode.Focus();
			this.DisableControlsFocusEvents();
			LastFocusdControl = ctrl;

		}

		private void FrmUsertimer_Tick(object sender, EventArgs e)
		{
			// Records this form as the user's last form, then stops the timer; LeaveForm and
			// ReEnterForm restart it around each dialog.
			GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.FlightStatus);
			FrmUsertimer.Enabled = false;

		}

		private void mitServices_Click(object sender, EventArgs e)
		{
			// Opens the services form modally with this form passed to its constructor, wrapped in
			// LeaveForm and ReEnterForm.
			LeaveForm();
			Form tmpForm = new frmServices(this);
			tmpForm.ShowDialog();
			tmpForm.Dispose();
			ReEnterForm();
		}

		private void txtForLostFocus_GotFocus(object sender, EventArgs e)
		{
			// Whenever the zero-width box gets focus, it passes focus on to the recent-queries
			// combo.
			cmbRecentQueries.Focus();
		}

		private void mitHelp_Click(object sender, EventArgs e)
		{
			LeaveForm();
			// The help dialog gets the key FlightStatus, the same key given to menuHandler.
			Form tmpForm = new frmHelp("FlightStatus");
			tmpForm.ShowDialog();
			tmpForm.Dispose();
			ReEnterForm();
		}

		private void mitCancel_Click(object sender, EventArgs e)
		{
			// Closing the form runs frmFlightStatus_Closing, which shows the parent form again.
			Close();
		}

		private void mitHomeScreen_Click(object sender, EventArgs e)
		{
			// The home-screen action goes through menuHandler, wrapped in LeaveForm and
			// ReEnterForm like the other shared menu actions.
			LeaveForm();
			menuHandler.mitHomeScreen_Click(sender, e);
			ReEnterForm();
		}
		#endregion Events
	}
}
