/*
 * Shows a dialog for choosing a country, an optional state, a map type and whether the map is
 * animated, with each choice pre-filled from the global imagery settings. The constructor builds a
 * portrait or landscape layout and sets localized captions. It then fills the country list and
 * runs the country-change handler to build the state list, and restores the saved state, map type
 * and animation choice. Update copies the choices into the public properties and the global
 * settings, saves them, and returns DialogResult.Yes. Cancel returns DialogResult.No without
 * touching either. The parent form is hidden while the dialog is open and shown again when it
 * closes.
 */
namespace BriroLix
{

    using System.Drawing;
    using System.Windows.Forms;
    using System;
    using BriroLixLogic.General;
    using System.Collections;
    /// <summary>
    /// Example: 
    ///
    /// if (frm.ShowDialog() == DialogResult.Yes) { 
    ///
    ///		// handle update...
    ///
    /// } else { 
    ///
    ///           // cancel...
    ///
    /// }
    /// </summary>
    public class frmMapSelection : System.Windows.Forms.Form
	{
        #region Members
        private System.Windows.Forms.MainMenu mnuBar;
		/// <summary>
		/// Form hidden in frmMapSelection_Load and shown again in frmMapSelection_Closing; when it
		/// is null, neither handler does anything.
		/// </summary>
		private System.Windows.Forms.Form mParentForm;
        /// <summary>
        /// Result fields, assigned by mitUpdate_Click from the combo selections. The constructor
        /// does not read them; it sets up the controls from the global settings instead.
        /// </summary>
        private string mCountryCode;
        private string mStateCode;
        private string mMapType;
        private System.Windows.Forms.MenuItem mitUpdate;
        private System.Windows.Forms.MenuItem mitCancel;
        // manage the new info..
        private bool mAnimated;
        private SearchComboBoxControl.SearchComboBox cmbCountries;
        private SearchComboBoxControl.SearchComboBox cmbState;
        private SearchComboBoxControl.SearchComboBox cmbMapType;
        private SearchComboBoxControl.SearchComboBox cmbAnimated;
        private ImageLabelControl.ImageLabel ilTitle;
        private ImageLabelControl.ImageLabel ilCountry;
        private ImageLabelControl.ImageLabel ilState;
        private ImageLabelControl.ImageLabel ilType;
        private ImageLabelControl.ImageLabel ilAnimated;
        /// <summary>
        /// Zero-width text boxes added just before cmbCountries and just after cmbAnimated in the
        /// Controls collection. Their GotFocus handlers pass focus on to those two combos, so focus
        /// that reaches either box lands on the first or last combo.
        /// </summary>
        private System.Windows.Forms.TextBox txtForFocus1;
        private System.Windows.Forms.TextBox txtForFocus2;
        #endregion Members
        #region Properties
        /// <summary>
        /// Read by the caller after ShowDialog returns Yes; these hold values only once
        /// mitUpdate_Click has run.
        /// </summary>
        public string PrCountryCode
        {
            get { return mCountryCode; }
            set { mCountryCode = value; }
        }
        /// <summary>
        /// Empty string when the chosen country has no states, or when no state is selected.
        /// </summary>
        public string PrStateCode
        {
            get { return mStateCode; }
            set { mStateCode = value; }
        }
        /// <summary>
        /// One of the short codes produced by MapIndexToTypeCode, never the localized display text.
        /// </summary>
        public string PrMapType
        {
            get { return mMapType; }
            set { mMapType = value; }
        }
        /// <summary>
        /// True when the first entry ("Yes") of cmbAnimated was selected at update time.
        /// </summary>
        public bool PrAnimated
        {
            get { return mAnimated; }
            set { mAnimated = value; }
        }
        #endregion Properties
        #region Drawing Members
        /// <summary>
        /// Loaded once in the constructor and shared by the form's Paint handler and every
        /// ImageLabel as its transparent background.
        /// </summary>
        private System.Drawing.Image m_BackgroungBmp;
        /// <summary>
        /// States for all countries. It must be assigned before cmbCountries_SelectedIndexChanged
        /// first runs, because the handler walks it without a null check.
        /// </summary>
        ArrayList arrStates = null;
        #endregion Drawing Members
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="frmMapSelection"/> class.
        /// </summary>
        /// <param name="inParent">The in parent.</param>
        public frmMapSelection(Form inParent)
        {
            // Both layout methods create the same controls and wire the same events; only
            // positions and sizes differ. One of them must run before any line below touches a
            // control.
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
            }
            else
            {
                InitializeComponentLand();
            }
            this.mParentForm = inParent;

            // The background image is fetched here, so Paint and the labels below all use the same
            // image object.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);

            // Replaces the designer placeholder texts, such as "mitUpdate", with localized
            // captions.
            this.Text = GlobalFunctions.GetResourceString("strWorldMate");
            this.ilTitle.Text = GlobalFunctions.GetResourceString("strChangeMap");
            this.mitUpdate.Text = GlobalFunctions.GetResourceString("strUpdate");
            this.mitCancel.Text = GlobalFunctions.GetResourceString("strCancel");
            this.ilCountry.Text = GlobalFunctions.GetResourceString("strCountry");
            this.ilState.Text = GlobalFunctions.GetResourceString("strState");
            this.ilType.Text = GlobalFunctions.GetResourceString("strMapType");
            this.ilAnimated.Text = GlobalFunctions.GetResourceString("strAnimated");

            ilTitle.SetTransparentImage(m_BackgroungBmp);
            ilCountry.SetTransparentImage(m_BackgroungBmp);
            ilState.SetTransparentImage(m_BackgroungBmp);
            ilType.SetTransparentImage(m_BackgroungBmp);
            ilAnimated.SetTransparentImage(m_BackgroungBmp);
            // Get countries
            arrStates = GlobalFunctions.GetStatesArray();
            // Adds every country and remembers the index of the one matching the saved imagery
            // country. If none matches, index 0 is used; if several match, the last one wins.
            ArrayList arrCountries = GlobalFunctions.GetCountriesArray();
            int selection = 0;
            for (int i = 0; i < arrCountries.Count; i++)
            {
                cmbCountries.Items.Add(arrCountries[i]);
                if (((BriroLixLogic.Entities.CountryEntity)arrCountries[i]).PrISOCode == GlobalFunctions.GetGlobals().PrImageryCountry)
                {
                    selection = i;
                }
            }
            // The explicit handler call below builds the state list for the initial country,
            // whether or not this index assignment raised SelectedIndexChanged. If it did, the
            // list is simply rebuilt with the same result.
            cmbCountries.SelectedIndex = selection;
            this.cmbCountries_SelectedIndexChanged(null, null);

            // if we have any states for the country...
            // select the correct state for the current globals
            if (cmbState.Items.Count > 0 &&
                GlobalFunctions.GetGlobals().PrImageryState != "")
            {
                // Selects the state whose ISO code equals the saved one; the last match wins. With
                // no match, the handler's own choice stays in place.
                for (int i = 0; i < cmbState.Items.Count; i++)
                {
                    if (((BriroLixLogic.Entities.StateEntity)cmbState.Items[i]).PrISOCode == GlobalFunctions.GetGlobals().PrImageryState)
                    {
                        cmbState.SelectedIndex = i;
                    }
                }
            }

            // The order of these six entries must match the switch in MapIndexToTypeCode, because
            // a selected index is turned into a type code there and back.
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("strSatellite"));
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("strCurrentSurface"));
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("strDopplerRadar"));
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("strCurrentTemperatures"));
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("strPrecipitationForecast"));
            cmbMapType.Items.Add(GlobalFunctions.GetResourceString("str24HoursForecast"));

            // Starts at satellite, then moves to the index whose code equals the saved map type.
            // For example, a saved "doprad" gives i = 2. An unknown saved code leaves index 0.
            cmbMapType.SelectedIndex = 0;
            for (int i = 0; i < cmbMapType.Items.Count; i++)
            {
                if (GlobalFunctions.GetGlobals().PrImageryMapType == MapIndexToTypeCode(i))
                {
                    cmbMapType.SelectedIndex = i;
                }
            }
        
            // "Yes" must stay at index 0 and "No" at index 1, because mitUpdate_Click treats index
            // 0 as animated.
            cmbAnimated.Items.Add(GlobalFunctions.GetResourceString("strYes"));
            cmbAnimated.Items.Add(GlobalFunctions.GetResourceString("strNo"));
            if (GlobalFunctions.GetGlobals().PrImageryIsAnimated)
            {
                cmbAnimated.SelectedIndex = 0;
            }
            else
            {
                cmbAnimated.SelectedIndex = 1;
            }
		}
        #endregion // Constructor


		/// <summary>
		/// Only delegates to the base class; no fields are released here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Landscape layout with a 320x180 client area. Each label sits at x=5, and its combo sits
		/// at x=93 on the same row, at y = 43, 72, 100 and 128.
		/// </summary>
		private void InitializeComponentLand()
		{
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitUpdate = new System.Windows.Forms.MenuItem();
            this.mitCancel = new System.Windows.Forms.MenuItem();

            // 
            // mnuBar
            //			
            this.mnuBar.MenuItems.Add(this.mitUpdate);
            this.mnuBar.MenuItems.Add(this.mitCancel);
            // 
            // mitCancel
            // 
            this.mitCancel.Text = "mitCancel";
            this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);

            // 
            // mitUpdate
            // 
            this.mitUpdate.Text = "mitUpdate";
            this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
		

            // Controls are created before any property is set, because later blocks reference
            // them.
            this.txtForFocus1 = new TextBox();
            this.txtForFocus2 = new TextBox();
            this.ilAnimated = new ImageLabelControl.ImageLabel();
            this.ilType = new ImageLabelControl.ImageLabel();
            this.ilState = new ImageLabelControl.ImageLabel();
            this.ilCountry = new ImageLabelControl.ImageLabel();
            this.ilTitle = new ImageLabelControl.ImageLabel();
            this.cmbCountries = new SearchComboBoxControl.SearchComboBox();
            this.cmbState = new SearchComboBoxControl.SearchComboBox();
            this.cmbMapType = new SearchComboBoxControl.SearchComboBox();
            this.cmbAnimated = new SearchComboBoxControl.SearchComboBox();

            // 
            // txtForFocus1
            // 
            this.txtForFocus1.Location = new System.Drawing.Point(64 + 10, 6);
            this.txtForFocus1.Size = new System.Drawing.Size(0, 24);
            this.txtForFocus1.GotFocus += new System.EventHandler(this.txtForFocus1_GotFocus);
            // 
            // txtForFocus2
            // 
            this.txtForFocus2.Location = new System.Drawing.Point(64 + 10, 148);
            this.txtForFocus2.Size = new System.Drawing.Size(0, 24);
            this.txtForFocus2.GotFocus += new System.EventHandler(this.txtForFocus2_GotFocus);
            
            // 
            // ilAnimated
            // 
            this.ilAnimated.BackGroundImage = null;
            this.ilAnimated.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilAnimated.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilAnimated.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilAnimated.Location = new System.Drawing.Point(5, 128);
            this.ilAnimated.Multiline = false;
            this.ilAnimated.Size = new System.Drawing.Size(67, 23);//length width
            this.ilAnimated.Text = "ilAnimated";
            this.ilAnimated.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            
            // 
            // ilType
            // 
            this.ilType.BackGroundImage = null;
            this.ilType.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilType.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilType.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilType.Location = new System.Drawing.Point(5, 100);
            this.ilType.Multiline = false;
            this.ilType.Size = new System.Drawing.Size(67, 23);//length width
            this.ilType.Text = "ilType";
            this.ilType.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            

            // 
            // ilState
            // 
            this.ilState.BackGroundImage = null;
            this.ilState.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilState.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilState.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilState.Location = new System.Drawing.Point(5, 72);
            this.ilState.Multiline = false;
            this.ilState.Size = new System.Drawing.Size(67, 23);//length width
            this.ilState.Text = "ilState";
            this.ilState.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilCountry
            // 
            this.ilCountry.BackGroundImage = null;
            this.ilCountry.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilCountry.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilCountry.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            // 39 + 4 = 43, which matches cmbCountries' y so the label and combo share a row.
            this.ilCountry.Location = new System.Drawing.Point(5, 39+4);
            this.ilCountry.Multiline = false;
            this.ilCountry.Size = new System.Drawing.Size(67, 23);//length width
            this.ilCountry.Text = "ilCountry";
            this.ilCountry.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            
            // 
            // ilTitle
            // 
            this.ilTitle.BackGroundImage = null;
            this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilTitle.Font = new System.Drawing.Font("Nina", 11f, FontStyle.Bold);
            this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTitle.Location = new System.Drawing.Point(5, 4);
            this.ilTitle.Multiline = false;
            this.ilTitle.Size = new System.Drawing.Size(312, 22);//length width
            this.ilTitle.Text = "ilTitle";
            this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;

            // 
            // cmbCountries
            // 
            this.cmbCountries.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbCountries.Location = new System.Drawing.Point(93, 39 + 4);
            this.cmbCountries.Size = new System.Drawing.Size(210, 23);

            // 
            // cmbState
            // 
            this.cmbState.Enabled = false;
            this.cmbState.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbState.Location = new System.Drawing.Point(93, 72);
            this.cmbState.Size = new System.Drawing.Size(210, 23);
            
            // 
            // cmbMapType
            // 
            this.cmbMapType.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbMapType.Location = new System.Drawing.Point(93, 100);
            this.cmbMapType.Size = new System.Drawing.Size(210, 23);
            
            // 
            // cmbAnimated
            // 
            this.cmbAnimated.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbAnimated.Location = new System.Drawing.Point(93, 128);
            this.cmbAnimated.Size = new System.Drawing.Size(210, 23);

            // Wired here, after the combos exist and before the constructor adds countries, so
            // later selection changes rebuild the state list.
            this.cmbCountries.SelectedIndexChanged += new System.EventHandler(this.cmbCountries_SelectedIndexChanged);


            // 
            // frmMapSelection
            // 
            this.ClientSize = new System.Drawing.Size(320, 180);
            this.Controls.Add(this.ilTitle);
            this.Controls.Add(this.txtForFocus1);
            this.Controls.Add(this.cmbCountries);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.cmbMapType);
            this.Controls.Add(this.cmbAnimated);
            this.Controls.Add(this.txtForFocus2);
            this.Controls.Add(this.ilAnimated);
            this.Controls.Add(this.ilType);
            this.Controls.Add(this.ilState);
            this.Controls.Add(this.ilCountry);
            this.Menu = this.mnuBar;
            this.Text = "frmMapSelection";
            // Closing restores the parent, Load hides it, and Paint draws the background and the
            // combo borders.
            this.Closing +=new System.ComponentModel.CancelEventHandler(this.frmMapSelection_Closing);
            this.Load += new System.EventHandler(this.frmMapSelection_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMapSelection_Paint);
		}
		/// <summary>
		/// Portrait layout with a 240x266 client area. Labels are 128 - 60 = 68 wide at x=5, and
		/// combos are 155 wide at x=80 on rows y = 48, 77, 106 and 135.
		/// </summary>
		private void InitializeComponentPort()
		{
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitUpdate = new System.Windows.Forms.MenuItem();
            this.mitCancel = new System.Windows.Forms.MenuItem();

            // 
            // mnuBar
            //			
            this.mnuBar.MenuItems.Add(this.mitUpdate);
            this.mnuBar.MenuItems.Add(this.mitCancel);
            // 
            // mitCancel
            // 
            this.mitCancel.Text = "mitCancel";
            this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);

            // 
            // mitUpdate
            // 
            this.mitUpdate.Text = "mitUpdate";
            this.mitUpdate.Click += new System.EventHandler(this.mitUpdate_Click);
		

            this.txtForFocus1 = new TextBox();
            this.txtForFocus2 = new TextBox();
            this.ilAnimated = new ImageLabelControl.ImageLabel();
            this.ilType = new ImageLabelControl.ImageLabel();
            this.ilState = new ImageLabelControl.ImageLabel();
            this.ilCountry = new ImageLabelControl.ImageLabel();
            this.ilTitle = new ImageLabelControl.ImageLabel();
            this.cmbCountries = new SearchComboBoxControl.SearchComboBox();
            this.cmbState = new SearchComboBoxControl.SearchComboBox();
            this.cmbMapType = new SearchComboBoxControl.SearchComboBox();
            this.cmbAnimated = new SearchComboBoxControl.SearchComboBox();

            // 
            // txtForFocus1
            // 
            this.txtForFocus1.Location = new System.Drawing.Point(64 + 10, 6);
            this.txtForFocus1.Size = new System.Drawing.Size(0, 24);
            this.txtForFocus1.GotFocus += new System.EventHandler(this.txtForFocus1_GotFocus);
            // 
            // txtForFocus2
            // 
            this.txtForFocus2.Location = new System.Drawing.Point(64 + 10, 148);
            this.txtForFocus2.Size = new System.Drawing.Size(0, 24);
            this.txtForFocus2.GotFocus += new System.EventHandler(this.txtForFocus2_GotFocus);
            
            // 
            // ilAnimated
            // 
            this.ilAnimated.BackGroundImage = null;
            this.ilAnimated.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilAnimated.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilAnimated.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilAnimated.Location = new System.Drawing.Point(5, 135);
            this.ilAnimated.Multiline = false;
            // 128 - 60 = 68 pixels wide, which leaves room for the combo starting at x=80.
            this.ilAnimated.Size = new System.Drawing.Size(128 - 60, 23);//length width
            this.ilAnimated.Text = "ilAnimated";
            this.ilAnimated.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            
            // 
            // ilType
            // 
            this.ilType.BackGroundImage = null;
            this.ilType.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilType.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilType.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilType.Location = new System.Drawing.Point(5, 106);
            this.ilType.Multiline = false;
            this.ilType.Size = new System.Drawing.Size(128 - 60, 23);//length width
            this.ilType.Text = "ilType";
            this.ilType.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            

            // 
            // ilState
            // 
            this.ilState.BackGroundImage = null;
            this.ilState.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilState.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilState.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilState.Location = new System.Drawing.Point(5, 77);
            this.ilState.Multiline = false;
            this.ilState.Size = new System.Drawing.Size(128 - 60, 23);//length width
            this.ilState.Text = "ilState";
            this.ilState.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilCountry
            // 
            this.ilCountry.BackGroundImage = null;
            this.ilCountry.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilCountry.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Bold);
            this.ilCountry.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCountry.Location = new System.Drawing.Point(5, 48);
            this.ilCountry.Multiline = false;
            this.ilCountry.Size = new System.Drawing.Size(128 - 60, 23);//length width
            this.ilCountry.Text = "ilCountry";
            this.ilCountry.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            
            // 
            // ilTitle
            // 
            this.ilTitle.BackGroundImage = null;
            this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;//No=0,FixedSingle=1,Fixed3D=2
            this.ilTitle.Font = new System.Drawing.Font("Nina", 11f, FontStyle.Bold);
            this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTitle.Location = new System.Drawing.Point(5, 4);
            this.ilTitle.Multiline = false;
            this.ilTitle.Size = new System.Drawing.Size(230, 22);//length width
            this.ilTitle.Text = "ilTitle";
            this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;

            // 
            // cmbCountries
            // 
            this.cmbCountries.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbCountries.Location = new System.Drawing.Point(80, 48);
            this.cmbCountries.Size = new System.Drawing.Size(155, 23);

            // 
            // cmbState
            // 
            this.cmbState.Enabled = false;
            this.cmbState.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbState.Location = new System.Drawing.Point(80, 77);
            this.cmbState.Size = new System.Drawing.Size(155, 23);
            
            // 
            // cmbMapType
            // 
            this.cmbMapType.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbMapType.Location = new System.Drawing.Point(80, 106);
            this.cmbMapType.Size = new System.Drawing.Size(155, 23);
            
            // 
            // cmbAnimated
            // 
            this.cmbAnimated.Font = new System.Drawing.Font("Nina", 9f, FontStyle.Regular);
            this.cmbAnimated.Location = new System.Drawing.Point(80, 135);
            this.cmbAnimated.Size = new System.Drawing.Size(155, 23);

            this.cmbCountries.SelectedIndexChanged += new System.EventHandler(this.cmbCountries_SelectedIndexChanged);


            // 
            // frmMapSelection
            // 
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.ilTitle);
            this.Controls.Add(this.txtForFocus1);
            this.Controls.Add(this.cmbCountries);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.cmbMapType);
            this.Controls.Add(this.cmbAnimated);
            this.Controls.Add(this.txtForFocus2);
            this.Controls.Add(this.ilAnimated);
            this.Controls.Add(this.ilType);
            this.Controls.Add(this.ilState);
            this.Controls.Add(this.ilCountry);
            this.Menu = this.mnuBar;
            this.Text = "frmMapSelection";
            this.Closing +=new System.ComponentModel.CancelEventHandler(this.frmMapSelection_Closing);
            this.Load += new System.EventHandler(this.frmMapSelection_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMapSelection_Paint);
		}
		#endregion // Windows Form Designer generated code
        #region mitUpdate_Click
        /// <summary>
        /// Reads the selections in the order of the controls and stores them in the properties. It
        /// then copies them to the global settings, saves those, and closes the dialog with Yes.
        /// </summary>
        private void mitUpdate_Click(object sender, System.EventArgs e)
        {
            // get map selection..
            this.PrCountryCode = ((BriroLixLogic.Entities.CountryEntity)cmbCountries.SelectedItem).PrISOCode;
            // An empty or disabled state list, or no selection, yields an empty state code instead
            // of a cast on a null item.
            if (cmbState.Items.Count > 0 && cmbState.SelectedItem != null &&
                cmbState.SelectedIndex < cmbState.Items.Count)
            {
                this.PrStateCode = ((BriroLixLogic.Entities.StateEntity)cmbState.SelectedItem).PrISOCode;
            }
            else
            {
                this.PrStateCode = "";
            }
            // For example, selected index 3 gives "curtemp". Index -1 falls to the default,
            // "irsat".
            this.PrMapType = this.MapIndexToTypeCode(cmbMapType.SelectedIndex);
            if (cmbAnimated.SelectedIndex == 0)
            {
                this.PrAnimated = true;
            }
            else
            {
                this.PrAnimated = false;
            }
            // The globals are assigned before WriteGlobalEntity, so the save includes the new
            // choices.
            GlobalFunctions.GetGlobals().PrImageryCountry = this.PrCountryCode;
            GlobalFunctions.GetGlobals().PrImageryState = this.PrStateCode;
            GlobalFunctions.GetGlobals().PrImageryMapType = this.PrMapType;
            GlobalFunctions.GetGlobals().PrImageryIsAnimated = this.PrAnimated;
            GlobalXmlFunctions.WriteGlobalEntity();

            // Assigning DialogResult on a form shown with ShowDialog closes it, which then runs
            // frmMapSelection_Closing.
            this.DialogResult = DialogResult.Yes;
        }
        #endregion // mitUpdate_Click
        /// <summary>
        /// Maps a cmbMapType index to its type code: 0 to 5 give "irsat", "cursurf", "doprad",
        /// "curtemp", "precfcs" and "dayfcs". Any other index, including -1, gives "irsat", the
        /// same as index 0. The constructor also uses it in reverse, comparing each index's code
        /// with the saved one.
        /// </summary>
        private string MapIndexToTypeCode(int inIndex)
        {
            switch (inIndex)
            {
                case 0: return "irsat";
                case 1: return "cursurf";
                case 2: return "doprad";
                case 3: return "curtemp";
                case 4: return "precfcs";
                case 5: return "dayfcs";
                default: return "irsat";
            }
        }
		/// <summary>
		/// Hides the parent while the dialog is up and puts initial focus on the country list.
		/// </summary>
		private void frmMapSelection_Load(object sender, System.EventArgs e)
		{
			if (this.mParentForm != null) 
			{
				// mode...
				mParentForm.Hide();
			}
            this.cmbCountries.Focus();
		}
		/// <summary>
		/// Runs on every close path (Update, Cancel or any other close), so the parent is always
		/// shown again when there is one.
		/// </summary>
		private void frmMapSelection_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (mParentForm != null) 
			{
				// mode...
				mParentForm.Show();
			}
		}

        #region Drawing
        /// <summary>
        /// Draws the whole background image scaled into the client rectangle, then outlines each
        /// combo box. It also calls into GlobalFunctions on every repaint, not only the first.
        /// </summary>
        private void frmMapSelection_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.DrawImage(m_BackgroungBmp,//1	Background image
                this.ClientRectangle,//2	where to draw at the destination bitmap//destRect 
                new System.Drawing.Rectangle(0, 0,//4	Source x,y. // The parameter is of type System. Drawing. 
                m_BackgroungBmp.Width, m_BackgroungBmp.Height//5	Source width, source height    sourceRect 
                ), GraphicsUnit.Pixel);//6	Pixel for No resize. GraphicsUnit. Pixel or Millimeter or Display or Document or Inch or Point or World
            // draw border for all controls
            Pen blackPen = new Pen(Color.Black);

            // Only the four combo boxes get a border; the labels and focus boxes do not.
            Control[] ctrls = {
                              this.cmbCountries, this.cmbState,this.cmbMapType,
                              this.cmbAnimated
                              };
            foreach (Control ctrl in ctrls)
            {
                Rectangle rect;
                rect = ctrl.Bounds;
                // Grows the rectangle one pixel outward on the top and left. Because DrawRectangle
                // covers width + 1 and height + 1 pixels, it also ends one pixel outside on the
                // right and bottom. For example, bounds (93, 43, 210, 23) become (92, 42, 211,
                // 24), and the outline spans x 92 to 303 and y 42 to 66 around a combo covering x
                // 93 to 302 and y 43 to 65.
                rect.Offset(-1, -1);
                rect.Width += 1;
                rect.Height += 1;
                e.Graphics.DrawRectangle(blackPen, rect);
            }
            // A new Pen is created on every paint, so it is disposed once the borders are drawn.
            blackPen.Dispose();
            // Runs on every Paint, so the current-form reference is refreshed each time this form
            // repaints.
            GlobalFunctions.currentDisplayedForm = this;
            GlobalFunctions.SendDestroyMessage();
        }

        #endregion // Drawing
        /// <summary>
        /// Closes the dialog with No. The properties and the global settings keep whatever values
        /// they held before.
        /// </summary>
        private void mitCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        // country selected...
        private void cmbCountries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Rebuilds the state list from arrStates, keeping its order and taking only states
            // whose country code equals the selected country's ISO code. The entry matching the
            // saved imagery state is pre-selected; otherwise the first entry is. For example, if
            // three states match and the saved one is the second, selected becomes 1. A country
            // with no states leaves the list empty and disabled.
            cmbState.Items.Clear();
            bool stateAdded = false;
            int selected = 0;
            for (int i = 0; i < arrStates.Count; i++)
            {
                if (((BriroLixLogic.Entities.StateEntity)arrStates[i]).PrCountryCode == ((BriroLixLogic.Entities.CountryEntity)cmbCountries.SelectedItem).PrISOCode)
                {
                    cmbState.Items.Add(arrStates[i]);
                    if (((BriroLixLogic.Entities.StateEntity)arrStates[i]).PrISOCode == GlobalFunctions.GetGlobals().PrImageryState)
                    {
                        // Count - 1 is the index of the item just added; if several states match,
                        // the last one wins.
                        selected = (cmbState.Items.Count-1);
                    }
                    stateAdded = true;
                }
            }
            // Disabling the empty list keeps the user from opening a state combo that has nothing
            // to pick.
            cmbState.Enabled = stateAdded;
            // SelectedIndex is set only when the list is non-empty, so an empty list keeps no
            // selection.
            if (cmbState.Items.Count > 0)
            {
                cmbState.SelectedIndex = selected;
            }
        }
        /// <summary>
        /// Focus that reaches the hidden box after the last combo moves back to cmbAnimated.
        /// </summary>
        private void txtForFocus2_GotFocus(object sender, EventArgs e)
        {
            cmbAnimated.Focus();
        }

        /// <summary>
        /// Focus that reaches the hidden box before the first combo moves on to cmbCountries.
        /// </summary>
        private void txtForFocus1_GotFocus(object sender, EventArgs e)
        {
            cmbCountries.Focus();
            
        }
	}
}
