/*
 * Shows a modal form where the user enters an email address, a password and an optional activation
 * code, sends them as an online activation request and records the subscription state that comes
 * back; a static helper in the same class opens one of several service dialogs chosen by an enum
 * value. The constructor builds either a portrait or a landscape layout, fills every caption from
 * resource strings, and hands one background image to the labels and to the paint handler. While
 * the form is open it hides the form that launched it and becomes GlobalFunctions.currentForm;
 * closing reverses both. Submitting checks the fields in a fixed order, stores the email and
 * password in the globals, parses the server reply, and closes with OK on success or with Cancel
 * when the server cannot be reached. The back item closes with Cancel, or exits the application
 * when the subscription state allows no further use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriroLixLogic;
using BriroLixLogic.Subscription;
using BriroLixLogic.General;
using BriroLixLogic.DataExchange;
using OpenNETCF.Win32;
using ImageLabelControl;

namespace BriroLix
{
    public class frmSubscription : System.Windows.Forms.Form
    {
        #region Static Stuff

        #region ShowService
        /// <summary>
        /// Opens the dialog that matches inServiceID, passes parent to it, and blocks until the
        /// user closes it. Every branch does the same four steps. It constructs the form, turns the
        /// wait cursor off, calls ShowDialog, then disposes the form. The wait cursor therefore
        /// stays on while the form is being built and goes off just before it is shown. Any enum
        /// value that no case names, including any value meant for the clocks, falls to the default
        /// branch and opens frmClocks.
        /// </summary>
        public static void ShowService(eBriroLixForms inServiceID, Form parent)
        {
            try
            {
                // Currency
                // FlightStatus
                // clocks
                // world map
                // weather
                // images
                switch (inServiceID)
                {
                    case eBriroLixForms.Currency:
                        frmCurrency currency = new frmCurrency(parent);
                        GlobalFunctions.WaitCursorOff();
                        currency.ShowDialog();
                        // ShowDialog does not dispose a modal form when it closes, so each branch
                        // disposes its form once the dialog returns, to free the form and its
                        // controls.
                        currency.Dispose();
                        break;
                    case eBriroLixForms.FlightStatus:
                        frmFlightStatus flights = new frmFlightStatus(parent);
                        GlobalFunctions.WaitCursorOff();
                        flights.ShowDialog();
                        flights.Dispose();
                        break;
                    case eBriroLixForms.WorldMap:
                        frmWorldMap WorldMap = new frmWorldMap(parent);
                        GlobalFunctions.WaitCursorOff();
                        WorldMap.ShowDialog();
                        WorldMap.Dispose();
                        break;
                    case eBriroLixForms.ImageryWeather:
                        // Unlike the other dialogs, this one takes two extra arguments, false and
                        // an empty string, and they are passed exactly as shown.
                        frmImageryWeather destinationImages = new frmImageryWeather(parent, false, "");
                        GlobalFunctions.WaitCursorOff();
                        destinationImages.ShowDialog();
                        destinationImages.Dispose();
                        break;
                    case eBriroLixForms.Weather:
                        frmWeather destinationWeather = new frmWeather(parent);
                        GlobalFunctions.WaitCursorOff();
                        destinationWeather.ShowDialog();
                        destinationWeather.Dispose();
                        break;
                    case eBriroLixForms.Measurements:
                        frmMeasurements measurements = new frmMeasurements(parent);
                        GlobalFunctions.WaitCursorOff();
                        measurements.ShowDialog();
                        measurements.Dispose();
                        break;
                    case eBriroLixForms.Clothing:
                        frmClothing clothing = new frmClothing(parent);
                        GlobalFunctions.WaitCursorOff();
                        clothing.ShowDialog();
                        clothing.Dispose();
                        break;
                    // The default branch catches every value not matched above, so a new enum
                    // member with no case of its own silently opens the clocks dialog.
                    default:
                        frmClocks clocks = new frmClocks(parent);
                        GlobalFunctions.WaitCursorOff();
                        clocks.ShowDialog();
                        clocks.Dispose();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or showing a dialog is caught here and shown
                // to the user as its full ToString text, stack trace included. The method then
                // returns normally, so callers never see the exception.
                MessageBox.Show(ex.ToString());
            }
        }


        #endregion
        #endregion

        #region Class Members Declaration

        private ImageLabelControl.ImageLabel ilStatus;
        private ImageLabelControl.ImageLabel lblInstructions;
        private ImageLabelControl.ImageLabel lblEmail;
        private System.Windows.Forms.TextBox txtEmail;
        private ImageLabelControl.ImageLabel lblPassword;
        private System.Windows.Forms.MainMenu mnuActivation;
        private MenuItem mitSubscribe;
        private MenuItem mitMenu;
        private TextBox txtPassword;
        private ImageLabelControl.ImageLabel lblCode;
        /// <summary>
        /// This is the form that opened this one. It is hidden on Load, then shown again and
        /// restored as the current form on Closing. It may be null, and in that case both of those
        /// steps are skipped.
        /// </summary>
        private Form mParentForm = null;
        private System.Windows.Forms.TextBox txtActivationCode;
        private MenuItem mitBack;
        private ImageLabelControl.ImageLabel lblEnterCode;
        /// <summary>
        /// txtForLostFocus1 and txtForLostFocus2 are zero-width text boxes that the user cannot
        /// see. Their only job is to catch focus and hand it straight back to txtEmail.
        /// </summary>
        private TextBox txtForLostFocus1;
        private TextBox txtForLostFocus2;
        /// <summary>
        /// Fetched once in the constructor and shared by every transparent label and by the Paint
        /// handler. It must be set before the first paint, because Paint reads its Width and
        /// Height.
        /// </summary>
        private Image m_BackgroungBmp;
        private MenuItem mitHowToPurchase;
        private MenuItem mitHelp;
        #endregion


        #region Construction and Destruction


        /// <summary>
        /// The layout method has to run first. It creates every control field, and
        /// InitializeStrings and the SetTransparentImage calls below would meet null fields without
        /// it. Both layout methods create the same set of controls, so the code after them does not
        /// care which one ran.
        /// </summary>
        public frmSubscription(Form inParentForm)
        {
            // Portrait and landscape use separate hand-written layouts with different positions,
            // sizes and client areas: 240 by 266 for portrait and 320 by 186 for landscape.
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
            }
            else
            {
                InitializeComponentLand();
            }

            mParentForm = inParentForm;
            InitializeStrings();
            // The image is obtained through StaticStuff.getSizeBoundImage for the general
            // background. It is then passed to each ImageLabel so the labels can draw over the
            // same picture that Paint stretches across the form.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.GeneralBackground);
            lblInstructions.SetTransparentImage(m_BackgroungBmp);
            lblEmail.SetTransparentImage(m_BackgroungBmp);
            lblPassword.SetTransparentImage(m_BackgroungBmp);
            lblCode.SetTransparentImage(m_BackgroungBmp);
            lblEnterCode.SetTransparentImage(m_BackgroungBmp);
            ilStatus.SetTransparentImage(m_BackgroungBmp);
        }

        /// <summary>
        /// Only the base class is disposed here. The form's controls are released through the base
        /// Dispose, as members of its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the landscape layout. The labels sit in a left column about 76 pixels wide, and
        /// the input boxes start at x 85 and are 223 pixels wide. All captions set here are
        /// placeholders that InitializeStrings overwrites.
        /// </summary>
        private void InitializeComponentLand()
        {
            this.ilStatus = new ImageLabelControl.ImageLabel();
            this.lblInstructions = new ImageLabelControl.ImageLabel();
            this.lblEmail = new ImageLabelControl.ImageLabel();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblPassword = new ImageLabelControl.ImageLabel();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.mnuActivation = new System.Windows.Forms.MainMenu();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitMenu = new System.Windows.Forms.MenuItem();
            this.mitBack = new System.Windows.Forms.MenuItem();
            this.txtActivationCode = new System.Windows.Forms.TextBox();
            this.lblCode = new ImageLabelControl.ImageLabel();
            this.lblEnterCode = new ImageLabelControl.ImageLabel();
            this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
            this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
            this.mitHowToPurchase = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            // 
            // ilStatus
            // 
            this.ilStatus.BackGroundImage = null;
            this.ilStatus.BdrStyle = System.Windows.Forms.BorderStyle.None;
            // The status label is disabled so it only displays text and does not take part in user
            // interaction.
            this.ilStatus.Enabled = false;
            this.ilStatus.Font = new System.Drawing.Font("Nina", 10F, System.Drawing.FontStyle.Bold);
            this.ilStatus.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilStatus.Location = new System.Drawing.Point(5, 4);
            this.ilStatus.Multiline = false;
            this.ilStatus.Size = new System.Drawing.Size(303, 23);
            this.ilStatus.Text = "ilStatus";
            this.ilStatus.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // In landscape, the second focus catcher sits at y 170, just below the activation code
            // box at y 153. The first one sits at the form's origin.
            this.txtForLostFocus2.Location = new System.Drawing.Point(2, 170);
            this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
            this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
            this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
            this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
            this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
            // 
            // lblInstructions
            // 
            this.lblInstructions.BackGroundImage = null;
            this.lblInstructions.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblInstructions.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblInstructions.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblInstructions.Location = new System.Drawing.Point(5, 28);
            this.lblInstructions.Multiline = false;
            this.lblInstructions.Size = new System.Drawing.Size(305, 38);
            this.lblInstructions.Text = "lblInstructions";
            this.lblInstructions.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // lblEmail
            // 
            this.lblEmail.BackGroundImage = null;
            this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblEmail.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblEmail.Location = new System.Drawing.Point(5, 76);
            this.lblEmail.Multiline = false;
            this.lblEmail.Size = new System.Drawing.Size(76, 16);
            this.lblEmail.Text = "lblEmail:";
            this.lblEmail.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtEmail
            // 
            this.txtEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtEmail.Location = new System.Drawing.Point(85, 72);
            this.txtEmail.Size = new System.Drawing.Size(223, 21);
            // 
            // lblPassword
            // 
            this.lblPassword.BackGroundImage = null;
            this.lblPassword.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblPassword.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblPassword.Location = new System.Drawing.Point(5, 102);
            this.lblPassword.Multiline = false;
            this.lblPassword.Size = new System.Drawing.Size(76, 16);
            this.lblPassword.Text = "lblpass:";
            this.lblPassword.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtPassword.Location = new System.Drawing.Point(85, 100);
            // Masks the typed password with asterisks. The Text property still returns the real
            // characters, which mitSubscribe_Click validates and stores.
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(223, 21);
            // 
            // mnuActivation
            // 
            this.mnuActivation.MenuItems.Add(this.mitSubscribe);
            this.mnuActivation.MenuItems.Add(this.mitMenu);
            // 
            // mitSubscribe
            // 
            this.mitSubscribe.Text = "mitSubscribe";
            this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
            // 
            // mitMenu
            // 
            this.mitMenu.MenuItems.Add(this.mitBack);
            this.mitMenu.MenuItems.Add(this.mitHowToPurchase);
            this.mitMenu.MenuItems.Add(this.mitHelp);
            this.mitMenu.Text = "mitMenu";
            // 
            // mitBack
            // 
            this.mitBack.Text = "mitBack";
            this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
            // 
            // mitHowToPurchase
            // 
            this.mitHowToPurchase.Text = "mitHowToPurchase";
            this.mitHowToPurchase.Click += new System.EventHandler(this.mitHowToPurchase_Click);
            // 
            // mitHelp
            // 
            this.mitHelp.Text = "mitHelp";
            this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
            // 
            // txtActivationCode
            // 
            this.txtActivationCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtActivationCode.Location = new System.Drawing.Point(85, 153);
            // The limit applies to the raw text, dashes included, because dashes are removed only
            // when the form is submitted.
            this.txtActivationCode.MaxLength = 13;
            this.txtActivationCode.Size = new System.Drawing.Size(223, 21);
            // Each edit goes through txtActivationCode_TextChanged, which forces the code to upper
            // case as the user types.
            this.txtActivationCode.TextChanged += new System.EventHandler(this.txtActivationCode_TextChanged);
            // 
            // lblCode
            // 
            this.lblCode.BackGroundImage = null;
            this.lblCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblCode.Location = new System.Drawing.Point(5, 155);
            this.lblCode.Multiline = false;
            this.lblCode.Size = new System.Drawing.Size(76, 16);
            this.lblCode.Text = "lblCode:";
            this.lblCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // lblEnterCode
            // 
            this.lblEnterCode.BackGroundImage = null;
            this.lblEnterCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEnterCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblEnterCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblEnterCode.Location = new System.Drawing.Point(5, 128);
            this.lblEnterCode.Multiline = false;
            this.lblEnterCode.Size = new System.Drawing.Size(304, 20);
            this.lblEnterCode.Text = "lblEnterCode";
            this.lblEnterCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // frmSubscription
            // 
            this.ClientSize = new System.Drawing.Size(320, 186);
            this.Controls.Add(this.ilStatus);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblEnterCode);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.txtForLostFocus2);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtActivationCode);
            this.Controls.Add(this.txtForLostFocus1);
            this.Menu = this.mnuActivation;
            // Paint, Closing and Load are wired the same way in both layouts, so the behaviour of
            // the form does not depend on orientation.
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSubscription_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSubscription_Closing);
            this.Load += new System.EventHandler(this.frmSubscription_Load);

        }

        /// <summary>
        /// Builds the portrait layout. It has a narrower 240-pixel client area, so the input boxes
        /// start at x 73 and are 162 pixels wide. The instruction and enter-code labels become
        /// multiline so their longer text can wrap.
        /// </summary>
        private void InitializeComponentPort()
        {
            this.ilStatus = new ImageLabelControl.ImageLabel();
            this.lblInstructions = new ImageLabelControl.ImageLabel();
            this.lblEmail = new ImageLabelControl.ImageLabel();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.lblPassword = new ImageLabelControl.ImageLabel();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.mnuActivation = new System.Windows.Forms.MainMenu();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitMenu = new System.Windows.Forms.MenuItem();
            this.mitBack = new System.Windows.Forms.MenuItem();
            this.lblCode = new ImageLabelControl.ImageLabel();
            this.txtActivationCode = new System.Windows.Forms.TextBox();
            this.lblEnterCode = new ImageLabelControl.ImageLabel();
            this.txtForLostFocus2 = new System.Windows.Forms.TextBox();
            this.txtForLostFocus1 = new System.Windows.Forms.TextBox();
            this.mitHowToPurchase = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            // 
            // ilStatus
            // 
            this.ilStatus.BackGroundImage = null;
            this.ilStatus.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.ilStatus.Enabled = false;
            // The status text uses an 11-point font here, against 10-point in landscape. In
            // portrait, Load also replaces its caption with a shorter status string.
            this.ilStatus.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            this.ilStatus.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.ilStatus.Location = new System.Drawing.Point(5, 4);
            this.ilStatus.Multiline = false;
            this.ilStatus.Size = new System.Drawing.Size(230, 23);
            this.ilStatus.Text = "ilStatus";
            this.ilStatus.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // lblInstructions
            // 
            this.lblInstructions.BackGroundImage = null;
            this.lblInstructions.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblInstructions.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblInstructions.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblInstructions.Location = new System.Drawing.Point(5, 30);
            // Multiline is turned on here but not in landscape, because the portrait label is only
            // 230 pixels wide but 58 pixels tall, and the instructions must wrap to fit.
            this.lblInstructions.Multiline = true;
            this.lblInstructions.Size = new System.Drawing.Size(230, 58);
            this.lblInstructions.Text = "lblInstructions";
            this.lblInstructions.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // lblEmail
            // 
            this.lblEmail.BackGroundImage = null;
            this.lblEmail.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblEmail.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblEmail.Location = new System.Drawing.Point(5, 100);
            this.lblEmail.Multiline = false;
            this.lblEmail.Size = new System.Drawing.Size(62, 16);
            this.lblEmail.Text = "lblEmail:";
            this.lblEmail.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtEmail
            // 
            this.txtEmail.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtEmail.Location = new System.Drawing.Point(73, 100);
            this.txtEmail.Size = new System.Drawing.Size(162, 21);
            // 
            // lblPassword
            // 
            this.lblPassword.BackGroundImage = null;
            this.lblPassword.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblPassword.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblPassword.Location = new System.Drawing.Point(5, 138);
            this.lblPassword.Multiline = false;
            this.lblPassword.Size = new System.Drawing.Size(62, 16);
            this.lblPassword.Text = "lblpass:";
            this.lblPassword.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtPassword.Location = new System.Drawing.Point(73, 138);
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(162, 21);
            // 
            // mnuActivation
            // 
            this.mnuActivation.MenuItems.Add(this.mitSubscribe);
            this.mnuActivation.MenuItems.Add(this.mitMenu);
            // 
            // mitSubscribe
            // 
            this.mitSubscribe.Text = "mitSubscribe";
            this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
            // 
            // mitMenu
            // 
            this.mitMenu.MenuItems.Add(this.mitBack);
            this.mitMenu.MenuItems.Add(this.mitHowToPurchase);
            this.mitMenu.MenuItems.Add(this.mitHelp);
            this.mitMenu.Text = "mitMenu";
            // 
            // mitBack
            // 
            this.mitBack.Text = "mitBack";
            this.mitBack.Click += new System.EventHandler(this.mitBack_Click);
            // 
            // mitHowToPurchase
            // 
            this.mitHowToPurchase.Text = "mitHowToPurchase";
            this.mitHowToPurchase.Click += new System.EventHandler(this.mitHowToPurchase_Click);
            // 
            // mitHelp
            // 
            this.mitHelp.Text = "mitHelp";
            this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
            // 
            // lblCode
            // 
            this.lblCode.BackGroundImage = null;
            this.lblCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblCode.Location = new System.Drawing.Point(5, 218);
            this.lblCode.Multiline = false;
            this.lblCode.Size = new System.Drawing.Size(62, 16);
            // This placeholder caption differs from the one in the landscape layout, but
            // InitializeStrings replaces it in either case.
            this.lblCode.Text = "ilCode";
            this.lblCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtActivationCode
            // 
            this.txtActivationCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Regular);
            this.txtActivationCode.Location = new System.Drawing.Point(73, 217);
            this.txtActivationCode.MaxLength = 13;
            this.txtActivationCode.Size = new System.Drawing.Size(162, 21);
            this.txtActivationCode.TextChanged += new System.EventHandler(this.txtActivationCode_TextChanged);
            // 
            // lblEnterCode
            // 
            this.lblEnterCode.BackGroundImage = null;
            this.lblEnterCode.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEnterCode.Font = new System.Drawing.Font("Nina", 9F, System.Drawing.FontStyle.Bold);
            this.lblEnterCode.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.lblEnterCode.Location = new System.Drawing.Point(5, 172);
            this.lblEnterCode.Multiline = true;
            this.lblEnterCode.Size = new System.Drawing.Size(230, 39);
            this.lblEnterCode.Text = "lblEnterCode";
            this.lblEnterCode.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // txtForLostFocus2
            // 
            this.txtForLostFocus2.Location = new System.Drawing.Point(2, 260);
            this.txtForLostFocus2.Size = new System.Drawing.Size(0, 24);
            this.txtForLostFocus2.GotFocus += new System.EventHandler(this.txtForLostFocus_GotFocus);
            // 
            // txtForLostFocus1
            // 
            this.txtForLostFocus1.Location = new System.Drawing.Point(0, 0);
            this.txtForLostFocus1.Size = new System.Drawing.Size(0, 24);
            this.txtForLostFocus1.GotFocus += new System.EventHandler(this.txtForLostFocus1_GotFocus);
            // 
            // frmSubscription
            // 
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.ilStatus);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblEnterCode);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.txtForLostFocus2);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtActivationCode);
            this.Controls.Add(this.txtForLostFocus1);
            this.Menu = this.mnuActivation;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmSubscription_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSubscription_Closing);
            this.Load += new System.EventHandler(this.frmSubscription_Load);

        }

        #endregion

        #region private Functions
        /// <summary>
        /// Replaces every designer placeholder caption with a localized resource string. It must
        /// run after a layout method has created the controls. The cancel submenu item is labelled
        /// with the cancel string, and the submit item with the done string.
        /// </summary>
        private void InitializeStrings()
        {
            this.Text = GlobalFunctions.GetResourceString("strWorldMate");
            // In landscape this is the final status prefix. In portrait, Load replaces it with a
            // shorter one before it adds the state text.
            ilStatus.Text = GlobalFunctions.GetResourceString("IDS_SUBSCRIPTION_STATUS");
            lblInstructions.Text = GlobalFunctions.GetResourceString("strUserDetailsInstructions");
            lblEmail.Text = GlobalFunctions.GetResourceString("strEmail");
            lblPassword.Text = GlobalFunctions.GetResourceString("strPassword");
            lblCode.Text = GlobalFunctions.GetResourceString("strCode");
            lblEnterCode.Text = GlobalFunctions.GetResourceString("strIfYouHaveActivationCode");
            mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
            mitBack.Text = GlobalFunctions.GetResourceString("strCancel");
            mitSubscribe.Text = GlobalFunctions.GetResourceString("strDone");
            mitHowToPurchase.Text = GlobalFunctions.GetResourceString("strHowToPurchase");
            mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
        }
        #endregion
        #region Window Events


        /// <summary>
        /// Runs once when the form is first shown. It hides the parent, registers this form as
        /// current, builds the status line, pre-fills the email box, and finally puts focus in that
        /// box.
        /// </summary>
        private void frmSubscription_Load(object sender, System.EventArgs e)
        {
            if (mParentForm != null)
            {
                mParentForm.Hide();
            }
            // Other code reads GlobalFunctions.currentForm. It points here while the form is open
            // and is handed back to the parent in frmSubscription_Closing.
            GlobalFunctions.currentForm = this;

            if (StaticStuff.IsPortrait)
            {
                ilStatus.Text = GlobalFunctions.GetResourceString("strStatus");
            }

            // The status line is the prefix chosen above, a space, then the subscription state
            // text. For example, a prefix of "Status:" and a state text of "Active" give "Status:
            // Active".
            ilStatus.Text += " " + SubscriptionManager.GetSubscriptionStateText();

            // If an email was stored earlier, for example by a previous submit, the saved email
            // and password are both restored. Otherwise only the email is looked up in the
            // registry, and the password box stays empty.
            if (GlobalFunctions.GetGlobals().PrUserEmail.Length > 0)
            {
                txtEmail.Text = GlobalFunctions.GetGlobals().PrUserEmail;
                txtPassword.Text = GlobalFunctions.GetGlobals().PrUserPassword;
            }
            else
            {
                try
                {
                    // This is the device owner's settings key under HKEY_CURRENT_USER. Its
                    // "E-mail" value, when present, pre-fills the email box.
                    string regkeystring = "ControlPanel\\Owner";
                    RegistryKey key = null;
                    object retValue = null;
                    // CreateSubKey opens the key, or creates it when it does not exist, so the key
                    // is not null in the normal case. A key with no values is skipped without
                    // reading anything.
                    key = (RegistryKey)Registry.CurrentUser.CreateSubKey(regkeystring);
                    if (key.ValueCount != 0)
                    {
                        retValue = key.GetValue("E-mail");
                        if (retValue != null)
                        {
                            txtEmail.Text = Convert.ToString(retValue);
                        }
                    }
                    // Close is reached only when no exception occurred. Any failure while opening
                    // or reading the key is swallowed by the empty catch, and the email box is
                    // left blank.
                    key.Close();
                }
                catch
                {
                }
            }
            txtEmail.Focus();
        }
        /// <summary>
        /// Runs on every close, whether from OK, from Cancel, or from the user closing the window.
        /// It shows the parent again and makes it the current form, undoing what Load did.
        /// </summary>
        private void frmSubscription_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
        }
        /// <summary>
        /// Validates the input and performs online activation. The checks run in order and stop at
        /// the first failure: email format, password format, password length, then the activation
        /// code if one was entered. Each failure shows a warning, focuses the offending box and
        /// returns without contacting the server.
        /// </summary>
        private void mitSubscribe_Click(object sender, System.EventArgs e)
        {
            if (!GlobalFunctions.ChkValidEmail(txtEmail.Text))
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strInvalidEmail"),
                    GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                txtEmail.Focus();
                return;
            }

            if (!GlobalFunctions.ChkValidPassword(txtPassword.Text))
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strInvalidPassword"),
                    GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                txtPassword.Focus();
                return;
            }
            // This is a separate minimum-length check that runs after the format check. For
            // example, "abc" is rejected here with the minimum-length message, and "abcd" passes.
            if (txtPassword.Text.Length < 4)
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strmbPasswordMinimumLength"),
                    GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                txtPassword.Focus();
                return;
            }

            // An empty activation code skips validation entirely, and the request is still sent
            // below with an empty code.
            if (txtActivationCode.Text != "")
            {
                // Only the local validity check sees the normalized form. For example, "ab12-cd34"
                // is checked as "AB12CD34".
                string fixedCode = txtActivationCode.Text;
                fixedCode = fixedCode.Replace("-", "");
                fixedCode = fixedCode.ToUpper();
                bool IsActivationValid = GlobalFunctions.IsSubscriptionCodeValid(fixedCode);

                if (!IsActivationValid)
                {
                    MessageBox.Show(GlobalFunctions.GetResourceString("strNotValidActivationCode"),
                        GlobalFunctions.GetResourceString("strWorldMate"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1);
                    txtActivationCode.Focus();
                    return;
                }
            }
            // The wait cursor stays on while the request is built and sent and while the reply is
            // parsed, and is turned off before any result is shown.
            GlobalFunctions.WaitCursorOn();

            // The code sent to the server and saved on success is the typed text in upper case
            // with its dashes kept. For example, "ab12-cd34" is sent as "AB12-CD34", not as the
            // dash-free form that was validated above.
            string activationCode = txtActivationCode.Text;
            activationCode = activationCode.ToUpper();

            // The email and password are written to the globals before the request is sent, so
            // they are in place for the request and remain there whatever the outcome. Load
            // restores them from the globals the next time the form opens.
            GlobalFunctions.GetGlobals().PrUserEmail = txtEmail.Text;
            GlobalFunctions.GetGlobals().PrUserPassword = txtPassword.Text;

            // The request is built from the activation code and the device id held in the globals.
            // It returns the server's reply as a string, which OnlineActivationResponse then
            // parses.
            string serverResponseString = GlobalFunctions.BuildAndSendOnlineActivationRequest(activationCode, GlobalFunctions.GetGlobals().PrDeviceId);
            OnlineActivationResponse onlineActivationResponse = new OnlineActivationResponse();
            onlineActivationResponse.Parse(serverResponseString);

            GlobalFunctions.WaitCursorOff();

            if (!onlineActivationResponse.IsConnectionOK())
            {
                MessageBox.Show(GlobalFunctions.GetResourceString("strNoConnectionToServer"),
                    GlobalFunctions.GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1);
                // Assigning DialogResult to a modal form closes it, so a failed connection ends
                // the dialog with Cancel and triggers the Closing handler.
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            // A legal user is marked as an active subscriber. The activation code is then stored
            // and the global entity is written out, so the new state is saved. After that the
            // server messages are shown and the dialog closes with OK.
            if (onlineActivationResponse.IsUserLegal())
            {
                SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusSubscribedActive);
                // ok the user has successfully activated online
                GlobalFunctions.GetGlobals().PrActivationCode = activationCode;
                GlobalXmlFunctions.WriteGlobalEntity();
                GlobalFunctions.ShowSubscriptionServerMessages(onlineActivationResponse);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // The comparison depends on the order of the error-code enum:
                // NOT_ACTIVE_EXPIRED_DAYS and every code ranked above it mark the evaluation as
                // expired. Lower codes leave the state unchanged. Either way, the server error is
                // shown and the form stays open.
                if (onlineActivationResponse.PrErrorCode >= eSamServerErrorCodes.NOT_ACTIVE_EXPIRED_DAYS)
                {
                    SubscriptionManager.SetSubscriptionState(eSubscriptionState.kSubscriptionStatusEvaluationExpired);
                }
                GlobalFunctions.ShowSubscriptionServerMessages(onlineActivationResponse.GetSamError());
                // Focus goes back to the activation code box so the user can correct it and submit
                // again without leaving the form.
                txtActivationCode.Focus();
            }
        }

        /// <summary>
        /// Each paint registers this form as the displayed form, calls SendDestroyMessage, and then
        /// draws the background. After that it draws a one-pixel black frame around each of the
        /// three input boxes.
        /// </summary>
        private void frmSubscription_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            GlobalFunctions.currentDisplayedForm = this;
            GlobalFunctions.SendDestroyMessage();
            // The source rectangle is the whole image and the destination is the client area, so
            // the background is scaled to the form. For example, it fills 320 by 186 in landscape
            // and 240 by 266 in portrait.
            e.Graphics.DrawImage(m_BackgroungBmp, this.ClientRectangle, new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);

            Pen blackPen = new Pen(Color.Black);
            Rectangle rectBorder;
            // Only the three visible input boxes get a frame. The zero-width focus catchers are
            // left out.
            foreach (Control ctrl in new Control[] { txtEmail, txtPassword, txtActivationCode })
            {
                // The frame grows the control bounds by one pixel up and to the left and one pixel
                // in each dimension. For example, the landscape email box at (85, 72), 223 by 21,
                // gives a rectangle at (84, 71), 224 by 22, which draws its line just outside the
                // box.
                rectBorder = ctrl.Bounds;
                rectBorder.Offset(-1, -1);
                rectBorder.Width += 1;
                rectBorder.Height += 1;

                e.Graphics.DrawRectangle(blackPen, rectBorder);
            }
            // The pen is created on every paint and disposed here, so no pen outlives a paint
            // pass.
            blackPen.Dispose();
        }


        #endregion

        #region other events

        /// <summary>
        /// Forces the activation code to upper case as it is typed. Assigning Text inside its own
        /// TextChanged handler raises the event again, and on that pass the text is already upper
        /// case.
        /// </summary>
        private void txtActivationCode_TextChanged(object sender, EventArgs e)
        {
            this.txtActivationCode.Text = this.txtActivationCode.Text.ToUpper();
            // Putting the caret back at the end after the text is replaced means the next typed
            // character is added after the existing ones.
            this.txtActivationCode.SelectionStart = this.txtActivationCode.Text.Length;
        }

        /// <summary>
        /// Cancels the form, or ends the application when the subscription state leaves nothing
        /// usable.
        /// </summary>
        private void mitBack_Click(object sender, System.EventArgs e)
        {
            if ( SubscriptionManager.GetSubscriptionState() == eSubscriptionState.kSubscriptionStatusEvaluationExpired )
            {
                // The subscription: 1) its in the first place; 2) legal (not stolen) ; 3) exhausted max number of queries
                // As a result we deny user from entering here and exit the application  
                Application.Exit();
            }
            // A user who is neither an active subscriber nor still allowed to evaluate also has
            // the application exited rather than being returned to the parent form.
            if ((SubscriptionManager.GetSubscriptionState() != eSubscriptionState.kSubscriptionStatusSubscribedActive) && 
                (!SubscriptionManager.CanEvaluate() ))
            {
                Application.Exit();
            }
            // Reached on every path through this method. In the normal case it closes the dialog
            // with Cancel, and the Closing handler shows the parent again.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Sends focus straight on to the email box whenever this invisible box at the form's
        /// origin receives it.
        /// </summary>
        private void txtForLostFocus1_GotFocus(object sender, EventArgs e)
        {
            txtEmail.Focus();
        }


        /// <summary>
        /// This is the handler for the second invisible box. It does the same thing, so focus that
        /// reaches the bottom catcher also returns to the email box.
        /// </summary>
        private void txtForLostFocus_GotFocus(object sender, EventArgs e)
        {
            txtEmail.Focus();
        }

        /// <summary>
        /// Shows the purchase instructions from the resource string in a frmHowToSubscribe dialog,
        /// with this form as its parent. When the dialog closes, it is disposed and focus returns
        /// to the password box.
        /// </summary>
        private void mitHowToPurchase_Click(object sender, System.EventArgs e)
        {
            string txts = GlobalFunctions.GetResourceString("strHowToSubscribeText");
            frmHowToSubscribe subscribeHow = new frmHowToSubscribe(this, txts);
            subscribeHow.ShowDialog();
            subscribeHow.Dispose();
            txtPassword.Focus();
        }

        /// <summary>
        /// Shows the subscription help text in the same dialog class used for the purchase
        /// instructions. It disposes the dialog afterwards and then focuses the password box.
        /// </summary>
        private void mitHelp_Click(object sender, System.EventArgs e)
        {
            string txts = GlobalFunctions.GetResourceString("strSubscriptionHelp");
            // Every { and } in the help resource becomes < and > before display. For example,
            // "{b}" becomes "<b>" in the text passed to frmHowToSubscribe.
            txts = txts.Replace("{", "<");
            txts = txts.Replace("}", ">");
            frmHowToSubscribe subscriptionHelp = new frmHowToSubscribe (this, txts);
            subscriptionHelp.ShowDialog();
            subscriptionHelp.Dispose();
            txtPassword.Focus();
        }

        #endregion
    }
}
