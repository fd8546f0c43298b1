/*
 * Draws a live day/night world map with a blinking marker on the selected city, plus the city
 * name, time and date. Two working bitmaps at one pixel per degree hold the day and night images.
 * DrawDayNightMap computes the sun's declination and hour angle for the current UTC time, copies
 * the night image onto the day image column by column, then scales the result into mFinalMap.
 * CreateSelectedCityBmp saves the map pixels under the marker so they can be pasted back later,
 * and DrawSelectedCityPlus toggles the marker colour and blits the map. timer1 drives blinking,
 * ticker refresh and periodic recomputation, while menu handlers pause the timers around each
 * action.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;

namespace BriroLix
{
    public class frmWorldMapX
    {
        public frmWorldMapX()
        {
        }
    }

    public partial class frmWorldMap : System.Windows.Forms.Form
    {
        /// <summary>
        /// Number of timer1 ticks between full day/night recomputations; the counter resets when it
        /// reaches this value.
        /// </summary>
        private const int kMapRefreshRate = 3000;
        private const int kPas = 10;
        /// <summary>
        /// The marker patch is 11 pixels: the city pixel plus 5 on each side, matching the arms of
        /// ±5 drawn by DrawSelectedCityPlus.
        /// </summary>
        private const int kPlusWidth = 11;
        private const int kPlusHeight = 11;
        private const int kArrowsWidth = 10;
        /// <summary>
        /// Names longer than this are cut to 14 characters plus "...", which gives exactly 17.
        /// </summary>
        private const int kMaxCityNameInTickerForTruncate = 17;
        private const int kCityNameWidth = 83;
        private const int kNumOfSpacePixels = 3;
        /// <summary>
        /// Working bitmaps use one pixel per degree. Row y holds latitude 90 - y, and column 180 -
        /// GHA holds the sun's meridian.
        /// </summary>
        private const int kFixedGlobeWidth = 360;
        private const int kFixedGlobeHeight = 178;

        private System.Windows.Forms.Form mParentForm;
        private Graphics frmGfx;
        
        private string mCityName;

        private int kScreenX;
        private int kScreenY;

        private Image mDayMap;
        private Image mNightMap;
        private Image mDayPic;
        private Image mNightPic;
        /// <summary>
        /// Day/night map scaled to the screen size. The marker is drawn into it directly and erased
        /// by pasting back mSelectedCityBmp.
        /// </summary>
        private Image mFinalMap;
        private int	  kFinalMapWidth;
        private int kFinalMapHeight;
        private Rectangle mFinalMapRect;

        private Graphics mDayGraphics;
        private Graphics mNightGraphics;
        private Graphics mFinalGraphics;

        private int mTickCounter;
        private Image mBackground;

        private int mLocOffset; 
		
        private int mYear;
        private int mMonth;
        private int mDate;
        private int mHours;
        private int mMinutes;
        private int mSeconds;

        private int mBrowserOffset;


        /// <summary>
        /// Sun declination and hour angle in degrees, refreshed by each DrawDayNightMap call.
        /// </summary>
        private double mDec;
        private double mGHA;
        private double kK;

        private Rectangle mNightRect;
        private Rectangle mFullGlobeRect;
        private Rectangle mOriginalMapRect;

        private System.Windows.Forms.MainMenu mnuBar;
        private System.Windows.Forms.MenuItem mitServices;
        private System.Windows.Forms.MenuItem mitMenu;
        private System.Windows.Forms.MenuItem mitChangeCity;
        private System.Windows.Forms.MenuItem mitAboutWM;
        public System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Pixel position of the selected city on mFinalMap, set by SetCityOnMap.
        /// </summary>
        private System.Drawing.Point mCityLocation;
        /// <summary>
        /// 11x11 copy of the map pixels under the marker. It is taken before the plus is drawn, so
        /// pasting it back erases the plus.
        /// </summary>
        private System.Drawing.Image mSelectedCityBmp;
        private System.Drawing.Rectangle mSelectedCityRect;

        /// <summary>
        /// Where mSelectedCityBmp was taken from on mFinalMap. It keeps the wrapped X even when the
        /// patch spans the right edge.
        /// </summary>
        private System.Drawing.Rectangle mCityOnMapRect;

        private Graphics mSelectedCityGraphics;
        /// <summary>
        /// Its colour flips between black and white on every DrawSelectedCityPlus call, which makes
        /// the marker blink.
        /// </summary>
        private Pen mSelectedCityPen;
        private System.Windows.Forms.Timer FrmUsertimer;
        private System.Windows.Forms.MenuItem mitSubscribe;
        private System.Windows.Forms.MenuItem mitSettings;
        private System.Windows.Forms.MenuItem mitHomeScreen;
        private MenuItem menuItem1;
        private MenuItem mitHelp;

        private DateTime mDat;
        private MenuHandler menuHandler;

        /// <summary>
        /// Must run after InitializeComponentLand or InitializeComponentPort, which create the menu
        /// items. Their placeholder texts are replaced here with resource strings.
        /// </summary>
        private void InitializeStrings()
        {
            menuHandler = new MenuHandler(this,"WorldMap");

            this.Text = GlobalFunctions.GetResourceString("strWorldMate");
            mitServices.Text = GlobalFunctions.GetResourceString("strServices");
            mitMenu.Text = GlobalFunctions.GetResourceString("strMenu");
            mitChangeCity.Text = GlobalFunctions.GetResourceString("strChangeCity");
            mitSettings.Text = GlobalFunctions.GetResourceString("strSettings");
            mitHomeScreen.Text = GlobalFunctions.GetResourceString("strHomeScreen");
            mitHelp.Text = GlobalFunctions.GetResourceString("strHelp");
            mitSubscribe.Text = GlobalFunctions.GetResourceString("strSubscribe");
            mitAboutWM.Text = GlobalFunctions.GetResourceString("strAboutWorldMate");
        }

        /// <summary>
        /// Releases the Graphics objects created in the constructor after the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
            mDayGraphics.Dispose();
            mNightGraphics.Dispose();
            mFinalGraphics.Dispose();
            mSelectedCityGraphics.Dispose();
            frmGfx.Dispose();
        }

        /// <summary>
        /// Landscape layout. It differs from InitializeComponentPort only in ClientSize: 320x186
        /// here versus 240x266.
        /// </summary>
        private void InitializeComponentLand()
        {
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitMenu = new System.Windows.Forms.MenuItem();
            this.mitChangeCity = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutWM = new System.Windows.Forms.MenuItem();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.FrmUsertimer = new System.Windows.Forms.Timer();
            this.mnuBar.MenuItems.Add(this.mitServices);
            this.mnuBar.MenuItems.Add(this.mitMenu);
            this.mitServices.Text = "mitServices";
            this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
            this.mitMenu.MenuItems.Add(this.mitChangeCity);
            this.mitMenu.MenuItems.Add(this.menuItem1);
            this.mitMenu.MenuItems.Add(this.mitSettings);
            this.mitMenu.MenuItems.Add(this.mitHomeScreen);
            this.mitMenu.MenuItems.Add(this.mitSubscribe);
            this.mitMenu.MenuItems.Add(this.mitHelp);
            this.mitMenu.MenuItems.Add(this.mitAboutWM);
            this.mitMenu.Text = "mitMenu";
            this.mitChangeCity.Text = "mitChangeCity";
            this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
            this.menuItem1.Text = "-";
            this.mitSettings.Text = "mitSettings";
            this.mitSettings.Click += new System.EventHandler(this.mitSettings_Click);
            this.mitHomeScreen.Text = "mitHomeScreen";
            this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
            this.mitSubscribe.Text = "mitSubscribe";
            this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
            this.mitHelp.Text = "mitHelp";
            this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
            this.mitAboutWM.Text = "mitAboutWM";
            this.mitAboutWM.Click += new System.EventHandler(this.mitAbout_Click);
            this.progressBar1.Location = new System.Drawing.Point(48, 74);
            this.progressBar1.Size = new System.Drawing.Size(80, 14);
            this.progressBar1.Visible = false;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // This timer fires 500 ms after it is enabled, and its handler disables it again.
            this.FrmUsertimer.Interval = 500;
            this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick_1);
            this.ClientSize = new System.Drawing.Size(320, 186);
            this.Controls.Add(this.progressBar1);
            this.Menu = this.mnuBar;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmWorldMap_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWorldMap_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmWorldMap_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWorldMap_KeyDown);
            this.Load += new System.EventHandler(this.frmWorldMap_Load);
        }

        private void InitializeComponentPort()
        {
            this.mnuBar = new System.Windows.Forms.MainMenu();
            this.mitServices = new System.Windows.Forms.MenuItem();
            this.mitMenu = new System.Windows.Forms.MenuItem();
            this.mitChangeCity = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mitSettings = new System.Windows.Forms.MenuItem();
            this.mitHomeScreen = new System.Windows.Forms.MenuItem();
            this.mitSubscribe = new System.Windows.Forms.MenuItem();
            this.mitHelp = new System.Windows.Forms.MenuItem();
            this.mitAboutWM = new System.Windows.Forms.MenuItem();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer();
            this.FrmUsertimer = new System.Windows.Forms.Timer();
            this.mnuBar.MenuItems.Add(this.mitServices);
            this.mnuBar.MenuItems.Add(this.mitMenu);
            this.mitServices.Text = "mitServices";
            this.mitServices.Click += new System.EventHandler(this.mitServices_Click);
            this.mitMenu.MenuItems.Add(this.mitChangeCity);
            this.mitMenu.MenuItems.Add(this.menuItem1);
            this.mitMenu.MenuItems.Add(this.mitSettings);
            this.mitMenu.MenuItems.Add(this.mitHomeScreen);
            this.mitMenu.MenuItems.Add(this.mitSubscribe);
            this.mitMenu.MenuItems.Add(this.mitHelp);
            this.mitMenu.MenuItems.Add(this.mitAboutWM);
            this.mitMenu.Text = "mitMenu";
            this.mitChangeCity.Text = "mitChangeCity";
            this.mitChangeCity.Click += new System.EventHandler(this.mitChangeCity_Click);
            this.menuItem1.Text = "-";
            this.mitSettings.Text = "mitSettings";
            this.mitSettings.Click += new System.EventHandler(this.mitSettings_Click);
            this.mitHomeScreen.Text = "mitHomeScreen";
            this.mitHomeScreen.Click += new System.EventHandler(this.mitHomeScreen_Click);
            this.mitSubscribe.Text = "mitSubscribe";
            this.mitSubscribe.Click += new System.EventHandler(this.mitSubscribe_Click);
            this.mitHelp.Text = "mitHelp";
            this.mitHelp.Click += new System.EventHandler(this.mitHelp_Click);
            this.mitAboutWM.Text = "mitAboutWM";
            this.mitAboutWM.Click += new System.EventHandler(this.mitAbout_Click);
            this.progressBar1.Location = new System.Drawing.Point(48, 74);
            this.progressBar1.Size = new System.Drawing.Size(80, 14);
            this.progressBar1.Visible = false;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.FrmUsertimer.Interval = 500;
            this.FrmUsertimer.Tick += new System.EventHandler(this.FrmUsertimer_Tick_1);
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.progressBar1);
            this.Menu = this.mnuBar;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmWorldMap_Paint);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWorldMap_Closing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmWorldMap_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWorldMap_KeyDown);
            this.Load += new System.EventHandler(this.frmWorldMap_Load);
        }

        /// <summary>
        /// Stops both timers and hands the current-form role back to the parent, which Load had
        /// hidden.
        /// </summary>
        private void frmWorldMap_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FrmUsertimer.Enabled = false;
            if (mParentForm != null)
            {
                mParentForm.Show();
                GlobalFunctions.currentForm = mParentForm;
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Each menu handler pauses the timers, delegates to MenuHandler, then restarts the timers
        /// with focus back on this form.
        /// </summary>
        private void mitServices_Click(object sender, System.EventArgs e)
        {
            LeaveForm();
            menuHandler.mitServices_Click(sender, e);
            ReEnterForm();
        }

        private void mitAbout_Click(object sender, System.EventArgs e)
        {
            LeaveForm();
            menuHandler.mitAboutWorldMate_Click(sender, e);
            ReEnterForm();
        }

        private void mitSettings_Click(object sender, System.EventArgs e)
        {
            LeaveForm();
            menuHandler.mitSettings_Click(sender, e);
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
        /// Returns the sun's declination in degrees: the arcsine of sin(ecliptic angle T) ×
        /// sin(tilt angle ecl).
        /// </summary>
        private double computeDeclination(int D, int M, int Y, double Hour)
        {
            // Serial day count that assumes 31 days per month, corrected from March on by
            // (int)(0.4*M+2.3), with leap days added through Y/4 (Y-1 in January and February).
            // Feb 1 to Mar 1 comes out as 28 days, or 29 when Y is divisible by 4.
            long JD = 365 * Y + D + 31 * M - 46;
            if (M < 3)
                JD = JD + (Y - 1) / 4;
            else JD = JD - (int)(0.4 * M + 2.3) + (Y / 4);
            // The day offset is split into whole 1461-day periods and the fraction of one period,
            // and each part gets its own rate before the time of day is added.
            double T = (JD - 693960.0) / 1461;
            T = (T - (int)(T)) * 1440.02509 + (int)(T) * 0.0307572;
            T = T + ((Hour / 24) * 0.9856645) + 356.6498973;
            // Adds sine terms of the angle itself. The /360 and fractional-part steps then bring
            // positive values into 0..360.
            T = T + 1.91233 * Math.Sin((0.9999825 * T) * kK);
            T = (T + Math.Sin((1.999965 * T) * kK) / 50 + 282.55462) / 360;
            T = (T - (int)(T)) * 360;
            double ecl;
            // T1 is centuries since 2000, and ecl is the tilt angle in degrees, a small polynomial
            // in T1.
            double T1 = (Y - 2000) / 100.0;
            ecl = 23.43929111 - (46.815 + (0.00059 - 0.001813 * T1) * T1) * T1 / 3600;
            T = Math.Sin(T * kK) * Math.Sin((kK) * ecl);
            // atan(T/sqrt(1-T²)) equals arcsin(T), which is then converted back to degrees.
            return Math.Atan(T / Math.Sqrt((1 - T * T))) / kK + 0.00075;
        }

        /// <summary>
        /// Returns the sun's hour angle in degrees, using the same day count as computeDeclination.
        /// </summary>
        private double computeGHA(int D, int M, int Y, double Hour)
        {
            long JD = 365 * Y + D + 31 * M - 46;
            if (M < 3)
                JD = JD + (Y - 1) / 4;
            else JD = JD - (int)(0.4 * M + 2.3) + (Y / 4);
            double t, R;
            double UT = Hour / 24;
            t = (UT + JD - 722449) * 0.98564734 + 279.306; //in deg
            t = t * kK;
            R = (-104.55 * Math.Sin(t) - 429.266 * Math.Cos(t) + 595.63 * Math.Sin(2 * t) - 2.283 * Math.Cos(2 * t));
            R = R + 4.6 * Math.Sin(3 * t) + 18.7333 * Math.Cos(3 * t);
            R = R - 13.2 * Math.Sin(4 * t) - Math.Cos(5 * t) - Math.Sin(5 * t) / 3 + 0.5 * Math.Sin(6 * t) + 0.231;
            // The series R is in seconds, and /240 turns it into degrees. The term 360*(UT+0.5)
            // places 0 UT at 180; at 12:00 UT the base is 360, so the single subtraction brings R
            // near 0.
            R = R / 240 + (360 * (UT + 0.5));
            if (R > 360) R = R - 360;
            return R;
        }

        /// <summary>
        /// Callers pass a degree offset from the sun's meridian, despite the parameter name.
        /// Returns the terminator latitude there, atan(-cos(offset)/tan(dec)), rounded to whole
        /// degrees. Example: offset 0 with dec 23 gives atan(-2.36), about -67; offset 90 gives 0.
        /// </summary>
        private int computeLat(int latitude, double dec)
        {
            double decc;
            double p;
            double r;
            decc = -Math.Cos(latitude * kK) / Math.Tan(dec * kK);
            p = Math.Atan(decc);
            p = p / kK;
            r = (int)Math.Round(p);
            return (int)r;
        }

        /// <summary>
        /// Hides the parent while this form is shown; Closing reverses this.
        /// </summary>
        private void frmWorldMap_Load(object sender, System.EventArgs e)
        {
            if (mParentForm != null) mParentForm.Hide();
            GlobalFunctions.currentForm = this;
        }

        /// <summary>
        /// Composes the background and text on a form-sized bitmap and draws it in one call. It
        /// then recomputes and draws the map and starts timer1.
        /// </summary>
        private void frmWorldMap_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Image tempImage = new Bitmap(this.Width,this.Height);
            Graphics tempgraph = Graphics.FromImage(tempImage);
            tempgraph.DrawImage(mBackground,0,0);
            DrawTitle(tempgraph);
            DrawCity(tempgraph);
            DrawTime(tempgraph);
            DrawDate(tempgraph);
            frmGfx.DrawImage(tempImage,0, 0);
            tempgraph.Dispose();
            tempImage.Dispose();
            // Recomputing here means each repaint also refreshes the shading and the marker.
            DrawDayNightMap();
            DrawMap();
            GlobalFunctions.currentDisplayedForm = this;
            GlobalFunctions.SendDestroyMessage();
            timer1.Enabled = true;
        }

        /// <summary>
        /// Stops both timers so no blinking, map redraw or registry write happens while another
        /// screen or dialog is up.
        /// </summary>
        private void LeaveForm()
        {
            timer1.Enabled = false;
            FrmUsertimer.Enabled = false;
        }

        private void ReEnterForm()
        {
            this.Focus();
            timer1.Enabled = true;
            FrmUsertimer.Enabled = true;
        }

        /// <summary>
        /// Linear search by ToString(). An unknown name returns 0, the first city.
        /// </summary>
        private int GetCityIndex(string inCityName)
        {
            ArrayList aCities = GlobalFunctions.GetCitiesArray();

            for (int i = 0; i < aCities.Count; i++)
            {
                if (aCities[i].ToString() == inCityName)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Blits the finished map at (kScreenX, kScreenY) through the form Graphics created in the
        /// constructor.
        /// </summary>
        private void DrawMap()
        {
            frmGfx.DrawImage(mFinalMap, kScreenX, kScreenY);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Disabled while working so the next tick cannot start during this one. Because
            // exceptions are swallowed, the timer is still re-enabled at the end.
            timer1.Enabled = false;
            mTickCounter++;
            // Every kMapRefreshRate ticks the whole shading is recomputed. The counter, reset to
            // 0, then also passes the %5 test below.
            if (mTickCounter == kMapRefreshRate)
            {
                try
                {
                    mTickCounter = 0;
                    DrawDayNightMap();
                }
                catch{}
            }

            // Every fifth tick flips the marker colour. At second 0 the ticker text is rebuilt so
            // the shown minute advances.
            if ((mTickCounter % 5) == 0)
            {
                try
                {
                    DrawSelectedCityPlus();
                    if (DateTime.Now.Second == 0)
                        CreateTicker(GlobalFunctions.worldMapCity);
                }
                catch{}
            }
            timer1.Enabled = true;
        }

        private void DrawDayNightMap()
        {
            try
            {
                int j;
                int midX = 180;
                int midY = 90;

                // Both source images are scaled to 360x178, so each column covers one degree.
                mDayGraphics.DrawImage(mDayMap, mFullGlobeRect, mOriginalMapRect, GraphicsUnit.Pixel);
                mNightGraphics.DrawImage(mNightMap, mFullGlobeRect, mOriginalMapRect, GraphicsUnit.Pixel);

                mDat = System.DateTime.Now;
                mDate = mDat.Day;
                mMonth = mDat.Month;
                mYear = mDat.Year;
                mHours = mDat.Hour;
                mMinutes = mDat.Minute;
                mSeconds = mDat.Second;

                double hours;
                // Local time minus mLocOffset gives UTC hours with a fractional part. The helpers
                // treat this as a fraction of a day added to the date.
                hours = 1.0 * (mHours - mLocOffset) + mMinutes / 60.0 + mSeconds / 3600.0;
                mDec = computeDeclination(mDate, mMonth, mYear, hours);
                mGHA = computeGHA(mDate, mMonth, mYear, hours);
                // midXX is the column of the sun's meridian: 180 - GHA, wrapped into 0..360.
                // Example: GHA 180 gives column 0, and GHA 90 gives column 90.
                int midXX = (int)Math.Round(mGHA);
                midXX = midX - midXX;
                if (midXX < 0)
                    midXX = midXX + kFixedGlobeWidth;
                if (midXX > kFixedGlobeWidth)
                    midXX = midXX - kFixedGlobeWidth;
                double p;
                p = Math.Round(mDec);
                int curlat, sign;
                // The sign of the declination decides which pole is dark; zero counts as negative.
                if (mDec > 0)
                    sign = 1;
                else sign = -1;
                Pen orpen = new Pen(Color.Blue);
                // j runs so that column midXX + j goes from 0 to 359, where j is the degree offset
                // from the sun's meridian.
                for (j = -midXX; j + midXX < 2 * midX; j++)
                {
                    curlat = computeLat(j, mDec);
                    int a = computeLat(j + 1, mDec);
                    mNightRect.X = midXX + j;
                    // With negative declination, night spans from row 0 down to row 90 - curlat.
                    // With positive declination, it spans from row 90 - curlat down to row 180.
                    // Example: dec -23 at j 0 gives curlat 67, so rows 0..22 go dark.
                    if (sign == -1)
                    {
                        mNightRect.Y = midY + sign * 90;
                        mNightRect.Height = midY - curlat;
                    }
                    else
                    {
                        mNightRect.Y = midY - curlat;
                        mNightRect.Height = midY + sign * 90 - (midY - curlat);
                    }

                    // Copies that column from the night bitmap onto the same place in the day
                    // bitmap.
                    mDayGraphics.DrawImage(mNightPic, mNightRect, mNightRect, GraphicsUnit.Pixel);
                }
                orpen.Dispose();
                // The finished globe is scaled into mFinalMap, then CreateSelectedCityBmp and
                // DrawSelectedCityPlus place the marker on the new image.
                mFinalGraphics.DrawImage(mDayPic, mFinalMapRect, mFullGlobeRect, GraphicsUnit.Pixel);
                CreateSelectedCityBmp();
                DrawSelectedCityPlus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// First pastes the saved patch back where it was taken, erasing the old plus. It then
        /// moves mCityOnMapRect to the current city and saves the pixels now under it. A patch
        /// running past the right edge is handled as two pieces, the rest wrapping to x 0.
        /// </summary>
        private void CreateSelectedCityBmp()
        {
            int savedX;
            // Skipped while the rect is still at its starting (0,0), as on the first call. A rect
            // on row 0 or column 0 is skipped too.
            if (mCityOnMapRect.X != 0 && mCityOnMapRect.Y != 0)
            {
                if (mCityOnMapRect.X + mCityOnMapRect.Width <= mFinalMap.Width)
                {
                    mFinalGraphics.DrawImage(mSelectedCityBmp, mCityOnMapRect, mSelectedCityRect, GraphicsUnit.Pixel);
                }
                else
                {
                    // Example with width 320 and X 315: patch columns 0..4 go to 315..319, then
                    // columns 5..10 go to 0..5. The widths are reset to 11 and the source X to 0
                    // afterwards.
                    savedX = mCityOnMapRect.X;
                    mCityOnMapRect.Width = mFinalMap.Width - mCityOnMapRect.X;
                    mSelectedCityRect.Width = mCityOnMapRect.Width;
                    mSelectedCityRect.X = 0;
                    mFinalGraphics.DrawImage(mSelectedCityBmp, mCityOnMapRect, mSelectedCityRect, GraphicsUnit.Pixel);
                    mSelectedCityRect.X = mCityOnMapRect.Width;
                    mCityOnMapRect.Width = (kPlusWidth) - mCityOnMapRect.Width;
                    mCityOnMapRect.X = 0;
                    mSelectedCityRect.Width = mCityOnMapRect.Width;
                    mFinalGraphics.DrawImage(mSelectedCityBmp, mCityOnMapRect, mSelectedCityRect, GraphicsUnit.Pixel);
                    mCityOnMapRect.Width = kPlusWidth;
                    mSelectedCityRect.Width = kPlusWidth;
                    mSelectedCityRect.X = 0;
                }
            }
            // Centres the 11-pixel patch on the city. A negative X wraps: city X 2 gives -3, which
            // becomes 317 on a 320-wide map.
            mCityOnMapRect.X = mCityLocation.X - 5;
            mCityOnMapRect.Y = mCityLocation.Y - 5;
            if (mCityOnMapRect.X < 0)
                mCityOnMapRect.X = mFinalMap.Width + mCityOnMapRect.X;

            // Saving across the edge: with X 317, map columns 317..319 fill patch columns 0..2 and
            // map columns 0..7 fill patch columns 3..10. X is restored to 317 so the next restore
            // splits the same way.
            if (mCityOnMapRect.X + kPlusWidth > mFinalMap.Width)
            {
                savedX = mCityOnMapRect.X;
                mCityOnMapRect.Width = mFinalMap.Width - mCityOnMapRect.X;
                mSelectedCityRect.Width = mCityOnMapRect.Width;
                mSelectedCityGraphics.DrawImage(mFinalMap, mSelectedCityRect, mCityOnMapRect, GraphicsUnit.Pixel);
                mSelectedCityRect.X = mCityOnMapRect.Width;
                mCityOnMapRect.Width = (kPlusWidth) - mCityOnMapRect.Width;
                mCityOnMapRect.X = 0;
                mSelectedCityRect.Width = mCityOnMapRect.Width;
                mSelectedCityGraphics.DrawImage(mFinalMap, mSelectedCityRect, mCityOnMapRect, GraphicsUnit.Pixel);
                mCityOnMapRect.Width = kPlusWidth;
                mCityOnMapRect.X = savedX;
                mSelectedCityRect.Width = kPlusWidth;
                mSelectedCityRect.X = 0;
            }
            else
            {
                mSelectedCityGraphics.DrawImage(mFinalMap, mSelectedCityRect, mCityOnMapRect, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Draws the plus straight onto mFinalMap and blits it. Only the horizontal arm wraps at
        /// the left or right edge; the vertical arm is drawn as is.
        /// </summary>
        private void DrawSelectedCityPlus()
        {
            if (mSelectedCityPen.Color == System.Drawing.Color.Black)
                mSelectedCityPen.Color = System.Drawing.Color.White;
            else
                mSelectedCityPen.Color = System.Drawing.Color.Black;
            // Example with width 320 and city X 2: the arm is drawn at 317..319 and 0..7.
            if (mCityLocation.X - 5 < 0)
            {
                mFinalGraphics.DrawLine(mSelectedCityPen, mFinalMap.Width + (mCityLocation.X - 5), mCityLocation.Y,
                            mFinalMap.Width - 1, mCityLocation.Y);
                mFinalGraphics.DrawLine(mSelectedCityPen, 0, mCityLocation.Y,
                            mCityLocation.X + 5, mCityLocation.Y);
            }
            else if (mCityLocation.X + 5 > mFinalMap.Width)
            {
                // Example with width 320 and city X 318: the arm is drawn at 313..319 and 0..3.
                mFinalGraphics.DrawLine(mSelectedCityPen, mCityLocation.X - 5, mCityLocation.Y,
                    mFinalMap.Width - 1, mCityLocation.Y);
                mFinalGraphics.DrawLine(mSelectedCityPen, 0, mCityLocation.Y,
                    (mCityLocation.X + 5) - mFinalMap.Width, mCityLocation.Y);
            }
            else
            {
                mFinalGraphics.DrawLine(mSelectedCityPen, mCityLocation.X - 5, mCityLocation.Y,
                    mCityLocation.X + 5, mCityLocation.Y);
            }

            mFinalGraphics.DrawLine(mSelectedCityPen, mCityLocation.X, mCityLocation.Y + 5,
                mCityLocation.X, mCityLocation.Y - 5);
            DrawMap();
        }

        /// <summary>
        /// The stored value is divided by 60 and rounded to whole degrees, spread over -180..180,
        /// then mirrored. With width 320: 0 maps to 160, and 90 degrees (5400) maps to 80. -180
        /// maps to 320, one past the last column, which the marker code wraps.
        /// </summary>
        private int transformLongitude(double longitude, Image image)
        {
            longitude = Math.Round(longitude / 60);
            int width = image.Width;
            int maxValue = 180;
            int minValue = -180;
            int distance = maxValue - minValue;

            double c = longitude - minValue;
            c = Math.Round((c / distance) * width);
            c = width - c; //y axies is oposit than in screen y axies
            return (int)c;
        }
        
        /// <summary>
        /// Divides by 60 and rounds to whole degrees, then maps 90 to row 0 and -90 to the full
        /// height. Example with height 157 and 45 degrees (2700): (45-90)/-180 = 0.25, which gives
        /// row 39.
        /// </summary>
        protected int transformLatitude(double latitude, Image image)
        {
            latitude = Math.Round(latitude / 60);
            int height = image.Height;
            int maxValue = 90;
            int minValue = -90;
            int distance = minValue - maxValue;

            double c = latitude - maxValue;
            c = Math.Round((c / distance) * height);
            return (int)c;
        }

        /// <summary>
        /// Releasing Up or Down redraws the map and saves the city chosen in KeyDown.
        /// </summary>
        private void frmWorldMap_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                DrawMap();
                GlobalXmlFunctions.UpdateSelectedCitiesXml();
            }
        }

        /// <summary>
        /// Records this form as the last one used, then disables itself, so it runs once per
        /// enable.
        /// </summary>
        private void FrmUsertimer_Tick_1(object sender, System.EventArgs e)
        {
            GlobalFunctions.WriteUserLastFormToRegistry((int)eBriroLixForms.WorldMap);
            FrmUsertimer.Enabled = false;
        }

        private void mitHelp_Click(object sender, System.EventArgs e)
        {
            LeaveForm();
            menuHandler.mitHelp_Click(sender,e);
            ReEnterForm();
        }

        /// <summary>
        /// In landscape, builds one line: the name (cut to 14 characters plus "..." when longer
        /// than 17), two spaces, the weekday abbreviation, ", " and the time in the configured
        /// short format. If the city time lookup throws, only the name and spaces remain. Portrait
        /// keeps the bare name because time and date are drawn on their own rows.
        /// </summary>
        private void CreateTicker(cityEntity inCity)
        {
            if (!StaticStuff.IsPortrait)
            {
                string localCityName = inCity.PrName;
                if (localCityName.Length>kMaxCityNameInTickerForTruncate)
                {
                    localCityName = localCityName.Substring(0,14);
                    localCityName += "...";
                }

                System.Text.StringBuilder cityAndTime = new System.Text.StringBuilder(localCityName);
                cityAndTime.Append("  ");
                try
                {
                    // The time comes from GlobalFunctions.worldMapCity rather than the argument;
                    // every caller here passes that same city.
                    DateTime dateTime = GlobalFunctions.GetTimeforCity(GlobalFunctions.worldMapCity,DateTime.UtcNow);
                    string format = GlobalFunctions.GetShortTimeFormat();
                    cityAndTime.Append(dateTime.ToString("ddd"));
                    cityAndTime.Append(", ");
                    cityAndTime.Append(dateTime.ToString(format));
                }
                catch{}

                mCityName = cityAndTime.ToString();
            }
            else
            {
                mCityName = inCity.PrName;
            }
            this.RedrawText();
        }

        /// <summary>
        /// Portrait only: the title text at the top, above the map.
        /// </summary>
        private void DrawTitle(Graphics inGraphics)
        {
            if (StaticStuff.IsPortrait)
            {
                Font font = new Font("Nina", 11, FontStyle.Bold);
                RectangleF textRectangle = new RectangleF(5, 3, 230, 23);

                Brush aBrush = new SolidBrush(Color.Black);
                inGraphics.DrawString(GlobalFunctions.GetResourceString("strWorldMapForServiceCtrl"),
                                        font, aBrush, textRectangle);
                aBrush.Dispose();
                font.Dispose();
            }
        }

        /// <summary>
        /// Same font in both layouts; only the rectangle differs, so the name sits under the map.
        /// </summary>
        private void DrawCity(Graphics inGraphics)
        {
            if (StaticStuff.IsPortrait)
            {
                Font font = new Font("Nina", 11, FontStyle.Bold);
                RectangleF textRectangle = new RectangleF(25, 159, 210, 23);

                Brush aBrush = new SolidBrush(Color.Black);
                inGraphics.DrawString(mCityName,
                                        font, aBrush, textRectangle);
                aBrush.Dispose();
                font.Dispose();
            }
            else
            {
                Font font = new Font("Nina", 11, FontStyle.Bold);
                RectangleF textRectangle = new RectangleF(25, 157, 290, 23);

                Brush aBrush = new SolidBrush(Color.Black);
                inGraphics.DrawString(mCityName,
                                        font, aBrush, textRectangle);
                aBrush.Dispose();
                font.Dispose();
            }
        }

        /// <summary>
        /// Portrait only. Falls back to device local time when the city time lookup throws.
        /// </summary>
        private void DrawTime(Graphics inGraphics)
        {
            if (StaticStuff.IsPortrait)
            {
                DateTime dateTime = DateTime.Now;

                try
                {
                    dateTime = GlobalFunctions.GetTimeforCity(GlobalFunctions.worldMapCity, DateTime.UtcNow);
                }
                catch { }

                string timeStr = dateTime.ToShortTimeString();

                Font font = new Font("Nina", 14, FontStyle.Bold);
                RectangleF rFTimeRight = new RectangleF(5, 197, 230, 23);
                // center text
                SizeF size = inGraphics.MeasureString(timeStr, font);
                // Centres the text by shifting X by half the spare width: a 90-pixel string gives
                // 5 + (230-90)/2 = 75.
                rFTimeRight.X += (rFTimeRight.Width - size.Width) / 2;
                Brush aBrush = new SolidBrush(Color.Black);
                inGraphics.DrawString(timeStr, font, aBrush, rFTimeRight);
                aBrush.Dispose();
                font.Dispose();
            }
        }

        /// <summary>
        /// Same fallback and centring as DrawTime, for the long date on the row at y 238.
        /// </summary>
        private void DrawDate(Graphics inGraphics)
        {
            if (StaticStuff.IsPortrait)
            {
                DateTime dateTime = DateTime.Now;
                try
                {
                    dateTime = GlobalFunctions.GetTimeforCity(GlobalFunctions.worldMapCity, DateTime.UtcNow);
                }
                catch { }

                string dateStr = dateTime.ToLongDateString();

                Font font = new Font("Nina", 11, FontStyle.Bold);
                RectangleF rFDateRight = new RectangleF(5, 238, 230, 23);
                // center text
                SizeF size = inGraphics.MeasureString(dateStr, font);
                rFDateRight.X += (rFDateRight.Width - size.Width) / 2;
                Brush aBrush = new SolidBrush(Color.Black);
                inGraphics.DrawString(dateStr, font, aBrush, rFDateRight);
                aBrush.Dispose();
                font.Dispose();
            }
        }

        //this method is called every selected city change to redraw the time and date
        private void RedrawText()
        {

            // Rebuilds the whole background off-screen but copies only the text band to the
            // screen: y 159..318 in portrait (city, time and date rows) and y 157..196 in
            // landscape. The map and title are left as they are.
            Image tempImage = new Bitmap(this.Width, this.Height);
            Graphics tempGraph = Graphics.FromImage(tempImage);
            tempGraph.DrawImage(mBackground, 0, 0);
            DrawCity(tempGraph);
            DrawTime(tempGraph);
            DrawDate(tempGraph);
            Rectangle srcRect;
            if (StaticStuff.IsPortrait)
                srcRect = new Rectangle(0, 159, 240, 160);
            else
                srcRect = new Rectangle(0, 157, 320, 40);
            frmGfx.DrawImage(tempImage, srcRect, srcRect, GraphicsUnit.Pixel);

            tempGraph.Dispose();
            tempImage.Dispose();
        }
    }
}
