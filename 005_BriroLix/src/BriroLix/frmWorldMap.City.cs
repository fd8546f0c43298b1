/*
 * Builds the world map form and moves between cities. The constructor picks the portrait or
 * landscape layout, loads the map images, and creates the off-screen bitmaps and their Graphics
 * objects that later drawing calls reuse. SetCityOnMap turns GlobalFunctions.worldMapCity into a
 * pixel on the scaled map. It then redraws the day/night map with its marker and rebuilds the text
 * line. The Change City dialog and the Up/Down keys both change worldMapCity and then call
 * SetCityOnMap.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using BriroLixLogic.Entities;
using BriroLixLogic.General;

namespace BriroLix
{
    public partial class frmWorldMap
    {
        public frmWorldMap(System.Windows.Forms.Form inParentForm)
        {
            if (StaticStuff.IsPortrait)
            {
                InitializeComponentPort();
                // Only the portrait layout shifts the map down, by 33 pixels, which leaves room
                // for the title drawn above it.
                kScreenY = 33;
                kFinalMapWidth = 240;
                kFinalMapHeight = 120;
            }
            else
            {
                InitializeComponentLand();
                kFinalMapWidth = 320;
                kFinalMapHeight = 157;
            }
            InitializeStrings();
            mParentForm = inParentForm;

            // Degrees-to-radians factor used by all the sun-position math.
            kK = Math.PI / 180;
            // Whole hours of the device's UTC offset, which DrawDayNightMap subtracts to get UTC.
            // Only the Hours part is kept, so an offset of +5:30 gives 5.
            mLocOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
            mBackground = StaticStuff.getSizeBoundImage(eImages.WorldMapBackground);
            mDayMap = StaticStuff.getSizeBoundImage(eImages.DayMap);
            mNightMap = StaticStuff.getSizeBoundImage(eImages.NightMap);
            mOriginalMapRect = new Rectangle(0, 0, mDayMap.Width, mDayMap.Height);
            mFullGlobeRect = new Rectangle(0, 0, kFixedGlobeWidth, kFixedGlobeHeight);
            mFinalMapRect = new Rectangle(0, 0, kFinalMapWidth, kFinalMapHeight);
            // One-pixel-wide column that DrawDayNightMap moves across the globe to copy night
            // strips.
            mNightRect = new Rectangle(0, 0, 1, 0);
            mSelectedCityRect = new Rectangle(0, 0, kPlusWidth, kPlusHeight);
            // Rectangle is a struct, so this is a separate copy. It starts at (0,0), so the first
            // CreateSelectedCityBmp call has no old patch to paste back.
            mCityOnMapRect = mSelectedCityRect;

            mDayPic = new Bitmap(kFixedGlobeWidth, kFixedGlobeHeight);
            mNightPic = new Bitmap(kFixedGlobeWidth, kFixedGlobeHeight);
            mFinalMap = new Bitmap(kFinalMapWidth, kFinalMapHeight);
            mSelectedCityBmp = new Bitmap(kPlusWidth, kPlusHeight);
            mDayGraphics = Graphics.FromImage(mDayPic);
            mNightGraphics = Graphics.FromImage(mNightPic);
            mFinalGraphics = Graphics.FromImage(mFinalMap);
            mSelectedCityGraphics = Graphics.FromImage(mSelectedCityBmp);
            mSelectedCityPen = new Pen(Color.Black);
            // Form-level Graphics used for all drawing outside the Paint handler, including each
            // timer-driven blit.
            frmGfx = this.CreateGraphics();

            GlobalFunctions.GetSelectedCitiesArray();
            SetCityOnMap();
            // After 500 ms this timer records this form as the last one shown, then turns itself
            // off.
            FrmUsertimer.Enabled = true;
        }

        // marks the world map city on the map and writes it in the ticker
        private void SetCityOnMap()
        {
            cityEntity city = GlobalFunctions.worldMapCity;
            mCityLocation = new Point(transformLongitude(Convert.ToDouble(city.PrLongitude), mFinalMap),
                transformLatitude(Convert.ToDouble(city.PrLatitude), mFinalMap));
            DrawDayNightMap();
            CreateTicker(city);
        }

        private void mitChangeCity_Click(object sender, System.EventArgs e)
        {
            //if Change city form was not yet initialized
            if (StaticStuff.ChangeCityForm == null)
            {
                StaticStuff.InitialChangeCityForm();
            }

            // Timers are paused while the modal dialog is open and restarted after it closes.
            LeaveForm();
            StaticStuff.ChangeCityForm.PrSelectedCity = GlobalFunctions.worldMapCity.PrName;
            StaticStuff.ChangeCityForm.PrParentForm = this;
            StaticStuff.ChangeCityForm.ShowDialog();
            ReEnterForm();

            if (StaticStuff.ChangeCityForm.PrIsDoneClicked)
            {
                // The dialog's selection is read back as a cityEntity and saved before the map is
                // redrawn.
                GlobalFunctions.worldMapCity = (cityEntity)StaticStuff.ChangeCityForm.PrSelectedCity;
                GlobalXmlFunctions.UpdateSelectedCitiesXml();
                SetCityOnMap();
            }
        }

        private void frmWorldMap_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                ArrayList aCities = GlobalFunctions.GetCitiesArray();
                int index = GetCityIndex(GlobalFunctions.worldMapCity.PrName) + (e.KeyCode == Keys.Up ? -1 : 1);
                // Adding Count before the modulo wraps both ends. With 5 cities, Up from index 0
                // gives -1, which becomes 4; Down from 4 gives 5, which becomes 0. A name that is
                // not found counts as index 0.
                GlobalFunctions.worldMapCity = (cityEntity)aCities[(index + aCities.Count) % aCities.Count];
                SetCityOnMap();
            }
        }
    }
}
