/*
 * Dialog that lets the user choose the city whose weather is shown, in one of three modes: picking
 * from a fixed city list, searching a city name within a chosen country, or looking up a US zip
 * code. The constructor builds the portrait or landscape layout, fills the combo boxes, copies the
 * caller's current choice into the fields and calls FixUIfromData to show only the controls of
 * that mode; changing cbxSelectBy runs FixUIfromData again. The Done menu turns the choice into
 * the Pr properties, using a GlobalFunctions lookup in search and zip modes, and sets PrIsDone
 * before closing, so the caller reads those properties after the form closes. Load hides the
 * parent form and Closing shows it again, moving GlobalFunctions.currentForm between them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BriroLixLogic.General;
using BriroLixLogic.Entities;

namespace BriroLix
{
	/// <summary>
	/// The same fields hold both the starting selection passed in and the result, so after closing
	/// the properties describe a confirmed choice only when PrIsDone is true; after a cancel they
	/// can still hold indexes that the combo handlers changed while the dialog was open.
	/// </summary>
	public class frmChangeWeatherCity : System.Windows.Forms.Form
	{
        #region members
        private ImageLabelControl.ImageLabel ilTitle;
        private ImageLabelControl.ImageLabel ilSelectBy;
        private ImageLabelControl.ImageLabel ilCity;
        private ImageLabelControl.ImageLabel ilCountry;
        private ImageLabelControl.ImageLabel ilCityName;
        private ImageLabelControl.ImageLabel ilUsZipCode;
        private SearchComboBoxControl.SearchComboBox cbxSelectBy;
        private SearchComboBoxControl.SearchComboBox cbxCity;
        private SearchComboBoxControl.SearchComboBox cbxCountry;
        private System.Windows.Forms.TextBox txtCityName;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mitDone;
        private System.Windows.Forms.MenuItem mitCancel;
        /// <summary>
        /// Form hidden while this dialog is open and shown again when it closes; when null, no form
        /// is hidden or reshown.
        /// </summary>
        private System.Windows.Forms.Form mParentForm = null;
        /// <summary>
        /// Current selection mode. It is set from the constructor argument, changed by cbxSelectBy,
        /// and decides which controls FixUIfromData shows; its integer value also serves as an
        /// index into cbxSelectBy.Items.
        /// </summary>
        private BriroLixLogic.General.eSelectByIndexes mSelectBy = BriroLixLogic.General.eSelectByIndexes.FROM_LIST;
        /// <summary>
        /// Index into cbxCity.Items, kept in step with the combo by cbxCity_SelectedIndexChanged,
        /// so it changes as soon as the selection moves, even if the dialog is later cancelled.
        /// </summary>
        private int mCityIndexFromList = 0;
        private string mCityName = "";
        /// <summary>
        /// Weather code of the country passed in or used by the last successful search; only the
        /// constructor and getCityDataByFreeText write it.
        /// </summary>
        private string mCountryWeatherCode = "";
        private string mCityUsZip = "";
        /// <summary>
        /// Index into cbxCountry.Items, updated by cbxCountry_SelectedIndexChanged and used by
        /// FixUIfromData to restore the country selection in search mode.
        /// </summary>
        private int mCounryIndexFromList = 0;
        /// <summary>
        /// Weather code of the chosen city, filled only by a successful Done, either from the
        /// selected list entry or from the first value a lookup returns.
        /// </summary>
        private string mWeatherCode = "";
        /// <summary>
        /// Set true only when Done resolves a city; callers read it through PrIsDone to tell a
        /// confirmed choice from a cancel.
        /// </summary>
        private bool misDone = false;
        private System.Windows.Forms.TextBox txtUsZipCode;
        private System.Windows.Forms.TextBox txtLostFocus3;
        private System.Windows.Forms.TextBox txtLostFocus1;
        private System.Windows.Forms.TextBox txtLostFocus2;
        private System.Windows.Forms.TextBox txtLostFocus4;
        /// <summary>
        /// Background image obtained once in the constructor; painted across the whole client area
        /// and passed to the image labels so they draw as transparent over it.
        /// </summary>
        private Image m_BackgroungBmp;

        //Size and location landscape
        private int FIRST_IMAGE_LABEL_X = 2;
        /// <summary>
        /// The cast truncates, so with a factor of 1.5 the value 45 becomes 67.
        /// </summary>
        private int FIRST_IMAGE_LABEL_Y = (int)(45d * StaticStuff.LargeSmartphoneYRelation);
        private int FIRST_CONTROL_X = 121;
        private int FIRST_CONTROL_Y = (int)(45d * StaticStuff.LargeSmartphoneYRelation);
        
        private int SECOND_IMAGE_LABEL_X = 2;
        private int SECOND_IMAGE_LABEL_Y = (int)(75d * StaticStuff.LargeSmartphoneYRelation);
        private int SECOND_CONTROL_X = 121;
        private int SECOND_CONTROL_Y = (int)(75d * StaticStuff.LargeSmartphoneYRelation);

        private int SELECT_BY_LBL_LOC_X = 2;
        private int SELECT_BY_LBL_LOC_Y = 30;
        private int SELECT_BY_CBX_LOC_X = 121;
        private int SELECT_BY_CBX_LOC_Y = 30;

        private int COMBO_BOX_SIZE_X = 112;
        private int COMBO_BOX_SIZE_Y = 25;
        #endregion
        #region properties
        public int PrCountryIndex
        {
            get { return mCounryIndexFromList; }
            set { mCounryIndexFromList = value; }
        }
        /// <summary>
        /// Read-only to callers; only mitDone_Click, the two lookup methods and mitCancel_Click
        /// change the value behind it.
        /// </summary>
        public bool PrIsDone
        {
            get { return misDone; }
        }
        public BriroLixLogic.General.eSelectByIndexes PrSelectBy
        {
            get { return mSelectBy; }
            set { mSelectBy = value; }
        }
        public int PrCityIndexFromList
        {
            get { return mCityIndexFromList; }
            set { mCityIndexFromList = value; }
        }
        public string PrCityName
        {
            get { return mCityName; }
            set { mCityName = value; }
        }
        public string PrCountryWeatherCode
        {
            get { return mCountryWeatherCode; }
            set { mCountryWeatherCode = value; }
        }
        public string PrCityUsZip
        {
            get { return mCityUsZip; }
            set { mCityUsZip = value; }
        }
        public string PrWeatherCode
        {
            get { return mWeatherCode; }
            set { mWeatherCode = value; }
        }
        #endregion
        #region constructors and initialization functions

        /// <summary>
        /// Builds the layout for the current screen orientation first, because every control field
        /// is created there. It then records the caller's current choice, loads texts and list
        /// contents, and finally calls FixUIfromData, which needs the background image, the filled
        /// combo boxes and the stored indexes already in place.
        /// </summary>
        public frmChangeWeatherCity(System.Windows.Forms.Form inParentForm, BriroLixLogic.General.eSelectByIndexes inSelectBy, int inCityIndex, string inCityName,
            string inCountryWeatherCode, string inCityUsZip, int inCountryIndex)
        {
            //
            // Required for Windows Form Designer support
            //
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
            }
            else
            {
                InitializeComponentLand();
            }           
            // Fetched before FixUIfromData, which hands it to each label it makes visible.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
            mParentForm = inParentForm;
            PrSelectBy = inSelectBy;
            PrCityIndexFromList = inCityIndex;
            PrCityName = inCityName;
            PrCountryWeatherCode = inCountryWeatherCode;
            PrCityUsZip = inCityUsZip;            
            // Title and label texts come from resources and replace the placeholder texts set in
            // the layout methods.
            this.Text = GlobalFunctions.GetResourceString("strWorldMate");
            ilTitle.Text = GlobalFunctions.GetResourceString("strSelectCity");
            ilUsZipCode.Text = GlobalFunctions.GetResourceString("strFromUSZip");
            ilCityName.Text = GlobalFunctions.GetResourceString("strCityName");
            ilCountry.Text = GlobalFunctions.GetResourceString("strCountry");
            ilCity.Text = GlobalFunctions.GetResourceString("strCity");
            ilSelectBy.Text = GlobalFunctions.GetResourceString("strSelectFrom");
            // Items must be added in the order of eSelectByIndexes, because the rest of the form
            // compares cbxSelectBy.SelectedIndex with the enum values cast to int; the item at
            // index (int)FROM_US_ZIP has to be the zip entry.
            cbxSelectBy.Items.Add(GlobalFunctions.GetResourceString("strFromList"));
            cbxSelectBy.Items.Add(GlobalFunctions.GetResourceString("strFromSearch"));
            cbxSelectBy.Items.Add(GlobalFunctions.GetResourceString("strFromUSZip"));
            // Items are stored as GetCitiesArray returns them; mitDone_Click later casts the
            // selected city to cityEntity, and getCityDataByFreeText casts country items to
            // CountryEntity.
            ArrayList tmpCities = GlobalFunctions.GetCitiesArray();
            for (int i = 0; i < tmpCities.Count; i++)
                cbxCity.Items.Add(tmpCities[i]);
            ArrayList tmpCountries = GlobalFunctions.GetCountriesArray();
            for (int i = 0; i < tmpCountries.Count; i++)
                cbxCountry.Items.Add(tmpCountries[i]);
            // Stored before FixUIfromData, whose search branch selects this country.
            mCounryIndexFromList = inCountryIndex;
            ilTitle.SetTransparentImage(m_BackgroungBmp);
            ilSelectBy.SetTransparentImage(m_BackgroungBmp);
            // Only the text box of the starting mode receives the caller's text; the other one
            // stays empty.
            if (inSelectBy == BriroLixLogic.General.eSelectByIndexes.FROM_SEARCH)
            {
                mCounryIndexFromList = inCountryIndex;
                txtCityName.Text = this.PrCityName;
            }
            else if (this.PrSelectBy == BriroLixLogic.General.eSelectByIndexes.FROM_US_ZIP)
            {
                txtUsZipCode.Text = this.PrCityUsZip;
            }
            // Passing false lets FixUIfromData set cbxSelectBy to the starting mode; if that
            // assignment raises SelectedIndexChanged, the handler runs FixUIfromData(true) for the
            // same mode before this call continues.
            FixUIfromData(false);            
            // Keyboard focus starts on the mode selector.
            cbxSelectBy.Focus();
        }

        /// <summary>
        /// Shows the label and input of the mode in PrSelectBy and hides those of the other modes,
        /// which share screen positions in both layouts; in landscape the zip box, country combo
        /// and city combo all sit at y 66. The flag is true when called from cbxSelectBy's own
        /// change handler, where the combo already shows the mode, so it is not assigned again. The
        /// three checks are separate ifs, but a given mode matches only one of them.
        /// </summary>
        public void FixUIfromData(bool IsFromSelectByChangeEvent)
        {
             if (this.PrSelectBy == BriroLixLogic.General.eSelectByIndexes.FROM_US_ZIP)
            {
                if (!IsFromSelectByChangeEvent)
                    cbxSelectBy.SelectedIndex = (int)eSelectByIndexes.FROM_US_ZIP;
                 // The city-name and list controls are hidden because the zip row occupies the
                 // same place on screen.
                 txtCityName.Visible = false;
                 cbxCountry.Visible = false;
                 cbxCity.Visible = false;
                 ilCity.Visible = false;
                 ilCountry.Visible = false;
                 ilCityName.Visible = false;
                 ilUsZipCode.SetTransparentImage(m_BackgroungBmp);
                 txtUsZipCode.Visible = true;
                 ilUsZipCode.Visible = true;
                 txtUsZipCode.Invalidate();
            }
            if (this.PrSelectBy == BriroLixLogic.General.eSelectByIndexes.FROM_SEARCH)
            {
                if (!IsFromSelectByChangeEvent)
                    cbxSelectBy.SelectedIndex = (int)eSelectByIndexes.FROM_SEARCH;
                txtUsZipCode.Visible = false;
                cbxCity.Visible = false;
                ilCity.Visible = false;
                ilCountry.Visible = true;
                ilCityName.Visible = true;
                ilUsZipCode.Visible = false;
                ilCityName.SetTransparentImage(m_BackgroungBmp);
                ilCountry.SetTransparentImage(m_BackgroungBmp);
                txtCityName.Visible = true;
                cbxCountry.Visible = true;                
                // Any exception from assigning the stored country index is swallowed and the combo
                // keeps its current selection; a resulting selection of -1 falls back to the first
                // country. cbxCountry_SelectedIndexChanged copies whatever ends up selected back
                // into mCounryIndexFromList.
                try
                {
                    cbxCountry.SelectedIndex = mCounryIndexFromList;
                    if (cbxCountry.SelectedIndex == -1)
                        cbxCountry.SelectedIndex = 0;
                    cbxCountry.Invalidate();
                }
                catch
                { }
            }
            if (this.PrSelectBy == BriroLixLogic.General.eSelectByIndexes.FROM_LIST)
            {
                if (!IsFromSelectByChangeEvent)
                    cbxSelectBy.SelectedIndex = (int)eSelectByIndexes.FROM_LIST;                
                txtCityName.Visible = false;
                cbxCountry.Visible = false;
                txtUsZipCode.Visible = false;
                txtCityName.Visible = false;
                cbxCountry.Visible = false;
                ilCountry.Visible = false;
                ilCityName.Visible = false;
                ilUsZipCode.Visible = false;
                ilCity.SetTransparentImage(m_BackgroungBmp);
                cbxCity.Visible = true;
                ilCity.Visible = true;
                // This assignment is outside any try block, so mCityIndexFromList must be an index
                // the city combo accepts; a resulting selection of -1 is replaced by the first
                // city.
                cbxCity.SelectedIndex = mCityIndexFromList;
                if (cbxCity.SelectedIndex == -1)
                    cbxCity.SelectedIndex = 0;                
                cbxCity.Invalidate();
            }
            // Repaints txtCityName's area plus the one-pixel frame Paint draws around it, so the
            // frame appears or disappears with the box. In landscape, bounds at 104,99 sized 201
            // by 21 inflate to 103,98 sized 203 by 23, which covers the frame drawn at 103,98
            // sized 202 by 22.
            Rectangle rectToUpdate = txtCityName.Bounds;
            rectToUpdate.Inflate(1, 1);
            this.Invalidate(rectToUpdate);
        }
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentLand()
        {
            this.cbxSelectBy = new SearchComboBoxControl.SearchComboBox();
            this.ilTitle = new ImageLabelControl.ImageLabel();
            this.ilSelectBy = new ImageLabelControl.ImageLabel();
            this.ilCity = new ImageLabelControl.ImageLabel();
            this.ilCountry = new ImageLabelControl.ImageLabel();
            this.ilCityName = new ImageLabelControl.ImageLabel();
            this.ilUsZipCode = new ImageLabelControl.ImageLabel();
            this.cbxCity = new SearchComboBoxControl.SearchComboBox();
            this.cbxCountry = new SearchComboBoxControl.SearchComboBox();
            this.txtCityName = new System.Windows.Forms.TextBox();
            this.txtUsZipCode = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            this.mitCancel = new System.Windows.Forms.MenuItem();
            this.txtLostFocus1 = new System.Windows.Forms.TextBox();
            this.txtLostFocus2 = new System.Windows.Forms.TextBox();
            this.txtLostFocus3 = new System.Windows.Forms.TextBox();
            this.txtLostFocus4 = new System.Windows.Forms.TextBox();
            // 
            // cbxSelectBy
            // 
            this.cbxSelectBy.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.cbxSelectBy.Location = new System.Drawing.Point(104, 34);
            this.cbxSelectBy.Size = new System.Drawing.Size(201, 21);
            this.cbxSelectBy.SelectedIndexChanged += new System.EventHandler(this.cbxSelectBy_SelectedIndexChanged);           
            // 
            // ilTitle
            // 
            this.ilTitle.BackGroundImage = null;
            this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTitle.Location = new System.Drawing.Point(5, 4);
            this.ilTitle.Multiline = false;
            this.ilTitle.Size = new System.Drawing.Size(300, 23);
            this.ilTitle.Text = "ilTitle";
            this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilSelectBy
            // 
            this.ilSelectBy.BackGroundImage = null;
            this.ilSelectBy.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilSelectBy.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilSelectBy.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilSelectBy.Location = new System.Drawing.Point(5, 34);
            this.ilSelectBy.Multiline = false;
            this.ilSelectBy.Size = new System.Drawing.Size(93, 23);
            this.ilSelectBy.Text = "Select By";
            this.ilSelectBy.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilCity
            // 
            this.ilCity.BackGroundImage = null;
            this.ilCity.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCity.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilCity.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCity.Location = new System.Drawing.Point(5, 66);
            this.ilCity.Multiline = false;
            this.ilCity.Size = new System.Drawing.Size(72, 23);
            this.ilCity.Text = "City";
            this.ilCity.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilCountry
            // 
            this.ilCountry.BackGroundImage = null;
            this.ilCountry.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCountry.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilCountry.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCountry.Location = new System.Drawing.Point(5, 66);
            this.ilCountry.Multiline = false;
            this.ilCountry.Size = new System.Drawing.Size(72, 23);
            this.ilCountry.Text = "Country";
            this.ilCountry.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilCityName
            // 
            this.ilCityName.BackGroundImage = null;
            this.ilCityName.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCityName.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilCityName.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCityName.Location = new System.Drawing.Point(5, 99);
            this.ilCityName.Multiline = false;
            this.ilCityName.Size = new System.Drawing.Size(72, 23);
            this.ilCityName.Text = "City Name";
            this.ilCityName.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // ilUsZipCode
            // 
            this.ilUsZipCode.BackGroundImage = null;
            this.ilUsZipCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilUsZipCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.ilUsZipCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilUsZipCode.Location = new System.Drawing.Point(5, 66);
            this.ilUsZipCode.Multiline = false;
            this.ilUsZipCode.Size = new System.Drawing.Size(80, 23);
            this.ilUsZipCode.Text = "Us ZipCode";
            this.ilUsZipCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // cbxCity
            // 
            this.cbxCity.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.cbxCity.Location = new System.Drawing.Point(104, 66);
            this.cbxCity.Size = new System.Drawing.Size(201, 21);
            this.cbxCity.SelectedIndexChanged += new System.EventHandler(this.cbxCity_SelectedIndexChanged);
            // 
            // cbxCountry
            // 
            this.cbxCountry.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.cbxCountry.Location = new System.Drawing.Point(104, 66);
            this.cbxCountry.Size = new System.Drawing.Size(201, 21);
            this.cbxCountry.SelectedIndexChanged += new System.EventHandler(this.cbxCountry_SelectedIndexChanged);
            // 
            // txtCityName
            // 
            this.txtCityName.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtCityName.Location = new System.Drawing.Point(104, 99);
            this.txtCityName.Size = new System.Drawing.Size(201, 21);
            // 
            // txtUsZipCode
            // 
            this.txtUsZipCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtUsZipCode.Location = new System.Drawing.Point(104, 66);
            this.txtUsZipCode.Size = new System.Drawing.Size(201, 21);
            this.txtUsZipCode.GotFocus += new System.EventHandler(this.txtUsZipCode_GotFocus);
            // The zip box uses GlobalFunctions' shared key-press handler rather than a handler of
            // this form.
            this.txtUsZipCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(BriroLixLogic.General.GlobalFunctions.HandleNumericTextBoxKeyPress);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mitDone);
            this.mainMenu1.MenuItems.Add(this.mitCancel);
            // 
            // mitDone
            // 
            this.mitDone.Text = "Done";
            this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
            // 
            // mitCancel
            // 
            this.mitCancel.Text = "Cancel";
            this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);
            // 
            // txtLostFocus1
            // 
            this.txtLostFocus1.Location = new System.Drawing.Point(0, 0);
            this.txtLostFocus1.Size = new System.Drawing.Size(20, 24);
            // 
            // txtLostFocus2
            // 
            this.txtLostFocus2.Location = new System.Drawing.Point(10, 0);
            this.txtLostFocus2.Size = new System.Drawing.Size(20, 24);
            // 
            // txtLostFocus3
            // 
            this.txtLostFocus3.Location = new System.Drawing.Point(120, 168);
            // txtLostFocus3 and txtLostFocus4 have zero width, so they can take focus without
            // being seen; their GotFocus handlers pass focus on to a real input.
            this.txtLostFocus3.Size = new System.Drawing.Size(0, 24);
            this.txtLostFocus3.Text = "textBox3";
            this.txtLostFocus3.GotFocus += new System.EventHandler(this.txtLostFocus3_GotFocus);
            // 
            // txtLostFocus4
            // 
            this.txtLostFocus4.Location = new System.Drawing.Point(64, 168);
            this.txtLostFocus4.Size = new System.Drawing.Size(0, 24);
            this.txtLostFocus4.Text = "textBox1";
            this.txtLostFocus4.GotFocus += new System.EventHandler(this.txtLostFocus4_GotFocus);
            // 
            // frmChangeWeatherCity
            // 
            this.ClientSize = new System.Drawing.Size(320, 180);
            // txtLostFocus4 is added before cbxSelectBy and txtLostFocus3 after the inputs, so the
            // two invisible boxes bracket the visible inputs in the form's control order.
            this.Controls.Add(this.txtLostFocus4);
            this.Controls.Add(this.cbxSelectBy);
            this.Controls.Add(this.cbxCity);
            this.Controls.Add(this.cbxCountry);
            this.Controls.Add(this.txtCityName);
            this.Controls.Add(this.txtUsZipCode);
            this.Controls.Add(this.txtLostFocus3);
            this.Controls.Add(this.ilTitle);
            this.Controls.Add(this.ilUsZipCode);
            this.Controls.Add(this.ilCityName);
            this.Controls.Add(this.ilCountry);
            this.Controls.Add(this.ilCity);
            this.Controls.Add(this.ilSelectBy);
            this.Menu = this.mainMenu1;
            this.Text = "frmChangeWeatherCity";
            // Paint draws the background and control frames; Load and Closing swap this form with
            // mParentForm.
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeWeatherCity_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeWeatherCity_Closing);
            this.Load += new System.EventHandler(this.frmChangeWeatherCity_Load);
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponentPort()
        {
            this.cbxSelectBy = new SearchComboBoxControl.SearchComboBox();
            this.ilTitle = new ImageLabelControl.ImageLabel();
            this.ilSelectBy = new ImageLabelControl.ImageLabel();
            this.ilCity = new ImageLabelControl.ImageLabel();
            this.ilCountry = new ImageLabelControl.ImageLabel();
            this.ilCityName = new ImageLabelControl.ImageLabel();
            this.ilUsZipCode = new ImageLabelControl.ImageLabel();
            this.cbxCity = new SearchComboBoxControl.SearchComboBox();
            this.cbxCountry = new SearchComboBoxControl.SearchComboBox();
            this.txtCityName = new System.Windows.Forms.TextBox();
            this.txtUsZipCode = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            this.mitCancel = new System.Windows.Forms.MenuItem();
            this.txtLostFocus1 = new System.Windows.Forms.TextBox();
            this.txtLostFocus2 = new System.Windows.Forms.TextBox();
            this.txtLostFocus3 = new System.Windows.Forms.TextBox();
            this.txtLostFocus4 = new System.Windows.Forms.TextBox();
            // 
            // cbxSelectBy
            // 
            this.cbxSelectBy.Location = new System.Drawing.Point(5, 58);
            this.cbxSelectBy.Size = new System.Drawing.Size(230, 23);
            this.cbxSelectBy.SelectedIndexChanged += new System.EventHandler(this.cbxSelectBy_SelectedIndexChanged);
            // 
            // ilTitle
            // 
            this.ilTitle.BackGroundImage = null;
            this.ilTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            this.ilTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilTitle.Location = new System.Drawing.Point(5, 3);
            this.ilTitle.Multiline = false;
            this.ilTitle.Size = new System.Drawing.Size(230, 23);
            this.ilTitle.Text = "ilTitle";
            this.ilTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            //
            // ilSelectBy
            //
            this.ilSelectBy.BackGroundImage = null;
            this.ilSelectBy.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilSelectBy.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilSelectBy.Location = new System.Drawing.Point(5, 30);
            this.ilSelectBy.Multiline = false;
            this.ilSelectBy.Size = new System.Drawing.Size(230, 23);
            this.ilSelectBy.Text = "Select By";
            this.ilSelectBy.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            //
            // ilCity
            //
            this.ilCity.BackGroundImage = null;
            this.ilCity.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCity.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCity.Location = new System.Drawing.Point(5, 86);
            this.ilCity.Multiline = false;
            this.ilCity.Size = new System.Drawing.Size(230, 23);
            this.ilCity.Text = "City";
            this.ilCity.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            //
            // ilCountry
            //
            this.ilCountry.BackGroundImage = null;
            this.ilCountry.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCountry.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCountry.Location = new System.Drawing.Point(5, 86);
            this.ilCountry.Multiline = false;
            this.ilCountry.Size = new System.Drawing.Size(230, 23);
            this.ilCountry.Text = "Country";
            this.ilCountry.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            
            //
            // ilCityName
            // 
            this.ilCityName.BackGroundImage = null;
            this.ilCityName.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilCityName.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilCityName.Location = new System.Drawing.Point(5, 150);
            this.ilCityName.Multiline = false;
            this.ilCityName.Size = new System.Drawing.Size(230, 23);
            this.ilCityName.Text = "City Name";
            this.ilCityName.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            //
            // ilUsZipCode
            // 
            this.ilUsZipCode.BackGroundImage = null;
            this.ilUsZipCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilUsZipCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilUsZipCode.Location = new System.Drawing.Point(5, 86);
            this.ilUsZipCode.Multiline = false;
            this.ilUsZipCode.Size = new System.Drawing.Size(230, 23);
            this.ilUsZipCode.Text = "Us ZipCode";
            this.ilUsZipCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            //
            // cbxCity
            // 
            this.cbxCity.Location = new System.Drawing.Point(5, 116);
            this.cbxCity.Size = new System.Drawing.Size(230, 23);
            this.cbxCity.SelectedIndexChanged += new System.EventHandler(this.cbxCity_SelectedIndexChanged);
            //
            // cbxCountry
            // 
            this.cbxCountry.Location = new System.Drawing.Point(5, 116);
            this.cbxCountry.Size = new System.Drawing.Size(230, 23);
            this.cbxCountry.SelectedIndexChanged += new System.EventHandler(this.cbxCountry_SelectedIndexChanged);
            //
            // txtCityName
            // 
            this.txtCityName.Location = new System.Drawing.Point(5, 179);
            this.txtCityName.Size = new System.Drawing.Size(230, 23);
            //
            // txtUsZipCode
            // 
            this.txtUsZipCode.Location = new System.Drawing.Point(5, 116);
            this.txtUsZipCode.Size = new System.Drawing.Size(230, 23);
            this.txtUsZipCode.GotFocus += new System.EventHandler(this.txtUsZipCode_GotFocus);
            this.txtUsZipCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(BriroLixLogic.General.GlobalFunctions.HandleNumericTextBoxKeyPress);
        //
        // mainMenu1
        // 
        this.mainMenu1.MenuItems.Add(this.mitDone);
        this.mainMenu1.MenuItems.Add(this.mitCancel);
        //
        // mitDone
        // 
        this.mitDone.Text = "Done";
        this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
        //
        // mitCancel
        // 
        this.mitCancel.Text = "Cancel";
        this.mitCancel.Click += new System.EventHandler(this.mitCancel_Click);            
        //
        // txtLostFocus1
        // 
        this.txtLostFocus1.Location = new System.Drawing.Point(0, 0);
        this.txtLostFocus1.Size = new System.Drawing.Size(20, 23);
        //
        // txtLostFocus2
        // 
        this.txtLostFocus2.Location = new System.Drawing.Point(10, 0);
        this.txtLostFocus2.Size = new System.Drawing.Size(20, 23);
        //
        // txtLostFocus3
        // 
        this.txtLostFocus3.Location = new System.Drawing.Point(120, 168);
        this.txtLostFocus3.Size = new System.Drawing.Size(0, 23);
        this.txtLostFocus3.Text = "textBox3";
        this.txtLostFocus3.GotFocus += new System.EventHandler(this.txtLostFocus3_GotFocus);
            //
        // txtLostFocus4
        // 
        this.txtLostFocus4.Location = new System.Drawing.Point(64, 168);
        this.txtLostFocus4.Size = new System.Drawing.Size(0, 23);
        this.txtLostFocus4.Text = "textBox1";
        this.txtLostFocus4.GotFocus += new System.EventHandler(this.txtLostFocus4_GotFocus);
            //
        // frmChangeWeatherCity
        //
        this.ClientSize = new System.Drawing.Size(240, 266);
        this.Controls.Add(this.txtLostFocus4);
        this.Controls.Add(this.cbxSelectBy);
        this.Controls.Add(this.cbxCity);
        this.Controls.Add(this.cbxCountry);
        this.Controls.Add(this.txtCityName);
        this.Controls.Add(this.txtUsZipCode);
        this.Controls.Add(this.txtLostFocus3);
        this.Controls.Add(this.ilTitle);
        this.Controls.Add(this.ilUsZipCode);
        this.Controls.Add(this.ilCityName);
        this.Controls.Add(this.ilCountry);
        this.Controls.Add(this.ilCity);
        this.Controls.Add(this.ilSelectBy);
        this.Menu = this.mainMenu1;
        this.Text = "frmChangeWeatherCity";
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmChangeWeatherCity_Paint);
        this.Closing += new System.ComponentModel.CancelEventHandler(this.frmChangeWeatherCity_Closing);
        this.Load += new System.EventHandler(this.frmChangeWeatherCity_Load);
        }
        #endregion

        #endregion
        #region delegates
        /// <summary>
        /// Runs each time the zip box gains focus, switching the input mode to spelling and turning
        /// off auto-complete for the focused control through GlobalFunctions.
        /// </summary>
        private void txtUsZipCode_GotFocus(object sender, System.EventArgs e)
        {
            GlobalFunctions.SetFoucusedControlInputMode(GlobalFunctions.eInputModes.EIM_SPELL);
            GlobalFunctions.DisableFoucusedControlAutoComplete();
        }
        /// <summary>
        /// Dispatches on the item selected in cbxSelectBy rather than on PrSelectBy; the two agree
        /// because the selector's change handler updates PrSelectBy. List mode resolves directly
        /// from the selected cityEntity, while the other modes call a lookup that sets misDone only
        /// on success. The form closes only when misDone is true, so an empty field, a failed
        /// lookup or a lost connection leaves the dialog open for another try.
        /// </summary>
        private void mitDone_Click(object sender, System.EventArgs e)
        {
            if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_US_ZIP)
            {                  
                getCityDataByZipCode();                
            }
            else if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_SEARCH)
            {                
                getCityDataByFreeText();                
            }
            else if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_LIST)
            { 
               // Relies on a city being selected; FixUIfromData selects index 0 when nothing is,
               // provided the list has entries.
               PrWeatherCode = ((cityEntity)(cbxCity.Items[cbxCity.SelectedIndex])).PrCode;
               PrCityName = ((cityEntity)(cbxCity.Items[cbxCity.SelectedIndex])).PrName;               
               PrSelectBy = BriroLixLogic.General.eSelectByIndexes.FROM_LIST;
               // Stored so that the caller can pass it back in as inCityIndex and restore the same
               // city next time.
               PrCityIndexFromList = cbxCity.SelectedIndex;            
               misDone = true;
            }           
            if (misDone)
            {
                this.Close();
            }
            
        }

        /// <summary>
        /// Resolves txtUsZipCode through GlobalFunctions.GetCityCodeFromSamByZip, whose result has
        /// as first element either the weather code or a status marker and as second element the
        /// city name on success. On success it copies code, name, mode and zip into the properties
        /// and sets misDone; on the no-connection and empty-input returns misDone is left as it
        /// was.
        /// </summary>
        private void getCityDataByZipCode()
        {
            // An empty box is rejected before any lookup; text made only of spaces is not rejected
            // here and goes to the lookup.
            if (txtUsZipCode.Text == "")
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strEmptyFailedZip"), GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            
            // The wait cursor covers only the blocking lookup call.
            GlobalFunctions.WaitCursorOn();
            string[] retValues = GlobalFunctions.GetCityCodeFromSamByZip(txtUsZipCode.Text);
            GlobalFunctions.WaitCursorOff();
            
            // A first element equal to the no-connection resource text ends the method without a
            // message of its own, and the dialog stays open.
            if (retValues[0] == GlobalFunctions.GetResourceString("strNoConnectionBaseRequestMessage"))
                return;

            // Both spellings of the error marker are handled alike; a first element of "ERROR"
            // shows the zip-failure message and clears misDone.
            if ((retValues[0] == "Err") || (retValues[0] == "ERROR"))
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strZipSearchFailed"), GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                   misDone = false;
                return;
            }

            // Element 0 is the weather code and element 1 the city name, so a successful result
            // must hold both.
            PrWeatherCode = retValues[0];
            PrCityName = retValues[1];
            PrSelectBy = BriroLixLogic.General.eSelectByIndexes.FROM_US_ZIP;                
            // Keeps the zip exactly as typed so it can be passed back in as inCityUsZip next time.
            PrCityUsZip = txtUsZipCode.Text;
            
            misDone = true;
        }

        /// <summary>
        /// Searches the typed city name within the selected country's weather code through
        /// GetCityCodeAndNameByfreeText, then applies the same result rules as the zip lookup plus
        /// one more: an empty first element ends the method silently. On success the country code
        /// used is stored as well, so the caller receives both the city and the country code.
        /// </summary>
        private void getCityDataByFreeText()
        {
            if (txtCityName.Text == "")
            {
                // An empty name is rejected before any lookup and the dialog stays open.
                MessageBox.Show(GlobalFunctions.GetResourceString("strEmptyFailed"), GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            
            GlobalFunctions.WaitCursorOn();
            // Reads the country from the combo's selected item, so cbxCountry must have a
            // selection; in search mode FixUIfromData selects one whenever the list is not empty.
            string countryWeatherCode = ((CountryEntity)(cbxCountry.Items[cbxCountry.SelectedIndex])).PrWeatherCode;
            string[] retValues = GlobalFunctions.GetCityCodeAndNameByfreeText(countryWeatherCode, txtCityName.Text);
            GlobalFunctions.WaitCursorOff();
            // An empty code ends the method with no message from here, leaving misDone unchanged
            // and the dialog open.
            if (retValues[0].Length == 0)
                return;

            if (retValues[0] == GlobalFunctions.GetResourceString("strNoConnectionBaseRequestMessage"))
                return;

            if ((retValues[0] == "Err") || (retValues[0] == "ERROR"))
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strCitySearchFailed"), GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                misDone = false;
                return;
            }

            PrWeatherCode = retValues[0];
            PrCityName = retValues[1];
            PrSelectBy = BriroLixLogic.General.eSelectByIndexes.FROM_SEARCH;                                
            PrCountryWeatherCode = countryWeatherCode;
            
            misDone = true;
        }

        /// <summary>
        /// Repaints the whole background on every paint, stretching the image over the client
        /// rectangle, then frames each visible input with a one-pixel black rectangle just outside
        /// its bounds. For cbxSelectBy in landscape, bounds at 104,34 sized 201 by 21 become a
        /// rectangle at 103,33 sized 202 by 22, whose outline runs along the pixels next to each
        /// edge of the control.
        /// </summary>
        private void frmChangeWeatherCity_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.DrawImage(m_BackgroungBmp, this.ClientRectangle,
                new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
            Pen p = new Pen(Color.Black);            
            // Only these five controls get a frame; hidden ones are skipped so controls of an
            // inactive mode show no frame.
            Control[] cnt = new Control[5];
            cnt[0] = cbxSelectBy;
            cnt[1] = cbxCity;
            cnt[2] = cbxCountry;
            cnt[3] = txtCityName;
            cnt[4] = txtUsZipCode;
            foreach (Control c in cnt)
            {
                if (c.Visible == false)
                    continue;
                Rectangle r = c.Bounds;
                r.Offset(-1, -1);
                r.Width += 1;
                r.Height += 1;
                e.Graphics.DrawRectangle(p, r);
            }
            // The pen is created and disposed on every paint.
            p.Dispose();
           // Every paint records this form as the displayed one and then calls
           // GlobalFunctions.SendDestroyMessage.
           GlobalFunctions.currentDisplayedForm = this;
            GlobalFunctions.SendDestroyMessage();
        }

        /// <summary>
        /// Maps the selector's index back to the enum and refreshes the layout; an index that
        /// matches none of the three modes leaves PrSelectBy unchanged, and FixUIfromData then
        /// redraws for the previous mode.
        /// </summary>
        private void cbxSelectBy_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_LIST)
            {
                PrSelectBy = eSelectByIndexes.FROM_LIST; 
            }
            else if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_SEARCH) 
            {
                PrSelectBy = eSelectByIndexes.FROM_SEARCH; 
            }
            else if (cbxSelectBy.SelectedIndex == (int)eSelectByIndexes.FROM_US_ZIP)
            {
                PrSelectBy = eSelectByIndexes.FROM_US_ZIP; 
            }
            FixUIfromData(true);
        }
        /// <summary>
        /// Clears misDone before closing so the caller sees the dialog as cancelled, even if an
        /// earlier Done attempt set it.
        /// </summary>
        private void mitCancel_Click(object sender, System.EventArgs e)
        {
            misDone = false;
            this.Close();
        }

        /// <summary>
        /// Runs on every close, from Done or Cancel, and makes the parent visible and current
        /// again.
        /// </summary>
        private void frmChangeWeatherCity_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mParentForm != null)
            {
                mParentForm.Show();
                BriroLixLogic.General.GlobalFunctions.currentForm = mParentForm;
            }
        }

        /// <summary>
        /// Pairs with the Closing handler: while this dialog is up, the parent is hidden and
        /// GlobalFunctions.currentForm points here.
        /// </summary>
        private void frmChangeWeatherCity_Load(object sender, System.EventArgs e)
        {

            if( mParentForm != null )
                mParentForm.Hide();
            BriroLixLogic.General.GlobalFunctions.currentForm = this;
        }

        /// <summary>
        /// Focus that reaches this invisible box is sent to the input of the current mode; after
        /// FixUIfromData exactly one of these three is visible, so only one Focus call runs.
        /// </summary>
        private void txtLostFocus3_GotFocus(object sender, System.EventArgs e)
        {
            if (txtUsZipCode.Visible)
                txtUsZipCode.Focus();
            if (txtCityName.Visible)
                txtCityName.Focus();
            if (cbxCity.Visible)
                cbxCity.Focus();
        }

        /// <summary>
        /// Focus that reaches this invisible box is sent back to the mode selector.
        /// </summary>
        private void txtLostFocus4_GotFocus(object sender, System.EventArgs e)
        {
            cbxSelectBy.Focus();
        }

        /// <summary>
        /// Keeps the stored city index in step with the combo, including selections made by
        /// FixUIfromData itself.
        /// </summary>
        private void cbxCity_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            mCityIndexFromList = cbxCity.SelectedIndex;
        }

        /// <summary>
        /// Keeps the stored country index in step with the combo; a -1 is stored as it is and
        /// replaced by the first country on the next FixUIfromData in search mode.
        /// </summary>
        private void cbxCountry_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            mCounryIndexFromList = cbxCountry.SelectedIndex;
        }
        #endregion
	}
}
