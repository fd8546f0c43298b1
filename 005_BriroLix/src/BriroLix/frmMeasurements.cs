/*
 * Runs a form where the user picks a category in comboConvert, which refills comboFrom and comboTo
 * with that category's types, then types a number into textFrom and sees the result of
 * GlobalFunctions.EvaluateMeasurementsItem in labelTo. The constructor builds a portrait or
 * landscape layout based on StaticStuff.IsPortrait, then sets resource strings and routes menu
 * clicks to a MenuHandler. Load hides the parent form, fills the categories and restores the
 * category and From/To indices saved in GlobalFunctions.Globals. Closing writes them back and
 * shows the parent again. Evaluate does nothing until Load sets canEvaluate, so the selection
 * changes made during setup compute nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ClockControl;
using ImageLabelControl;

using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Both layout methods create the same set of controls and hook the same events; they differ
	/// only in positions, sizes, fonts and which labels are hidden or disabled.
	/// </summary>
	public class frmMeasurements : Form
	{
        private MainMenu mnuBar;
        private MenuItem mitServices;
        private MenuItem mitOptions;
        private MenuItem mitSettings;
        private MenuItem mitHomeScreen;
        private MenuItem mitSubscribe;
        private MenuItem mitHelp;
        private MenuItem mitAboutMelteRex;

        /// <summary>
        /// Created in InitializeMenues; every menu item's Click event is routed to a method of this
        /// object rather than to this form.
        /// </summary>
        private MenuHandler menuHandler;

        /// <summary>
        /// Loaded in Load and shared by Paint and the four image labels. Paint dereferences it, so
        /// it has to be set before the first paint.
        /// </summary>
        private System.Drawing.Image m_BackgroungBmp;
        private ImageLabel imageLabelTitle;
        private ImageLabel imageLabelConvert;
        private ImageLabel imageLabelFrom;
        private ImageLabel imageLabelTo;
        private SearchComboBoxControl.SearchComboBox comboConvert;
        private SearchComboBoxControl.SearchComboBox comboFrom;
        private TextBox textFrom;
        private Label labelTo;
        private SearchComboBoxControl.SearchComboBox comboTo;

		/// <summary>
		/// The form that opened this one. It is hidden while this form is up and shown again on
		/// Closing. A null parent skips both steps.
		/// </summary>
		private Form mParentForm = null;
        /// <summary>
        /// Stays false until Load has filled the combos and restored the saved selections. Until
        /// then Evaluate returns at once, so the SelectedIndexChanged events raised during setup do
        /// not compute a result.
        /// </summary>
        private bool canEvaluate = false;

        /// <summary>
        /// The order matters: InitializeStrings and InitializeMenues write to controls and menu
        /// items that only exist once one of the layout methods has created them.
        /// </summary>
        public frmMeasurements(Form inParentForm)
        {
			if (StaticStuff.IsPortrait) { 
				InitializeComponentPort();
			} else {
				InitializeComponentLand();
			}
			InitializeStrings();
            InitializeMenues();

			mParentForm = inParentForm;
		}


        /// <summary>
        /// Only forwards to the base class; no field is released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Landscape layout on a 320 by 186 client area. The title label is hidden and disabled
        /// here, so comboConvert sits at the top (y 10) and the rows follow at 48, 78, 121 and 151.
        /// </summary>
        private void InitializeComponentLand() {
			
			this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitOptions = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutMelteRex = new System.Windows.Forms.MenuItem();
			this.comboConvert = new SearchComboBoxControl.SearchComboBox();
			this.imageLabelTitle = new ImageLabel();
			this.imageLabelConvert = new ImageLabel();
			this.comboFrom = new SearchComboBoxControl.SearchComboBox();
			this.textFrom = new System.Windows.Forms.TextBox();
			this.imageLabelFrom = new ImageLabel();
			this.imageLabelTo = new ImageLabel();
			this.labelTo = new System.Windows.Forms.Label();
			this.comboTo = new SearchComboBoxControl.SearchComboBox();

			
			
            // 
            // mnuBar
            // 
            this.mnuBar.MenuItems.Add(this.mitServices);
            // The bar holds two top-level entries. The second one carries the five sub-items added
            // below.
            this.mnuBar.MenuItems.Add(this.mitOptions);
            // 
            // mitServices
            // 
            this.mitServices.Text = "mitServices";
            // 
            // mitOptions
            // 
            this.mitOptions.MenuItems.Add(this.mitSettings);
            this.mitOptions.MenuItems.Add(this.mitHomeScreen);
            this.mitOptions.MenuItems.Add(this.mitSubscribe);
            this.mitOptions.MenuItems.Add(this.mitHelp);
            this.mitOptions.MenuItems.Add(this.mitAboutMelteRex);
            // These menu texts are placeholders; InitializeStrings replaces each with a resource
            // string.
            this.mitOptions.Text = "mitOptions";
            // 
            // mitSettings
            // 
            this.mitSettings.Text = "mitSettings";
            // 
            // mitHomeScreen
            // 
            this.mitHomeScreen.Text = "mitHomeScreen";
            // 
            // mitSubscribe
            // 
            this.mitSubscribe.Text = "mitSubscribe";
            // 
            // mitHelp
            // 
            this.mitHelp.Text = "mitHelp";
            // 
            // mitAboutMelteRex
            // 
            this.mitAboutMelteRex.Text = "mitAboutMelteRex";

			// 
			// comboConvert
			// 
			this.comboConvert.Location = new System.Drawing.Point(75, 10);
			this.comboConvert.Size = new System.Drawing.Size(217, 23);
			// Changing the category refills both unit combos; see
			// comboConvert_SelectedIndexChanged.
			this.comboConvert.SelectedIndexChanged += new System.EventHandler(this.comboConvert_SelectedIndexChanged);
			// 
			// imageLabelTitle
			// 
			this.imageLabelTitle.BackGroundImage = null;
			this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
			this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
			this.imageLabelTitle.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelTitle.Location = new System.Drawing.Point(10, 0);
			this.imageLabelTitle.Multiline = false;
			this.imageLabelTitle.Size = new System.Drawing.Size(225, 23);
			// Unlike the portrait layout, the title is neither visible nor enabled in landscape.
			this.imageLabelTitle.Visible = false;
			this.imageLabelTitle.VrtAlign = ImageLabel.VAlign.Middle;
			// If the title label takes focus, the handler passes focus on to comboTo.
			this.imageLabelTitle.GotFocus += new EventHandler(imageLabelTitle_GotFocus);
			this.imageLabelTitle.Enabled = false;
			// 
			// imageLabelConvert
			// 
			this.imageLabelConvert.BackGroundImage = null;
			this.imageLabelConvert.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelConvert.Font = new System.Drawing.Font("Nina", 11F);
			this.imageLabelConvert.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelConvert.Location = new System.Drawing.Point(5, 10);
			this.imageLabelConvert.Multiline = false;
			this.imageLabelConvert.Size = new System.Drawing.Size(65, 23);
			this.imageLabelConvert.VrtAlign = ImageLabel.VAlign.Middle;
			this.imageLabelConvert.GotFocus += new EventHandler(imageLabelConvert_GotFocus);
			// The caption labels are disabled in landscape. Focus redirection is still hooked for
			// this one.
			this.imageLabelConvert.Enabled = false;
			// 
			// comboFrom
			// 
			this.comboFrom.Location = new System.Drawing.Point(75, 48);
			this.comboFrom.Size = new System.Drawing.Size(217, 23);
			this.comboFrom.SelectedIndexChanged += new EventHandler(this.comboFrom_SelectedIndexChanged);

			// 
			// textFrom
			// 
			this.textFrom.Location = new System.Drawing.Point(75, 78);
			// Caps input at 14 characters. Key presses also go through
			// GlobalFunctions.HandleNumericTextBoxKeyPress, hooked below.
			this.textFrom.MaxLength = 14;
			this.textFrom.Size = new System.Drawing.Size(217, 23);
			this.textFrom.GotFocus += new EventHandler(this.textFrom_GotFocus);
			// Every edit re-runs Evaluate, so labelTo follows the typed value live.
			this.textFrom.TextChanged += new EventHandler(this.textFrom_TextChanged);
			this.textFrom.KeyPress += new KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);

			// 
			// imageLabelFrom
			// 
			this.imageLabelFrom.BackGroundImage = null;
			this.imageLabelFrom.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelFrom.Font = new System.Drawing.Font("Nina", 11F);
			this.imageLabelFrom.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelFrom.Location = new System.Drawing.Point(5, 48);
			this.imageLabelFrom.Multiline = false;
			this.imageLabelFrom.Size = new System.Drawing.Size(65, 23);
			this.imageLabelFrom.VrtAlign = ImageLabel.VAlign.Middle;
            this.imageLabelFrom.Enabled = false;
			// 
			// imageLabelTo
			// 
			this.imageLabelTo.BackGroundImage = null;
			this.imageLabelTo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTo.Font = new System.Drawing.Font("Nina", 11F);
			this.imageLabelTo.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelTo.Location = new System.Drawing.Point(5, 121);
			this.imageLabelTo.Multiline = false;
			this.imageLabelTo.Size = new System.Drawing.Size(65, 23);
			this.imageLabelTo.VrtAlign = ImageLabel.VAlign.Middle;
            this.imageLabelTo.Enabled = false;
			// 
			// labelTo
			// 
			this.labelTo.Font = new System.Drawing.Font("Nina", 11F);
			// Result row, placed below comboTo (y 121) at y 151. Evaluate writes the converted
			// value or an empty string here.
			this.labelTo.Location = new System.Drawing.Point(75, 151);
			this.labelTo.Size = new System.Drawing.Size(217, 23);
			// 
			// comboTo
			// 
			this.comboTo.Location = new System.Drawing.Point(75, 121);
			this.comboTo.Size = new System.Drawing.Size(217, 23);
			this.comboTo.SelectedIndexChanged += new EventHandler(this.comboTo_SelectedIndexChanged);

			// The Add order below is the order the controls enter the Controls collection, with
			// the input controls first and the captions after them.
			this.ClientSize = new System.Drawing.Size(320, 186);
			this.Controls.Add(this.imageLabelTitle);
			this.Controls.Add(this.comboConvert);
			this.Controls.Add(this.comboFrom);
			this.Controls.Add(this.textFrom);
			this.Controls.Add(this.comboTo);

			this.Controls.Add(this.imageLabelConvert);
			this.Controls.Add(this.imageLabelTo);
			this.Controls.Add(this.imageLabelFrom);
			this.Controls.Add(this.labelTo);
			
			// Load, Paint and Closing are hooked here in each layout method, not in the
			// constructor, so they exist whichever layout is built.
			this.Menu = this.mnuBar;
			this.Paint += new PaintEventHandler(frmMeasurements_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMeasurements_Closing);
			this.Load += new System.EventHandler(this.frmMeasurements_Load);

		}

		/// <summary>
		/// Portrait layout on a 240 by 266 client area. It uses narrower 155-pixel inputs and
		/// 10-point fonts, shows the title at the top, and pushes the rows down to y 42, 90, 120,
		/// 170 and 200. The caption labels stay enabled here.
		/// </summary>
		private void InitializeComponentPort() {
			
			this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitOptions = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutMelteRex = new System.Windows.Forms.MenuItem();
			this.comboConvert = new SearchComboBoxControl.SearchComboBox();
			this.imageLabelTitle = new ImageLabel();
			this.imageLabelConvert = new ImageLabel();
			this.comboFrom = new SearchComboBoxControl.SearchComboBox();
			this.textFrom = new System.Windows.Forms.TextBox();
			this.imageLabelFrom = new ImageLabel();
			this.imageLabelTo = new ImageLabel();
			this.labelTo = new System.Windows.Forms.Label();
			this.comboTo = new SearchComboBoxControl.SearchComboBox();

			
			
            // 
            // mnuBar
            // 
            this.mnuBar.MenuItems.Add(this.mitServices);
            this.mnuBar.MenuItems.Add(this.mitOptions);
            // 
            // mitServices
            // 
            this.mitServices.Text = "mitServices";
            // 
            // mitOptions
            // 
            this.mitOptions.MenuItems.Add(this.mitSettings);
            this.mitOptions.MenuItems.Add(this.mitHomeScreen);
            this.mitOptions.MenuItems.Add(this.mitSubscribe);
            this.mitOptions.MenuItems.Add(this.mitHelp);
            this.mitOptions.MenuItems.Add(this.mitAboutMelteRex);
            this.mitOptions.Text = "mitOptions";
            // 
            // mitSettings
            // 
            this.mitSettings.Text = "mitSettings";
            // 
            // mitHomeScreen
            // 
            this.mitHomeScreen.Text = "mitHomeScreen";
            // 
            // mitSubscribe
            // 
            this.mitSubscribe.Text = "mitSubscribe";
            // 
            // mitHelp
            // 
            this.mitHelp.Text = "mitHelp";
            // 
            // mitAboutMelteRex
            // 
            this.mitAboutMelteRex.Text = "mitAboutMelteRex";

			// 
			// comboConvert
			// 
			this.comboConvert.Font = new System.Drawing.Font("Nina", 10F);
			this.comboConvert.Location = new System.Drawing.Point(75, 42);
			this.comboConvert.Size = new System.Drawing.Size(155, 23);
			this.comboConvert.SelectedIndexChanged += new System.EventHandler(this.comboConvert_SelectedIndexChanged);
			// 
			// imageLabelTitle
			// 
			this.imageLabelTitle.BackGroundImage = null;
			this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
			this.imageLabelTitle.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelTitle.Location = new System.Drawing.Point(5, 3);
			this.imageLabelTitle.Multiline = false;
			this.imageLabelTitle.Size = new System.Drawing.Size(225, 23);
			this.imageLabelTitle.VrtAlign = ImageLabel.VAlign.Middle;
			this.imageLabelTitle.GotFocus += new EventHandler(imageLabelTitle_GotFocus);

			// 
			// imageLabelConvert
			// 
			this.imageLabelConvert.BackGroundImage = null;
			this.imageLabelConvert.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelConvert.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.imageLabelConvert.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelConvert.Location = new System.Drawing.Point(5, 42);
			this.imageLabelConvert.Multiline = false;
			this.imageLabelConvert.Size = new System.Drawing.Size(65, 23);
			this.imageLabelConvert.VrtAlign = ImageLabel.VAlign.Middle;
			this.imageLabelConvert.GotFocus += new EventHandler(imageLabelConvert_GotFocus);

			// 
			// comboFrom
			// 
			this.comboFrom.Font = new System.Drawing.Font("Nina", 10F);
			this.comboFrom.Location = new System.Drawing.Point(75, 90);
			this.comboFrom.Size = new System.Drawing.Size(155, 23);
			this.comboFrom.SelectedIndexChanged += new EventHandler(this.comboFrom_SelectedIndexChanged);

			// 
			// textFrom
			// 
			this.textFrom.Font = new System.Drawing.Font("Nina", 10F);
			this.textFrom.Location = new System.Drawing.Point(75, 120);
			this.textFrom.MaxLength = 14;
			this.textFrom.Size = new System.Drawing.Size(155, 23);
			this.textFrom.GotFocus += new EventHandler(this.textFrom_GotFocus);
			this.textFrom.TextChanged += new EventHandler(this.textFrom_TextChanged);
			this.textFrom.KeyPress += new KeyPressEventHandler(GlobalFunctions.HandleNumericTextBoxKeyPress);

			// 
			// imageLabelFrom
			// 
			this.imageLabelFrom.BackGroundImage = null;
			this.imageLabelFrom.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelFrom.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.imageLabelFrom.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelFrom.Location = new System.Drawing.Point(5, 90);
			this.imageLabelFrom.Multiline = false;
			this.imageLabelFrom.Size = new System.Drawing.Size(65, 23);
			this.imageLabelFrom.VrtAlign = ImageLabel.VAlign.Middle;
			// The From caption reuses imageLabelConvert_GotFocus, so focusing it moves focus to
			// comboConvert.
			this.imageLabelFrom.GotFocus += new EventHandler(imageLabelConvert_GotFocus);

			// 
			// imageLabelTo
			// 
			this.imageLabelTo.BackGroundImage = null;
			this.imageLabelTo.BdrStyle = System.Windows.Forms.BorderStyle.None;
			this.imageLabelTo.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
			this.imageLabelTo.HrzAlign = ImageLabel.HAlign.Left;
			this.imageLabelTo.Location = new System.Drawing.Point(5, 170);
			this.imageLabelTo.Multiline = false;
			this.imageLabelTo.Size = new System.Drawing.Size(65, 23);
			this.imageLabelTo.VrtAlign = ImageLabel.VAlign.Middle;

			// 
			// labelTo
			// 
			this.labelTo.Font = new System.Drawing.Font("Nina", 10F);
			this.labelTo.Location = new System.Drawing.Point(75, 200);
			this.labelTo.Size = new System.Drawing.Size(155, 23);
			// 
			// comboTo
			// 
			this.comboTo.Font = new System.Drawing.Font("Nina", 10F);
			this.comboTo.Location = new System.Drawing.Point(75, 170);
			this.comboTo.Size = new System.Drawing.Size(155, 23);
			this.comboTo.SelectedIndexChanged += new EventHandler(this.comboTo_SelectedIndexChanged);

			// Client area for the portrait layout. Its width (240) leaves 5 pixels right of the
			// 155-wide inputs that start at x 75.
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.imageLabelTitle);
			this.Controls.Add(this.comboConvert);
			this.Controls.Add(this.comboFrom);
			this.Controls.Add(this.textFrom);
			this.Controls.Add(this.comboTo);

			this.Controls.Add(this.imageLabelConvert);
			this.Controls.Add(this.imageLabelTo);
			this.Controls.Add(this.imageLabelFrom);
			this.Controls.Add(this.labelTo);
			
			this.Menu = this.mnuBar;
			this.Paint += new PaintEventHandler(frmMeasurements_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMeasurements_Closing);
			this.Load += new System.EventHandler(this.frmMeasurements_Load);

		}
	

		/// <summary>
		/// Overwrites the placeholder texts from the layout methods with strings looked up by
		/// resource key, including the form caption and every menu item.
		/// </summary>
		private void InitializeStrings() 
		{
			imageLabelTitle.Text = GlobalFunctions.GetResourceString("IDS_MEASUREMENTS"); 
			this.Text = GlobalFunctions.GetResourceString("strMelteRex"); 
			mitOptions.Text = GlobalFunctions.GetResourceString("strMenu"); 
			mitSettings.Text = GlobalFunctions.GetResourceString("strSettings"); 
			mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen"); 
			mitHelp.Text = GlobalFunctions.GetResourceString("strHelp"); 
			mitAboutMelteRex.Text = GlobalFunctions.GetResourceString("strAboutMelteRex"); 
			mitServices.Text = GlobalFunctions.GetResourceString("strServices"); 
			imageLabelConvert.Text = GlobalFunctions.GetResourceString("IDS_CONVERT"); 
			imageLabelFrom.Text = GlobalFunctions.GetResourceString("IDS_FROM"); 
			imageLabelTo.Text = GlobalFunctions.GetResourceString("IDS_TO"); 
			mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
        }


        private void InitializeMenues()
        {
            // this should come before handling of the Menus and Toolbars as the menuHandler has to be instantiated
            menuHandler = new MenuHandler(this, "Measurements");

            // Event hooking of all menu events
            mitServices.Click += new System.EventHandler(menuHandler.mitServices_Click);
            mitSubscribe.Click += new System.EventHandler(menuHandler.mitSubscribe_Click);
            mitSettings.Click += new System.EventHandler(menuHandler.mitSettings_Click);
            mitHomeScreen.Click += new System.EventHandler(menuHandler.mitHomeScreen_Click);
            mitHelp.Click += new System.EventHandler(menuHandler.mitHelp_Click);
            // The about item is routed to the handler method named mitAboutWorldMate_Click on
            // menuHandler.
            mitAboutMelteRex.Click += new System.EventHandler(menuHandler.mitAboutWorldMate_Click);
        }


		/// <summary>
		/// Setup order: register this form, load the background, hide the parent, fill categories,
		/// restore category and then From/To indices, and only then enable and run Evaluate.
		/// </summary>
		private void frmMeasurements_Load(System.Object sender, System.EventArgs e)
		{
			GlobalFunctions.currentForm = this;
			// The image is picked by size; every image label below and Paint use this same bitmap.
			m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.MeasurementsBackground);

			// Each image label receives the background bitmap through SetTransparentImage.
			imageLabelTitle.SetTransparentImage(m_BackgroungBmp);
			imageLabelConvert.SetTransparentImage(m_BackgroungBmp);
			imageLabelFrom.SetTransparentImage(m_BackgroungBmp);
			imageLabelTo.SetTransparentImage(m_BackgroungBmp);
			
			if (mParentForm != null) mParentForm.Hide();

			// Every category string from GlobalFunctions.getConversionCategories becomes one
			// comboConvert entry, in list order.
			ArrayList conversionCategories = GlobalFunctions.getConversionCategories();
			foreach (string concreetConversionCategory in conversionCategories) {
				comboConvert.Items.Add(concreetConversionCategory);
			}
			// Restores the saved category by text. A null saved value or one absent from the list
			// gives IndexOf -1, which falls back to 0. For example, saved "B" in list [A, B, C]
			// gives index 1. comboFrom and comboTo are only filled by
			// comboConvert_SelectedIndexChanged, so their indices are set after this.
			string xmlConversionCategoies = GlobalFunctions.Globals.PrConversionCategory;
			int iconvert = -1;
			if ( xmlConversionCategoies != null ) {
				iconvert = conversionCategories.IndexOf(xmlConversionCategoies);
			}
			if ( iconvert < 0 )
				iconvert = 0;
			comboConvert.SelectedIndex = iconvert;
			// The saved From index is reused only when it is non-negative and the category now
			// shown equals the saved one. For example, with saved category B at index 3, showing B
			// gives 3. If the category fell back to A, it gives 0.
			iconvert = GlobalFunctions.Globals.PrComboFromIndex;
			if ( iconvert < 0 || comboConvert.Text != xmlConversionCategoies )
				iconvert = 0;
			comboFrom.SelectedIndex = iconvert;
			// The same check applies for To, but the default is 1, which matches the first/second
			// pair that comboConvert_SelectedIndexChanged selects.
			iconvert = GlobalFunctions.Globals.PrComboToIndex;
			if ( iconvert < 0 || comboConvert.Text != xmlConversionCategoies )
				iconvert = 1;
			comboTo.SelectedIndex = iconvert;
			comboConvert.Focus();
			
			// Only now may Evaluate run. The explicit call shows a result for any text already
			// present.
			canEvaluate = true;
			Evaluate();
		}

		/// <summary>
		/// Reads textFrom, comboConvert's text and the two selected indices, and writes the outcome
		/// to labelTo. Every failure path leaves labelTo empty rather than stale.
		/// </summary>
		private void Evaluate()
		{
			if (!canEvaluate) return;
			// Empty input clears the result without attempting a parse.
			if (textFrom.Text == "") {
				labelTo.Text = "";
				return;
			}
			try {
				double valueFrom = Convert.ToDouble(textFrom.Text);
				double valueTo = GlobalFunctions.EvaluateMeasurementsItem(comboConvert.Text, comboFrom.SelectedIndex, comboTo.SelectedIndex, valueFrom);
				labelTo.Text = valueTo.ToString();
			}
			catch {
				labelTo.Text = "";
			}
		}


		/// <summary>
		/// Discards the typed value, then fills comboFrom and comboTo with the same list of types
		/// for the chosen category. It selects the first and second entries, so each category's
		/// list is expected to hold at least two types.
		/// </summary>
		private void comboConvert_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			textFrom.Text = "";
			comboFrom.Items.Clear();
			comboTo.Items.Clear();
			string concreetConversionCategory = comboConvert.Text;
			ArrayList concreetConversionTypes = GlobalFunctions.getConcreetConversionTypes(concreetConversionCategory);
			foreach (string concreetConversionType in concreetConversionTypes) {
				comboFrom.Items.Add(concreetConversionType);
				comboTo.Items.Add(concreetConversionType);
			}
			comboFrom.SelectedIndex = 0;
			comboTo.SelectedIndex = 1;
		}

		/// <summary>
		/// Saves state for the next Load: the last-form marker, the category text and both indices
		/// go into GlobalFunctions.Globals and are written out by WriteGlobalEntity. Control then
		/// returns to the parent form, if any.
		/// </summary>
		private void frmMeasurements_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The form is recorded as the integer value of eBriroLixForms.Measurements.
			GlobalFunctions.WriteUserLastFormToRegistry((int) eBriroLixForms.Measurements);
			GlobalFunctions.Globals.PrConversionCategory = comboConvert.Text;
			GlobalFunctions.Globals.PrComboFromIndex = comboFrom.SelectedIndex;
			GlobalFunctions.Globals.PrComboToIndex = comboTo.SelectedIndex;
			GlobalXmlFunctions.WriteGlobalEntity();  

			
			if (mParentForm != null) {
				mParentForm.Show();
				GlobalFunctions.currentForm = mParentForm;
			}

		}

		/// <summary>
		/// Runs on every repaint. It first registers this form as the displayed one and calls
		/// SendDestroyMessage, then stretches the full background bitmap over the client rectangle.
		/// </summary>
		private void frmMeasurements_Paint(object sender, PaintEventArgs e) {

			GlobalFunctions.currentDisplayedForm = this;
			GlobalFunctions.SendDestroyMessage();

			e.Graphics.DrawImage(m_BackgroungBmp, this.ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
			Pen blackpen = new Pen(Color.Black);
			Rectangle borderRect;
			// Draws a one-pixel black frame just outside each input and result control. For bounds
			// (75,78,217,23) the rectangle becomes (74,77,218,24). DrawRectangle strokes x 74 and
			// 292 and y 77 and 101, one pixel beyond the control's pixels 75–291 and 78–100.
			foreach(Control control in new Control[]{textFrom, labelTo, comboConvert, comboFrom, comboTo}) {
				borderRect = control.Bounds;
				borderRect.Offset(-1, -1);
				borderRect.Width += 1;
				borderRect.Height += 1;
				e.Graphics.DrawRectangle(blackpen, borderRect);
			}
			// The pen is created per paint and released here.
			blackpen.Dispose();
		}

		/// <summary>
		/// Focus landing on the title is passed on to comboTo.
		/// </summary>
		private void imageLabelTitle_GotFocus(object sender, EventArgs e) {
			comboTo.Focus();
		}

		private void imageLabelConvert_GotFocus(object sender, EventArgs e) {
			comboConvert.Focus();
		}

		/// <summary>
		/// When the input box gains focus, it calls GlobalFunctions to set the numbers input mode
		/// and to disable auto-complete for the focused control.
		/// </summary>
		private void textFrom_GotFocus(object sender, EventArgs e) {
			GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_NUMBERS);
			GlobalFunctions.DisableFoucusedControlAutoComplete();
		}

		/// <summary>
		/// Changing either unit re-runs Evaluate on the current input.
		/// </summary>
		private void comboFrom_SelectedIndexChanged(object sender, EventArgs e) {
			Evaluate();
		}

		private void comboTo_SelectedIndexChanged(object sender, EventArgs e) {
			Evaluate();
		}

		/// <summary>
		/// Fires on each edit, including the clearing done when the category changes.
		/// </summary>
		private void textFrom_TextChanged(object sender, EventArgs e) {
			Evaluate();
		}

	}
}
