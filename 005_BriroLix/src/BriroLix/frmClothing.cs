/*
 * Shows a clothing table for a chosen category and type, in up to four country columns with one
 * page of rows visible at a time. The constructor builds a portrait or landscape layout and sets
 * the page size. Load fills the category combo and restores the saved selections, and only then
 * sets mCanPaint, so the selection changes it causes itself do not repaint. Choosing a category
 * rebuilds the type list; choosing a type relabels the country headers, goes back to the first
 * page and repaints the text area. Paint draws the current page of each column and records the
 * longest column in mMaxLines, which the arrow key handlers use to page; Closing saves the
 * selections.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic.General;
using BriroLixLogic.Entities;
using System.Resources;

namespace BriroLix
{
	/// <summary>
	/// Takes over from the form passed to its constructor, which may be null: when one is given,
	/// Load hides it and Closing shows it again.
	/// </summary>
	public class frmClothing : System.Windows.Forms.Form
	{
        #region Constants

        /// <summary>
        /// Rows per page in the portrait layout. The headers end at y 130 in a 266-pixel-high
        /// client area, and five 25-pixel rows fit below them: the last row's cell ends at y 260.
        /// </summary>
        private const int kPageSizePort = 5;
        /// <summary>
        /// Rows per page in the landscape layout. The headers sit at y 76 in a 186-pixel-high
        /// client area, and three rows fit below them: the last row's cell ends at y 179.
        /// </summary>
        private const int kPageSizeLand = 3;
        /// <summary>
        /// Sets the size of mCountryLabels and the column loop in Paint, so it has to match the
        /// four country labels that each layout creates.
        /// </summary>
        private const int kMaxColumns = 4;

        #endregion
        #region Data members

        /// <summary>
        /// In practice always a multiple of pageSize. It starts at 0, goes back to 0 on a type
        /// change, and moves only by pageSize or back to 0.
        /// </summary>
        private int mCurrentLine = 0; // the line of clothing drawing to start from
        /// <summary>
        /// Set once in the constructor from the orientation. All paging steps by this value.
        /// </summary>
        private int pageSize;

        private System.Windows.Forms.MainMenu mnuBar;
		private System.Windows.Forms.MenuItem mitServices;
		private System.Windows.Forms.MenuItem mitOptions;
		private System.Windows.Forms.MenuItem mitSettings;
		private System.Windows.Forms.MenuItem mitHomeScreen;
		private System.Windows.Forms.MenuItem mitSubscribe;
		private System.Windows.Forms.MenuItem mitHelp;
        private System.Windows.Forms.MenuItem mitAboutMelteRex;

        /// <summary>
        /// Stretched over the whole client area in Paint and passed to the labels so they blend
        /// with it. It is loaded in Load, so Paint depends on Load having run first.
        /// </summary>
        private System.Drawing.Image m_BackgroungBmp;

        /// <summary>
        /// May be null. When set, it is hidden during Load and shown again, as the current form,
        /// during Closing.
        /// </summary>
        private System.Windows.Forms.Form mParentForm;



        private ImageLabelControl.ImageLabel imageLabelTitle;
        private SearchComboBoxControl.SearchComboBox comboPeople;
        private SearchComboBoxControl.SearchComboBox comboClothingTypes;
        private ImageLabelControl.ImageLabel imageLabelCountry1;
        private ImageLabelControl.ImageLabel imageLabelCountry2;
        private ImageLabelControl.ImageLabel imageLabelCountry3;
        private ImageLabelControl.ImageLabel imageLabelCountry4;

        /// <summary>
        /// The country header labels in column order, filled in Load. Paint places each column of
        /// text under its label's bounds, and InitCountryLabels writes the country names into them.
        /// </summary>
        private ImageLabelControl.ImageLabel[] mCountryLabels;
        private ImageLabelControl.ImageLabel imageLabelDown;
        private ImageLabelControl.ImageLabel imageLabelUp;
        

        /// <summary>
        /// The area below the country headers. Paging and type changes invalidate only this area,
        /// so the combos and headers are not redrawn.
        /// </summary>
        private Rectangle mPaintRect;
        /// <summary>
        /// Stays false until Load has finished its setup, so the type-change handler ignores the
        /// selection changes that Load triggers.
        /// </summary>
        private bool mCanPaint;

        /// <summary>
        /// Length of the longest column Paint has drawn since the last type change. The arrow
        /// handlers page forward only while the next page would start below this length.
        /// </summary>
        private int mMaxLines;
        /// <summary>
        /// Created in InitializeMenues; its methods handle the menu item clicks.
        /// </summary>
        private MenuHandler menuHandler;
        #endregion

        /// <summary>
        /// The layout has to be built before mPaintRect is computed, because the rectangle uses the
        /// first country label and the client size set there. The rectangle starts at the header
        /// bottom (y 130 in portrait, 99 in landscape) and is as tall as the client area.
        /// </summary>
        public frmClothing(System.Windows.Forms.Form inParentForm)
        {
            mParentForm = inParentForm;
            mCountryLabels = new ImageLabelControl.ImageLabel[kMaxColumns];
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
                pageSize = kPageSizePort;
            }
            else
            {
                InitializeComponentLand();
                pageSize = kPageSizeLand;
            }
            mPaintRect = new Rectangle(0, imageLabelCountry1.Bottom, ClientSize.Width, ClientSize.Height);
            InitializeStrings();
            InitializeMenues();
        }

		/// <summary>
		/// Only calls the base disposal.
		/// </summary>
		protected override void Dispose( bool disposing ) 
        {
			base.Dispose( disposing );
		}



        /// <summary>
        /// Builds the 320x186 layout. The title and the people combo share the top row, the type
        /// combo spans the second row, the four 60-pixel headers sit at y 76, and the arrows sit at
        /// x 291. The menu texts set here are placeholders that InitializeStrings replaces.
        /// </summary>
        private void InitializeComponentLand()
        {
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitOptions = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutMelteRex = new System.Windows.Forms.MenuItem();
            this.imageLabelTitle = new ImageLabelControl.ImageLabel();
            this.comboPeople = new SearchComboBoxControl.SearchComboBox();
            this.comboClothingTypes = new SearchComboBoxControl.SearchComboBox();
            this.imageLabelCountry1 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry2 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry3 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry4 = new ImageLabelControl.ImageLabel();
            this.imageLabelDown = new ImageLabelControl.ImageLabel();
            this.imageLabelUp = new ImageLabelControl.ImageLabel();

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
            // imageLabelTitle
            // 
            imageLabelTitle.BackGroundImage = null;
            imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelTitle.Font =
                new Font("Nina", 11f, FontStyle.Bold);
            imageLabelTitle.ForeColor = Color.Black;
            imageLabelTitle.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Left;
            imageLabelTitle.Location =
                new Point(5, 8);
            imageLabelTitle.Multiline = false;
            imageLabelTitle.Size = new Size(95, 23);
            imageLabelTitle.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // Focus landing on the title is passed on to the type combo by
            // imageLabelTitle_GotFocus.
            imageLabelTitle.GotFocus += new
                EventHandler(imageLabelTitle_GotFocus);

            // 
            // comboPeople
            // 
            this.comboPeople.Location = new Point(110, 8);
            this.comboPeople.Size = new Size(205, 23);
            this.comboPeople.SelectedIndexChanged += new
                EventHandler(comboPeople_SelectedIndexChanged);

            // 
            // comboClothingTypes
            // 
            this.comboClothingTypes.Location = new Point(5, 48);
            this.comboClothingTypes.Size = new Size(310, 23);
            this.comboClothingTypes.SelectedIndexChanged += new
                EventHandler(comboClothingTypes_SelectedIndexChanged);
            
            // 
            // imageLabelCountry1
            // 
            imageLabelCountry1.BackGroundImage = null;
            imageLabelCountry1.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry1.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry1.ForeColor = Color.White;
            imageLabelCountry1.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry1.Location =
                new Point(5, 76);
            imageLabelCountry1.Multiline = false;
            imageLabelCountry1.Size = new Size(60, 23);
            imageLabelCountry1.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // imageLabelCountry2
            // 
            imageLabelCountry2.BackGroundImage = null;
            imageLabelCountry2.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry2.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry2.ForeColor = Color.White;
            imageLabelCountry2.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry2.Location =
                new Point(65, 76);
            imageLabelCountry2.Multiline = false;
            imageLabelCountry2.Size = new Size(60, 23);
            imageLabelCountry2.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle; 
            // 
            // imageLabelCountry3
            // 
            imageLabelCountry3.BackGroundImage = null;
            imageLabelCountry3.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry3.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry3.ForeColor = Color.White;
            imageLabelCountry3.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry3.Location =
                new Point(125, 76);
            imageLabelCountry3.Multiline = false;
            imageLabelCountry3.Size = new Size(60, 23);
            imageLabelCountry3.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // imageLabelCountry4
            // 
            imageLabelCountry4.BackGroundImage = null;
            imageLabelCountry4.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry4.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry4.ForeColor = Color.White;
            imageLabelCountry4.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry4.Location =
                new Point(185, 76);
            imageLabelCountry4.Multiline = false;
            imageLabelCountry4.Size = new Size(60, 23);
            imageLabelCountry4.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // Only the last header gets a GotFocus handler, which sends focus on to the people
            // combo.
            imageLabelCountry4.GotFocus += new
                EventHandler(imageLabelCountry4_GotFocus);

            // 
            // imageLabelDown
            // 
            imageLabelDown.BackGroundImage = null;
            imageLabelDown.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelDown.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelDown.ForeColor = Color.White;
            imageLabelDown.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelDown.Location =
                new Point(291, 168);
            imageLabelDown.Multiline = false;
            imageLabelDown.Size = new Size(20, 13);
            imageLabelDown.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // Each arrow swaps its image on focus changes, and its key presses page the table;
            // these are the only places where keyboard paging happens.
            imageLabelDown.LostFocus += new
                EventHandler(imageLabelDown_LostFocus);
            imageLabelDown.GotFocus += new
                EventHandler(imageLabelDown_GotFocus);
            imageLabelDown.KeyDown += new
                KeyEventHandler(imageLabelDown_KeyDown);

            // 
            // imageLabelUp
            // 
            imageLabelUp.BackGroundImage = null;
            imageLabelUp.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelUp.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelUp.ForeColor = Color.White;
            imageLabelUp.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelUp.Location =
                new Point(291, 141);
            imageLabelUp.Multiline = false;
            imageLabelUp.Size = new Size(20, 13);
            imageLabelUp.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            imageLabelUp.LostFocus += new
                EventHandler(imageLabelUp_LostFocus);
            imageLabelUp.GotFocus += new
                EventHandler(imageLabelUp_GotFocus);
            imageLabelUp.KeyDown += new
                KeyEventHandler(imageLabelUp_KeyDown);

            // 
            // frmClothing
            // 
            this.ClientSize = new Size(320, 186);
            this.Controls.Add(this.imageLabelTitle);
            this.Controls.Add(this.comboPeople);
            this.Controls.Add(this.comboClothingTypes);
            
            this.Controls.Add(imageLabelUp);
            this.Controls.Add(imageLabelDown);

            this.Controls.Add(imageLabelCountry4);
            this.Controls.Add(imageLabelCountry3);
            this.Controls.Add(imageLabelCountry2);
            this.Controls.Add(imageLabelCountry1);


            // Paint, Closing and Load are hooked up here. The constructor runs only one of the two
            // layout builders, so each handler is attached once.
            this.Menu = mnuBar;
            this.Paint += new PaintEventHandler(frmClothing_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(frmClothing_Closing);
            this.Load += new System.EventHandler(this.frmClothing_Load);

        }
        /// <summary>
        /// Builds the 240x266 layout with all controls stacked: the title, the people combo, the
        /// type combo, the headers at y 107 with no left margin, and the arrows at x 219 near the
        /// bottom. Apart from positions and sizes it sets the same properties and handlers as the
        /// landscape builder, so a change to one usually belongs in both.
        /// </summary>
        private void InitializeComponentPort()
        {
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitOptions = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutMelteRex = new System.Windows.Forms.MenuItem();
            this.imageLabelTitle = new ImageLabelControl.ImageLabel();
            this.comboPeople = new SearchComboBoxControl.SearchComboBox();
            this.comboClothingTypes = new SearchComboBoxControl.SearchComboBox();
            this.imageLabelCountry1 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry2 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry3 = new ImageLabelControl.ImageLabel();
            this.imageLabelCountry4 = new ImageLabelControl.ImageLabel();
            this.imageLabelDown = new ImageLabelControl.ImageLabel();
            this.imageLabelUp = new ImageLabelControl.ImageLabel();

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
            // imageLabelTitle                               
            // 
            imageLabelTitle.BackGroundImage = null;
            imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelTitle.Font =
                new Font("Nina", 11f, FontStyle.Bold);
            imageLabelTitle.ForeColor = Color.Black;
            imageLabelTitle.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Left;
            imageLabelTitle.Location =
                new Point(5, 3);
            imageLabelTitle.Multiline = false;
            imageLabelTitle.Size = new Size(225, 23);
            imageLabelTitle.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            imageLabelTitle.GotFocus += new
                EventHandler(imageLabelTitle_GotFocus);

            // 
            // comboPeople
            // 
            this.comboPeople.Location = new Point(5, 37);
            this.comboPeople.Size = new Size(230, 23);
            this.comboPeople.SelectedIndexChanged += new
                EventHandler(comboPeople_SelectedIndexChanged);
            // 
            // comboClothingTypes
            // 
            this.comboClothingTypes.Location = new Point(5, 68);
            this.comboClothingTypes.Size = new Size(230, 23);
            this.comboClothingTypes.SelectedIndexChanged += new
                EventHandler(comboClothingTypes_SelectedIndexChanged);
            
            // 
            // imageLabelCountry1
            // 
            imageLabelCountry1.BackGroundImage = null;
            imageLabelCountry1.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry1.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry1.ForeColor = Color.White;
            imageLabelCountry1.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry1.Location =
                new Point(0, 107);
            imageLabelCountry1.Multiline = false;
            imageLabelCountry1.Size = new Size(60, 23);
            imageLabelCountry1.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // imageLabelCountry2
            // 
            imageLabelCountry2.BackGroundImage = null;
            imageLabelCountry2.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry2.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry2.ForeColor = Color.White;
            imageLabelCountry2.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry2.Location =
                new Point(60, 107);
            imageLabelCountry2.Multiline = false;
            imageLabelCountry2.Size = new Size(60, 23);
            imageLabelCountry2.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle; 
            // 
            // imageLabelCountry3
            // 
            imageLabelCountry3.BackGroundImage = null;
            imageLabelCountry3.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry3.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry3.ForeColor = Color.White;
            imageLabelCountry3.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry3.Location =
                new Point(120, 107);
            imageLabelCountry3.Multiline = false;
            imageLabelCountry3.Size = new Size(60, 23);
            imageLabelCountry3.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // imageLabelCountry4
            // 
            imageLabelCountry4.BackGroundImage = null;
            imageLabelCountry4.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelCountry4.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelCountry4.ForeColor = Color.White;
            imageLabelCountry4.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelCountry4.Location =
                new Point(180, 107);
            imageLabelCountry4.Multiline = false;
            imageLabelCountry4.Size = new Size(60, 23);
            imageLabelCountry4.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            imageLabelCountry4.GotFocus += new
                EventHandler(imageLabelCountry4_GotFocus);

            // 
            // imageLabelDown
            // 
            imageLabelDown.BackGroundImage = null;
            imageLabelDown.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelDown.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelDown.ForeColor = Color.White;
            imageLabelDown.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelDown.Location =
                new Point(219, 240);
            imageLabelDown.Multiline = false;
            imageLabelDown.Size = new Size(20, 13);
            imageLabelDown.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            imageLabelDown.LostFocus += new
                EventHandler(imageLabelDown_LostFocus);
            imageLabelDown.GotFocus += new
                EventHandler(imageLabelDown_GotFocus);
            imageLabelDown.KeyDown += new
                KeyEventHandler(imageLabelDown_KeyDown);

            // 
            // imageLabelUp
            // 
            imageLabelUp.BackGroundImage = null;
            imageLabelUp.BdrStyle = System.Windows.Forms.BorderStyle.None;
            imageLabelUp.Font =
                new Font("Nina", 10.8f, FontStyle.Regular);
            imageLabelUp.ForeColor = Color.White;
            imageLabelUp.HrzAlign =
                ImageLabelControl.ImageLabel.HAlign.Middle;
            imageLabelUp.Location =
                new Point(219, 214);
            imageLabelUp.Multiline = false;
            imageLabelUp.Size = new Size(20, 13);
            imageLabelUp.VrtAlign =
                ImageLabelControl.ImageLabel.VAlign.Middle;
            imageLabelUp.LostFocus += new
                EventHandler(imageLabelUp_LostFocus);
            imageLabelUp.GotFocus += new
                EventHandler(imageLabelUp_GotFocus);
            imageLabelUp.KeyDown += new
                KeyEventHandler(imageLabelUp_KeyDown);

            // 
            // frmClothing
            //            
            this.ClientSize = new Size(240, 266);
            this.Controls.Add(this.imageLabelTitle);
            this.Controls.Add(this.comboPeople);
            this.Controls.Add(this.comboClothingTypes);
            
            this.Controls.Add(imageLabelUp);
            this.Controls.Add(imageLabelDown);
            
            this.Controls.Add(imageLabelCountry4);
            this.Controls.Add(imageLabelCountry3);
            this.Controls.Add(imageLabelCountry2);
            this.Controls.Add(imageLabelCountry1);


            this.Menu = this.mnuBar;
            this.Paint += new PaintEventHandler(frmClothing_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(frmClothing_Closing);
            this.Load += new System.EventHandler(this.frmClothing_Load);
        
        }
        /// <summary>
        /// Replaces the placeholder texts from the layout builders with resource strings. The arrow
        /// labels are cleared because they show only an image.
        /// </summary>
        private void InitializeStrings()
        {
            Text = GlobalFunctions.GetResourceString("strMelteRex");
            mitOptions.Text = GlobalFunctions.GetResourceString("strMenu");
            mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
            mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
            mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
            mitAboutMelteRex.Text = GlobalFunctions.GetResourceString("strAboutMelteRex");
            mitServices.Text = GlobalFunctions.GetResourceString("strServices");
            mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");

            imageLabelTitle.Text = GlobalFunctions.GetResourceString("IDS_CLOTHING");
            imageLabelUp.Text = String.Empty;
            imageLabelDown.Text = String.Empty;
        }

        /// <summary>
        /// Forwards menu clicks to a MenuHandler created with this form and the name Clothing. The
        /// About item is hooked to the handler's mitAboutWorldMate_Click method.
        /// </summary>
        private void InitializeMenues()
        {
            this.menuHandler = new MenuHandler(this,"Clothing");

            mitServices.Click += new EventHandler(this.menuHandler.mitServices_Click);
            mitSubscribe.Click += new EventHandler(this.menuHandler.mitSubscribe_Click);
            mitSettings.Click += new System.EventHandler(this.menuHandler.mitSettings_Click);
            mitHomeScreen.Click += new System.EventHandler(this.menuHandler.mitHomeScreen_Click);
            mitHelp.Click += new System.EventHandler(this.menuHandler.mitHelp_Click);
            mitAboutMelteRex.Click += new System.EventHandler(this.menuHandler.mitAboutWorldMate_Click);
        }

        private void frmClothing_Load(object sender, System.EventArgs e)
        {
            // Registers this form as the current one before any other setup runs.
            GlobalFunctions.currentForm = this;
            // One size-bound background image is shared by the title, the arrows and the headers
            // so that all of them blend with what Paint draws.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.ClothingBackground);

            imageLabelTitle.SetTransparentImage(m_BackgroungBmp);
            imageLabelDown.SetTransparentImage(m_BackgroungBmp);
            imageLabelUp.SetTransparentImage(m_BackgroungBmp);
            Image arrowImg = StaticStuff.getImage(eImages.ArrowDownDisabled);
            // The arrows start with their disabled images; the GotFocus handlers swap in the
            // normal images.
            imageLabelDown.AddTransparentImageToExistingBackground(arrowImg,Color.White);
            Image arrowImg1 = StaticStuff.getImage(eImages.ArrowUpDisabled);
            imageLabelUp.AddTransparentImageToExistingBackground(arrowImg1, Color.White);


            // The header array is filled here, not in the constructor; Paint and InitCountryLabels
            // index into it.
            mCountryLabels[0] = imageLabelCountry1;
            mCountryLabels[1] = imageLabelCountry2;
            mCountryLabels[2] = imageLabelCountry3;
            mCountryLabels[3] = imageLabelCountry4;

            foreach (ImageLabelControl.ImageLabel lbl in mCountryLabels)
            {
                lbl.SetTransparentImage(m_BackgroungBmp);
            }

            // Hide the parent form, if there is one.
            if (mParentForm != null)
            {
                mParentForm.Hide();
            }

            // Init person combo
            ArrayList categories =
                GlobalFunctions.getClothingCategories();
            // The combo is filled in list order, so a combo index is also an index into
            // categories. The saved category lookup below relies on this.
            foreach (string category in categories)
            {
                comboPeople.Items.Add(category);
            }

            string personKey = 
                GlobalFunctions.Globals.PrClothingCategory;
            int index = -1;
            if (personKey != null)
            {
                index = categories.IndexOf(personKey);
            }
            // If the key doesn't exist, select the first category
            if (index < 0)
            {
                index = 0;
            }
            // Setting this index raises comboPeople_SelectedIndexChanged, which fills the type
            // combo and selects its first item. The type handler does nothing yet because
            // mCanPaint is still false.
            comboPeople.SelectedIndex = index;

            int typeIndex = 
                GlobalFunctions.Globals.PrComboClothingIndex;
            // A negative saved index means none was stored. The first category then defaults to
            // type index 2 and any other category to 0; for example, a saved -1 with category
            // index 0 selects the third type.
            if (typeIndex < 0)
            {
                if (comboPeople.SelectedIndex == 0)
                {
                    typeIndex = 2;
                }
                else
                {
                    typeIndex = 0;
                }
            }
            // The saved index is used as it is, so it has to fall within the type list the people
            // handler has just built.
            comboClothingTypes.SelectedIndex = typeIndex;
            comboPeople.Focus();

            // Set only now, so later type changes relabel the headers, reset paging and repaint.
            mCanPaint = true;

            // Called directly because the type-change handler was held back during the setup
            // above.
            InitCountryLabels();
        }

        private void frmClothing_Closing(
            object sender, 
            System.ComponentModel.CancelEventArgs e)
        {
            // Stores this form's id, the category text and the type index, then writes the global
            // entity. These are the values Load reads back the next time the form opens.
            GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.Clothing);
            GlobalFunctions.Globals.PrClothingCategory = 
                comboPeople.Text;
            GlobalFunctions.Globals.PrComboClothingIndex = comboClothingTypes.SelectedIndex;
            GlobalXmlFunctions.WriteGlobalEntity();
            // Hands control back to the parent, if any, by showing it and making it the current
            // form again.
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
        }

        private void frmClothing_Paint(object sender, PaintEventArgs e)
        {
            // Runs on every repaint, including the partial ones limited to mPaintRect. Each time
            // it marks this form as displayed and calls SendDestroyMessage.
            GlobalFunctions.currentDisplayedForm = this;
            GlobalFunctions.SendDestroyMessage();

            // Stretches the whole background bitmap, at its pixel size, onto the client rectangle.
            e.Graphics.DrawImage(m_BackgroungBmp,
                ClientRectangle,
                new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height),
                GraphicsUnit.Pixel);

            Pen pen = new Pen(Color.Black);

            // Outline combo boxes
            Rectangle combRect;
            Control[] controls = { comboClothingTypes, comboPeople };
            foreach (Control comb in controls)
            {
                // Draws a one-pixel frame just outside the combo. For a combo at (5,48) sized
                // 310x23, the rectangle becomes (4,47,311,24), so the lines fall at x 4 and 315
                // and at y 47 and 71, while the combo itself covers x 5 to 314 and y 48 to 70.
                combRect = comb.Bounds;
                combRect.Offset(-1, -1);
                combRect.Width += 1;
                combRect.Height += 1;
                e.Graphics.DrawRectangle(pen, combRect);
            }
            pen.Dispose();

            // Draw clothing text.

            ClothingEntity entity = GlobalFunctions.getClothingEntity(
                 comboPeople.Text, 
                 comboClothingTypes.Text);

            SolidBrush textBrush = new SolidBrush(Color.Navy);
            for (int i = 0; i < kMaxColumns; i++)
            {
                Rectangle rectCell = mCountryLabels[i].Bounds;
                rectCell.Offset(0, 5);
                // Column i takes its strings from GetClothingRow(i).
                string[] strClothing = entity.GetClothingRow(i);

                // Only grows here; it goes back to 0 only when the type changes, so paging sees
                // the longest column of the current type.
                mMaxLines = Math.Max(mMaxLines, strClothing.Length);
                
                // Draws at most pageSize strings starting at mCurrentLine and stops early at the
                // end of the column. A column with fewer strings than mCurrentLine draws nothing.
                for (int row = mCurrentLine; 
                    row < strClothing.Length && 
                    row < mCurrentLine + pageSize; 
                    row++)
                {
                    // Each row moves the cell 25 pixels further down. In portrait, a header at y
                    // 107 gives cell tops of 137, 162, 187, 212 and 237; in landscape, a header at
                    // y 76 gives 106, 131 and 156.
                    rectCell.Offset(0, 25);
                    Size sizeText = e.Graphics.MeasureString(
                        strClothing[row],
                        this.Font).ToSize();
                    // Centres the text in the 60-pixel cell. For example, text 40 pixels wide
                    // starts 10 pixels in; text wider than the cell gets a negative offset and
                    // spreads to both sides.
                    int xText = rectCell.Left + (rectCell.Width - sizeText.Width) / 2;
                    int yText = rectCell.Top + (rectCell.Height - sizeText.Height) / 2;
                    e.Graphics.DrawString(strClothing[row],
                        this.Font,
                        textBrush,
                        xText,
                        yText);
                }
            }
            textBrush.Dispose();
        }

        private void comboPeople_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Rebuilds the type list for the chosen category and selects its first item, which in
            // turn runs comboClothingTypes_SelectedIndexChanged.
            comboClothingTypes.Items.Clear();
            ArrayList types = GlobalFunctions.getClothingSubCategories(comboPeople.Text);
            foreach (String type in types)
            {
                comboClothingTypes.Items.Add(type);
            }
            comboClothingTypes.SelectedIndex = 0;
        }

        private void comboClothingTypes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Does nothing until Load has finished. After that it relabels the headers, goes back
            // to the first page, clears the old column length and repaints only the text area.
            if (mCanPaint)
            {
                InitCountryLabels();
                // Restart counter to start drawing from beginning
                mCurrentLine = 0;
                mMaxLines = 0;
                Invalidate(mPaintRect);
            }
        }

        private void InitCountryLabels()
        {
            // Writes the country names for the current selection into the headers in order. Only
            // the first countries.Count headers are set; the others keep whatever text they
            // already had.
            ClothingEntity entity =
                                GlobalFunctions.getClothingEntity(comboPeople.Text,
                                                                  comboClothingTypes.Text);
            ArrayList countries = entity.PrCountries;
            for (int i = 0; i < countries.Count; i++)
            {
                mCountryLabels[i].Text = (String)countries[i];
            }
        }

        private void imageLabelTitle_GotFocus(object sender, System.EventArgs e)
        {
            // The title can receive focus; it passes focus straight on to the type combo.
            comboClothingTypes.Focus();
        }

        private void imageLabelCountry4_GotFocus(object sender, System.EventArgs e)
        {
            // The last header passes focus on to the people combo.
            comboPeople.Focus();
        }

        private void imageLabelUp_GotFocus(object sender, System.EventArgs e)
        {
            // Shows the normal up arrow while the arrow has focus; imageLabelUp_LostFocus puts the
            // disabled image back.
            Image arrowImg2 =
                            StaticStuff.getImage(eImages.ArrowUpNormal);
            imageLabelUp.AddTransparentImageToExistingBackground(arrowImg2,
                                                                Color.White);
        }

        private void imageLabelUp_LostFocus(object sender, System.EventArgs e)
        {
            // Restores the disabled up arrow when focus leaves.
            Image arrowImg1 =
                           StaticStuff.getImage(eImages.ArrowUpDisabled);
            imageLabelUp.AddTransparentImageToExistingBackground(arrowImg1,
                                                                Color.White);
        }

        private void imageLabelUp_KeyDown(object sender,
                                          System.Windows.Forms.KeyEventArgs e)
        {
            // Down pages forward when it can and always hands focus to the down arrow. For
            // example, with pageSize 3 and mMaxLines 7, pressing Down moves from 0 to 3 and from 3
            // to 6, then stays at 6 because 9 is not below 7.
            if (e.KeyCode == Keys.Down)
            {
                if (mCurrentLine + pageSize < mMaxLines)
                {
                    mCurrentLine += pageSize;
                    Invalidate(mPaintRect);
                }
                imageLabelDown.Focus();
            }
            else if (e.KeyCode == Keys.Enter ||
                     (e.KeyCode == Keys.Up && mCurrentLine != 0))
            {
                // Goes back one page, or to the top if less than a full page lies above.
                if (mCurrentLine - pageSize >= 0)
                {
                    mCurrentLine -= pageSize;
                    Invalidate(mPaintRect);
                }
                else if (mCurrentLine > 0)
                {
                    mCurrentLine = 0;
                    Invalidate(mPaintRect);
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                comboClothingTypes.Focus();
            }
        }

        private void imageLabelDown_LostFocus(object sender, System.EventArgs e)
        {
            // Restores the disabled down arrow when focus leaves.
            Image arrowImg1 =
                           StaticStuff.getImage(eImages.ArrowDownDisabled);
            imageLabelDown.AddTransparentImageToExistingBackground(arrowImg1,
                                                                Color.White);
        }

        private void imageLabelDown_GotFocus(object sender, System.EventArgs e)
        {
            // Shows the normal down arrow while the arrow has focus.
            Image arrowImg2 =
                StaticStuff.getImage(eImages.ArrowDownNormal);
            imageLabelDown.AddTransparentImageToExistingBackground(arrowImg2,
                                                                Color.White);
        }

        private void imageLabelDown_KeyDown(object sender,
                                            System.Windows.Forms.KeyEventArgs e)
        {
            // Down or Enter pages forward under the same rule as the up arrow's Down key, and
            // focus stays on this arrow.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Enter)
            {
                if (mCurrentLine + pageSize < mMaxLines)
                {
                    mCurrentLine += pageSize;
                    Invalidate(mPaintRect);
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Up pages back, or goes to the top if less than a full page lies above.
                if (mCurrentLine - pageSize >= 0)
                {
                    mCurrentLine -= pageSize;
                    Invalidate(mPaintRect);
                }
                else if (mCurrentLine > 0)
                {
                    mCurrentLine = 0;
                    Invalidate(mPaintRect);
                }
                // Up always moves focus to the up arrow, even when already on the first page.
                imageLabelUp.Focus();
            }
        }
	}
}
