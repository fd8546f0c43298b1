/*
 * A services menu form that lets the user pick one of eight services (clocks, weather, flight
 * status, weather imagery, world map, currency, measurements, clothing) by arrow keys, digit keys,
 * Enter or the menu item. The constructor builds either a one-column portrait layout or a
 * two-column landscape layout, then localizes and skins the buttons. Keyboard input from the form
 * and every button funnels into frmServices_KeyDown, which moves the shared index
 * GlobalFunctions.CurrentFoucusedServiceIndex through per-layout lookup tables. Ctrl_Click maps
 * that index to a target form and hands it to frmSubscription.ShowService. The parent form is
 * hidden on load and shown again on closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BriroLixLogic.General;

namespace BriroLix
{
    public class frmServices : System.Windows.Forms.Form
    {
        /// <summary>
        /// Services background image, loaded once in the constructor, stretched over the client
        /// area in every Paint and also handed to the title label.
        /// </summary>
        Image m_BackgroungBmp;

        //Controls
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mitDone;
		private ImageLabelControl.ImageLabel imageLabelTitle;
        /// <summary>
        /// The eight service buttons; their index in ServiceButtons (not their field order or
        /// PrIndexOnForm) is what the key maps and Ctrl_Click use.
        /// </summary>
        private ServiceControl.ServiceCtrl ClockServiceCtrl;
        private ServiceControl.ServiceCtrl MapServiceCtrl;
        private ServiceControl.ServiceCtrl WeatherServiceCtrl;
        private ServiceControl.ServiceCtrl CurrencyServiceCtrl;
        private ServiceControl.ServiceCtrl FlghtStatusServiceCtrl;
        /// <summary>
        /// One-shot timer: enabled on paint, it records this form as the user's last form on its
        /// first tick and then detaches its own handler.
        /// </summary>
        private System.Windows.Forms.Timer FrmUsertimer;
        private ServiceControl.ServiceCtrl WeatherMapService;
        private ServiceControl.ServiceCtrl MeasurementsServiceCtrl;
        private ServiceControl.ServiceCtrl ClothingServiceCtrl;
        /// <summary>
        /// Holds the service buttons so they can be looked up by
        /// GlobalFunctions.CurrentFoucusedServiceIndex; positions 0 to 7 follow the controls array
        /// in the constructor.
        /// </summary>
        private ArrayList ServiceButtons;
        /// <summary>
        /// Form that opened this one; hidden while this form is loaded and reshown when it closes.
        /// May be null, in which case neither happens.
        /// </summary>
        private Form mParentForm;

        /// <summary>
        /// Builds the layout for the current orientation, localizes and skins the buttons, fills
        /// ServiceButtons, and finally moves focus to the button at the shared index, so
        /// ServiceButtons must be filled before FixControlFocus runs.
        /// </summary>
        public frmServices(Form parentForm)
		{
            // The two initializers create the same controls and handlers and differ only in
            // positions, sizes and client size.
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
            }
            else
            {
                InitializeComponentLand();
            }
                        
            // This order defines service indices 0 to 7 and must stay in step with the forms array
            // in Ctrl_Click and with every index map in frmServices_KeyDown; for example index 2
            // is flight status here and FlightStatus there.
            Control[] controls = { ClockServiceCtrl, WeatherServiceCtrl, FlghtStatusServiceCtrl, WeatherMapService,
                           MapServiceCtrl, CurrencyServiceCtrl, MeasurementsServiceCtrl, ClothingServiceCtrl};

            // Localized captions overwrite the placeholder texts set in the initializers; they are
            // set before the loop below so the portrait number prefix is added to the localized
            // text.
            ClockServiceCtrl.Text = GlobalFunctions.GetResourceString("strClocks");
            WeatherServiceCtrl.Text = GlobalFunctions.GetResourceString("strWeatherForServiceCtrl");
            MapServiceCtrl.Text = GlobalFunctions.GetResourceString("strWorldMapForServiceCtrl");
            CurrencyServiceCtrl.Text = GlobalFunctions.GetResourceString("StrCurrency");
            FlghtStatusServiceCtrl.Text = GlobalFunctions.GetResourceString("strFlightStatus");
            WeatherMapService.Text = GlobalFunctions.GetResourceString("StrWeatherImageryServiceCtrl");
            MeasurementsServiceCtrl.Text = GlobalFunctions.GetResourceString("IDS_MEASUREMENTS");
            ClothingServiceCtrl.Text = GlobalFunctions.GetResourceString("IDS_CLOTHING");

            //Set service backgrounds
            ClockServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.ClockServiceOff);
            // Regular (off) images for unfocused buttons; the initializers set these to null, so
            // this assignment is what gives each button its look.
            MapServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WorldMapServiceOff);
            WeatherServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherServiceOff);
            CurrencyServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.CurrenciesServiceOff);
            FlghtStatusServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.FlightStatusServiceOff);
            MeasurementsServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.MesurementsServiceOff);
            ClothingServiceCtrl.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.ClothingServiceOff);
            WeatherMapService.RegBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherMapServiceOff);

            // Focused (on) images, paired one to one with the regular images above.
            ClockServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.ClockServiceOn);
            MapServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WorldMapServiceOn);
            WeatherServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherServiceOn);
            CurrencyServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.CurrenciesServiceOn);
            FlghtStatusServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.FlightStatusServiceOn);
            MeasurementsServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.MesurementsServiceOn);
            ClothingServiceCtrl.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.ClothingServiceOn);
            WeatherMapService.FocBackgroundImage = StaticStuff.getSizeBoundImage(eImages.WeatherMapServiceOn);

            // ServiceButtons is seeded from the controls array in the same order, so index i
            // refers to controls[i].
            this.ServiceButtons = new System.Collections.ArrayList(controls);

            int counter;
            // In portrait, each caption gets a 1-based number matching the digit key that opens
            // it; for i = 0 the clock caption becomes "1 " followed by its localized text, and D1
            // selects index 0.
            for (int i = 0; i < controls.Length; i++)
            {
                counter = i + 1;
                if (StaticStuff.IsPortrait)
                {
                    controls[i].Text = counter.ToString() + " " + controls[i].Text;
                }               
                ServiceButtons.Add(controls[i]);
            }
            
            // Kept for frmServices_Load and frmServices_Closing, which hide and reshow it.
            mParentForm = parentForm;
            mitDone.Text = GlobalFunctions.GetResourceString("strSelect");
            this.Text = GlobalFunctions.GetResourceString("strWorldMate");
            imageLabelTitle.Text = GlobalFunctions.GetResourceString("strServices");

            // The same background image is drawn by frmServices_Paint and passed to the title
            // label so it can render over it.
            m_BackgroungBmp = StaticStuff.getSizeBoundImage(eImages.ServicesBackGround);            
            imageLabelTitle.SetTransparentImage(m_BackgroungBmp);
            // Restores focus to the service last selected, because CurrentFoucusedServiceIndex
            // lives in GlobalFunctions and outlives this form.
            FixControlFocus();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #region Code ffor the lanscape
        /// <summary>
        /// For Landscape
        /// </summary>
        private void InitializeComponentLand()
        {
            // Landscape layout: a 320x186 client area with a 2x4 grid of 160x40 buttons. Even
            // indices sit in the left column at x = 0 and odd indices in the right at x = 160,
            // with rows at y = 26, 66, 106 and 146, so index i is in row i / 2.
            this.imageLabelTitle = new ImageLabelControl.ImageLabel();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            this.ClockServiceCtrl = new ServiceControl.ServiceCtrl();
            this.MapServiceCtrl = new ServiceControl.ServiceCtrl();
            this.WeatherServiceCtrl = new ServiceControl.ServiceCtrl();
            this.CurrencyServiceCtrl = new ServiceControl.ServiceCtrl();
            this.FlghtStatusServiceCtrl = new ServiceControl.ServiceCtrl();
            this.FrmUsertimer = new System.Windows.Forms.Timer();
            this.WeatherMapService = new ServiceControl.ServiceCtrl();
            this.MeasurementsServiceCtrl = new ServiceControl.ServiceCtrl();
            this.ClothingServiceCtrl = new ServiceControl.ServiceCtrl();
            // 
            // imageLabelTitle
            //             
            this.imageLabelTitle.BackGroundImage = null;
            this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
            this.imageLabelTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.imageLabelTitle.Location = new System.Drawing.Point(5, 1);
            this.imageLabelTitle.Multiline = false;
            this.imageLabelTitle.Size = new System.Drawing.Size(225, 23);
            this.imageLabelTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mitDone);
            // 
            // mitDone
            // 
            this.mitDone.Text = "Done";
            // The caption "Done" is a placeholder; the constructor replaces it with the localized
            // select string, and clicking it opens the focused service.
            this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
            // 
            // ClockServiceCtrl
            // 
            this.ClockServiceCtrl.FocBackgroundImage = null;
            // Grid cell (row 0, left), which is index 0 in ServiceButtons.
            this.ClockServiceCtrl.Location = new System.Drawing.Point(0, 26);
            this.ClockServiceCtrl.PrIndexOnForm = 0;
            this.ClockServiceCtrl.RegBackgroundImage = null;
            this.ClockServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.ClockServiceCtrl.Text = "ClockServiceCtrl";
            this.ClockServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClockServiceCtrl_KeyDown);
            // 
            // WeatherServiceCtrl
            // 
            this.WeatherServiceCtrl.FocBackgroundImage = null;
            this.WeatherServiceCtrl.Location = new System.Drawing.Point(160, 26);
            this.WeatherServiceCtrl.PrIndexOnForm = 1;
            this.WeatherServiceCtrl.RegBackgroundImage = null;
            this.WeatherServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.WeatherServiceCtrl.Text = "Weather Ctrl";
            this.WeatherServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeatherServiceCtrl_KeyDown);
            // 
            // MapServiceCtrl
            // 
            this.MapServiceCtrl.FocBackgroundImage = null;
            this.MapServiceCtrl.Location = new System.Drawing.Point(0, 106);
            this.MapServiceCtrl.PrIndexOnForm = 2;
            this.MapServiceCtrl.RegBackgroundImage = null;
            this.MapServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.MapServiceCtrl.Text = "MapServiceCtrl";
            this.MapServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MapServiceCtrl_KeyDown);
            // 
            // CurrencyServiceCtrl
            // 
            this.CurrencyServiceCtrl.FocBackgroundImage = null;
            this.CurrencyServiceCtrl.Location = new System.Drawing.Point(160, 106);
            this.CurrencyServiceCtrl.PrIndexOnForm = 5;
            this.CurrencyServiceCtrl.RegBackgroundImage = null;
            this.CurrencyServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.CurrencyServiceCtrl.Text = "CurrencyServiceCtrl";
            this.CurrencyServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CurrencyServiceCtrl_KeyDown);
            // 
            // FlghtStatusServiceCtrl
            // 
            this.FlghtStatusServiceCtrl.FocBackgroundImage = null;
            this.FlghtStatusServiceCtrl.Location = new System.Drawing.Point(0, 66);
            this.FlghtStatusServiceCtrl.PrIndexOnForm = 4;
            this.FlghtStatusServiceCtrl.RegBackgroundImage = null;
            this.FlghtStatusServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.FlghtStatusServiceCtrl.Text = "Flight Status";
            this.FlghtStatusServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FlghtStatusServiceCtrl_KeyDown);
            // 
            // FrmUsertimer
            // 
            this.FrmUsertimer.Interval = 500;
            // Interval 500 ms; the handler runs once per form instance because it unsubscribes
            // itself.
            this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
            // 
            // WeatherMapService
            // 
            this.WeatherMapService.FocBackgroundImage = null;
            this.WeatherMapService.Location = new System.Drawing.Point(160, 66);
            this.WeatherMapService.PrIndexOnForm = 3;
            this.WeatherMapService.RegBackgroundImage = null;
            this.WeatherMapService.Size = new System.Drawing.Size(160, 40);
            this.WeatherMapService.Text = "WeatherMapService";
            this.WeatherMapService.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeatherMapService_KeyDown);
            // 
            // MeasurementsServiceCtrl
            // 
            this.MeasurementsServiceCtrl.FocBackgroundImage = null;
            this.MeasurementsServiceCtrl.Location = new System.Drawing.Point(0, 146);
            this.MeasurementsServiceCtrl.PrIndexOnForm = 6;
            this.MeasurementsServiceCtrl.RegBackgroundImage = null;
            this.MeasurementsServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.MeasurementsServiceCtrl.Text = "MeasurementsServiceCtrl";
            this.MeasurementsServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MeasurementsServiceCtrl_KeyDown);
            // 
            // ClothingServiceCtrl
            // 
            this.ClothingServiceCtrl.FocBackgroundImage = null;
            this.ClothingServiceCtrl.Location = new System.Drawing.Point(160, 146);
            this.ClothingServiceCtrl.PrIndexOnForm = 7;
            this.ClothingServiceCtrl.RegBackgroundImage = null;
            this.ClothingServiceCtrl.Size = new System.Drawing.Size(160, 40);
            this.ClothingServiceCtrl.Text = "ClothingServiceCtrl";
            this.ClothingServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClothingServiceCtrl_KeyDown);
            // 
            // frmServices
            // 
            this.ClientSize = new System.Drawing.Size(320, 186);
            // Add order only affects z-order and the default tab order; navigation goes through
            // ServiceButtons, not this collection.
            this.Controls.Add(this.imageLabelTitle);
            this.Controls.Add(this.ClockServiceCtrl);
            this.Controls.Add(this.WeatherMapService);
            this.Controls.Add(this.MapServiceCtrl);
            this.Controls.Add(this.WeatherServiceCtrl);
            this.Controls.Add(this.FlghtStatusServiceCtrl);
            this.Controls.Add(this.CurrencyServiceCtrl);
            this.Controls.Add(this.MeasurementsServiceCtrl);
            this.Controls.Add(this.ClothingServiceCtrl);
            this.Menu = this.mainMenu1;
            // Same four form events as the portrait initializer, so behavior after construction
            // doesn't depend on orientation.
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmServices_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmServices_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmServices_KeyDown);
            this.Load += new System.EventHandler(this.frmServices_Load);

        }
        #endregion

        #region Code for Portrait
        /// <summary>
        /// For Portrait
        /// </summary>
        private void InitializeComponentPort()
        {
            // Portrait layout: a 240x266 client area with one column of 240x30 buttons, stacked
            // from y = 27 in steps of 30 in service index order (clock at 27 through clothing at
            // 237).
            this.imageLabelTitle = new ImageLabelControl.ImageLabel();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mitDone = new System.Windows.Forms.MenuItem();
            this.ClockServiceCtrl = new ServiceControl.ServiceCtrl();
            this.MapServiceCtrl = new ServiceControl.ServiceCtrl();
            this.WeatherServiceCtrl = new ServiceControl.ServiceCtrl();
            this.CurrencyServiceCtrl = new ServiceControl.ServiceCtrl();
            this.FlghtStatusServiceCtrl = new ServiceControl.ServiceCtrl();
            this.FrmUsertimer = new System.Windows.Forms.Timer();
            this.WeatherMapService = new ServiceControl.ServiceCtrl();
            this.MeasurementsServiceCtrl = new ServiceControl.ServiceCtrl();
            this.ClothingServiceCtrl = new ServiceControl.ServiceCtrl();
            // 
            // imageLabelTitle
            // 
            this.imageLabelTitle.BackGroundImage = null;
            this.imageLabelTitle.BdrStyle = System.Windows.Forms.BorderStyle.None;
            this.imageLabelTitle.Font = new System.Drawing.Font("Nina", 11F, System.Drawing.FontStyle.Bold);
            this.imageLabelTitle.ForeColor = System.Drawing.Color.Black;
            this.imageLabelTitle.HrzAlign = ImageLabelControl.ImageLabel.HAlign.Left;
            this.imageLabelTitle.Location = new System.Drawing.Point(5, 1);
            this.imageLabelTitle.Multiline = false;
            this.imageLabelTitle.Size = new System.Drawing.Size(225, 23);
            this.imageLabelTitle.VrtAlign = ImageLabelControl.ImageLabel.VAlign.Middle;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mitDone);
            // 
            // mitDone
            // 
            this.mitDone.Text = "Done";
            this.mitDone.Click += new System.EventHandler(this.mitDone_Click);
            // 
            // ClockServiceCtrl
            // 
            this.ClockServiceCtrl.FocBackgroundImage = null;
            // Top of the column, index 0; each next index is 30 pixels lower.
            this.ClockServiceCtrl.Location = new System.Drawing.Point(1, 27);
            this.ClockServiceCtrl.PrIndexOnForm = 0;
            this.ClockServiceCtrl.RegBackgroundImage = null;
            this.ClockServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.ClockServiceCtrl.Text = "ClockServiceCtrl";
            this.ClockServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClockServiceCtrl_KeyDown);
            // 
            // MapServiceCtrl
            // 
            this.MapServiceCtrl.FocBackgroundImage = null;
            this.MapServiceCtrl.Location = new System.Drawing.Point(1, 147);
            this.MapServiceCtrl.PrIndexOnForm = 2;
            this.MapServiceCtrl.RegBackgroundImage = null;
            this.MapServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.MapServiceCtrl.Text = "MapServiceCtrl";
            this.MapServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MapServiceCtrl_KeyDown);
            // 
            // WeatherServiceCtrl
            // 
            this.WeatherServiceCtrl.FocBackgroundImage = null;
            this.WeatherServiceCtrl.Location = new System.Drawing.Point(1, 57);
            this.WeatherServiceCtrl.PrIndexOnForm = 1;
            this.WeatherServiceCtrl.RegBackgroundImage = null;
            this.WeatherServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.WeatherServiceCtrl.Text = "Weather Ctrl";
            this.WeatherServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeatherServiceCtrl_KeyDown);
            // 
            // CurrencyServiceCtrl
            // 
            this.CurrencyServiceCtrl.FocBackgroundImage = null;
            this.CurrencyServiceCtrl.Location = new System.Drawing.Point(1, 177);
            this.CurrencyServiceCtrl.PrIndexOnForm = 5;
            this.CurrencyServiceCtrl.RegBackgroundImage = null;
            this.CurrencyServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.CurrencyServiceCtrl.Text = "CurrencyServiceCtrl";
            this.CurrencyServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CurrencyServiceCtrl_KeyDown);
            // 
            // FlghtStatusServiceCtrl
            // 
            this.FlghtStatusServiceCtrl.FocBackgroundImage = null;
            this.FlghtStatusServiceCtrl.Location = new System.Drawing.Point(1, 87);
            this.FlghtStatusServiceCtrl.PrIndexOnForm = 4;
            this.FlghtStatusServiceCtrl.RegBackgroundImage = null;
            this.FlghtStatusServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.FlghtStatusServiceCtrl.Text = "Flight Status";
            this.FlghtStatusServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FlghtStatusServiceCtrl_KeyDown);
            // 
            // FrmUsertimer
            // 
            this.FrmUsertimer.Interval = 500;
            // Same one-shot timer setup as in landscape.
            this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick);
            // 
            // WeatherMapService
            // 
            this.WeatherMapService.FocBackgroundImage = null;
            this.WeatherMapService.Location = new System.Drawing.Point(1, 117);
            this.WeatherMapService.PrIndexOnForm = 3;
            this.WeatherMapService.RegBackgroundImage = null;
            this.WeatherMapService.Size = new System.Drawing.Size(240, 30);
            this.WeatherMapService.Text = "WeatherMapService";
            this.WeatherMapService.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WeatherMapService_KeyDown);
            // 
            // MeasurementsServiceCtrl
            // 
            this.MeasurementsServiceCtrl.FocBackgroundImage = null;
            this.MeasurementsServiceCtrl.Location = new System.Drawing.Point(1, 207);
            this.MeasurementsServiceCtrl.PrIndexOnForm = 6;
            this.MeasurementsServiceCtrl.RegBackgroundImage = null;
            this.MeasurementsServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.MeasurementsServiceCtrl.Text = "MeasurementsServiceCtrl";
            this.MeasurementsServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MeasurementsServiceCtrl_KeyDown);
            // 
            // ClothingServiceCtrl
            // 
            this.ClothingServiceCtrl.FocBackgroundImage = null;
            this.ClothingServiceCtrl.Location = new System.Drawing.Point(1, 237);
            this.ClothingServiceCtrl.PrIndexOnForm = 7;
            this.ClothingServiceCtrl.RegBackgroundImage = null;
            this.ClothingServiceCtrl.Size = new System.Drawing.Size(240, 30);
            this.ClothingServiceCtrl.Text = "ClothingServiceCtrl";
            this.ClothingServiceCtrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClothingServiceCtrl_KeyDown);
            // 
            // frmServices
            // 
            this.ClientSize = new System.Drawing.Size(240, 266);
            // As in landscape, the add order is unrelated to the navigation order.
            this.Controls.Add(this.imageLabelTitle);
            this.Controls.Add(this.ClockServiceCtrl);
            this.Controls.Add(this.WeatherMapService);
            this.Controls.Add(this.MapServiceCtrl);
            this.Controls.Add(this.WeatherServiceCtrl);
            this.Controls.Add(this.FlghtStatusServiceCtrl);
            this.Controls.Add(this.CurrencyServiceCtrl);
            this.Controls.Add(this.MeasurementsServiceCtrl);
            this.Controls.Add(this.ClothingServiceCtrl);
            this.Menu = this.mainMenu1;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmServices_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmServices_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmServices_KeyDown);
            this.Load += new System.EventHandler(this.frmServices_Load);
        }
        #endregion

        /// <summary>
        /// Runs on every repaint, so the timer start, the current displayed form and the focus fix
        /// are re-applied each time the form is redrawn, including after returning from a service.
        /// </summary>
        private void frmServices_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Starts the one-shot timer; once FrmUsertimer_Tick has detached its handler, enabling
            // it again has no further effect on the registry.
            FrmUsertimer.Enabled = true;
            GlobalFunctions.currentDisplayedForm = this;
            // Keeps the focused button in line with the shared index, which another form may have
            // changed.
            FixControlFocus();

            if (m_BackgroungBmp != null)
            {
                // Stretches the full source bitmap onto the whole client rectangle, for example a
                // larger image is scaled down to 240x266 in portrait.
                e.Graphics.DrawImage(m_BackgroungBmp, ClientRectangle,
                    new Rectangle(0, 0, m_BackgroungBmp.Width, m_BackgroungBmp.Height), GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Hides the parent so only this form is visible and makes this the current form; it also
        /// turns the wait cursor off.
        /// </summary>
        private void frmServices_Load(object sender, System.EventArgs e)
        {
            if (mParentForm != null)
            {
                mParentForm.Hide();
            }
            GlobalFunctions.currentForm = this;
            GlobalFunctions.WaitCursorOff();
        }

        /// <summary>
        /// Stops the timer and, when a parent exists, shows it and makes it the current form again;
        /// with no parent, currentForm is left pointing at this form.
        /// </summary>
        private void frmServices_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FrmUsertimer.Enabled = false;
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
        }

        /// <summary>
        /// Opens the service at the shared index, the same action as pressing Enter.
        /// </summary>
        private void mitDone_Click(object sender, System.EventArgs e)
        {
            Ctrl_Click();
        }

        /// <summary>
        /// Central key handler for the form and all eight buttons. Arrows move the shared index
        /// through fixed lookup tables, digits 1 to 8 select and open a service, and Enter opens
        /// the focused one. Any key not listed does nothing. The current index must already be in 0
        /// to 7, since it is used directly as a table index.
        /// </summary>
        private void frmServices_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Set only by arrow and digit keys; Enter opens the service without moving focus.
            bool focusChanged = false;
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Down:
                    if (StaticStuff.IsPortrait)
                    {
                        // Portrait Down moves to the next button in the single column and wraps
                        // from the last to the first: 0→1, 6→7, 7→0.
                        int[] v_portNextIndexMap = { 1, 2, 3, 4, 5, 6, 7, 0 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_portNextIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    else
                    {
                        // Landscape Down moves one row down (i + 2) within the same column; from
                        // the bottom row it wraps to the top of the other column: 6 (bottom left)
                        // → 1 (top right), 7 (bottom right) → 0 (top left).
                        int[] v_nextIndexMap = { 2, 3, 4, 5, 6, 7, 1, 0 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_nextIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    break;
                case System.Windows.Forms.Keys.Up:
                    if (StaticStuff.IsPortrait)
                    {
                        // Portrait Up is the reverse of Down, wrapping from the first button to
                        // the last: 0→7, 3→2.
                        int[] v_portPreviousIndexMap = { 7, 0, 1, 2, 3, 4, 5, 6 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_portPreviousIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    else
                    {
                        // Landscape Up is the exact inverse of the Down table: i → i − 2, with 0→7
                        // and 1→6 wrapping to the bottom of the other column.
                        int[] v_previousIndexMap = { 7, 6, 0, 1, 2, 3, 4, 5 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_previousIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    break;
                case System.Windows.Forms.Keys.Left:
                    if (!StaticStuff.IsPortrait)
                    {
                        // Landscape Left goes to the left cell of the same row: odd i becomes i −
                        // 1 and even indices stay, so 5→4 and 4→4. Portrait ignores Left.
                        int[] v_LeftIndexMap = { 0, 0, 2, 2, 4, 4, 6, 6 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_LeftIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    break;
                case System.Windows.Forms.Keys.Right:
                    if (!StaticStuff.IsPortrait)
                    {
                        // Landscape Right goes to the right cell of the same row: even i becomes i
                        // + 1 and odd indices stay, so 2→3 and 3→3. Portrait ignores Right.
                        int[] v_RightIndexMap = { 1, 1, 3, 3, 5, 5, 7, 7 };
                        GlobalFunctions.CurrentFoucusedServiceIndex = v_RightIndexMap[GlobalFunctions.CurrentFoucusedServiceIndex];
                        focusChanged = true;
                    }
                    break;
                case System.Windows.Forms.Keys.D1:
                case System.Windows.Forms.Keys.D2:
                case System.Windows.Forms.Keys.D3:
                case System.Windows.Forms.Keys.D4:
                case System.Windows.Forms.Keys.D5:
                case System.Windows.Forms.Keys.D6:
                case System.Windows.Forms.Keys.D7:
                case System.Windows.Forms.Keys.D8:
                    // KeyCode names for digit keys are "D" plus the digit, so character 1 of the
                    // name is the digit; for example D3 gives "D3", then "3", then 3.
                    int selectedIndex = Convert.ToInt32(e.KeyCode.ToString().Substring(1, 1));
                    // Digits are 1-based as shown in the portrait captions, so D3 selects index 2,
                    // flight status.
                    GlobalFunctions.CurrentFoucusedServiceIndex = selectedIndex - 1;
                    focusChanged = true;
                    // Opens the chosen service immediately; focus is moved to its button after
                    // ShowService returns.
                    Ctrl_Click();
                    break;
                // Opens the service at the current index without changing it.
                case System.Windows.Forms.Keys.Enter:
                    Ctrl_Click();
                    break;
            }
            // Focuses the button at the new index so the user sees which service is selected.
            if (focusChanged)
            {
                ServiceControl.ServiceCtrl ctrl =
                    (ServiceControl.ServiceCtrl)(ServiceButtons[GlobalFunctions.CurrentFoucusedServiceIndex]);
                ctrl.Focus();
            }
        }

        /// <summary>
        /// Opens the service at the shared index. forms[i] must describe the same service as
        /// controls[i] in the constructor, or keys and captions would open the wrong service.
        /// </summary>
        private void Ctrl_Click()
        {
            eBriroLixForms[] forms = { eBriroLixForms.Clocks, eBriroLixForms.Weather, eBriroLixForms.FlightStatus, eBriroLixForms.ImageryWeather,
                                 eBriroLixForms.WorldMap, eBriroLixForms.Currency, 
                                 eBriroLixForms.Measurements, eBriroLixForms.Clothing};
            // The timer is held off for the duration of ShowService and re-enabled afterwards.
            FrmUsertimer.Enabled = false;
            frmSubscription.ShowService(forms[GlobalFunctions.CurrentFoucusedServiceIndex], this);
            FrmUsertimer.Enabled = true;
            // Returns focus to the selected button in case it moved while the service was shown.
            FixControlFocus();
        }

        /// <summary>
        /// Fixes the focus for the controls
        /// </summary>
        private void FixControlFocus()
        {
            // Index must be in 0 to 7; an index outside ServiceButtons makes the ArrayList indexer
            // throw.
            Control ctrl = (Control)(ServiceButtons[GlobalFunctions.CurrentFoucusedServiceIndex]);
            ctrl.Focus();
        }

        /// <summary>
        /// The focused button, not the form, receives key events, so each button's KeyDown forwards
        /// to the form handler. All eight forwarders are identical.
        /// </summary>
        private void MapServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void WeatherServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void CurrencyServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void FlghtStatusServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void ClockServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void WeatherMapService_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void MeasurementsServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        private void ClothingServiceCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            frmServices_KeyDown(sender, e);
        }

        /// <summary>
        /// Records this form as the user's last form once, about 500 ms after the first paint, then
        /// disables the timer and removes this handler so later enabling in Paint or Ctrl_Click
        /// causes no further writes.
        /// </summary>
        private void FrmUsertimer_Tick(object sender, System.EventArgs e)
        {
            // Passes the Services form id as an int.
            BriroLixLogic.General.GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.Services);
            FrmUsertimer.Enabled = false;
            // A new delegate for the same method and target compares equal to the subscribed one,
            // so this removes the subscription.
            FrmUsertimer.Tick -= new System.EventHandler(this.FrmUsertimer_Tick);
            
        }
	}
}
