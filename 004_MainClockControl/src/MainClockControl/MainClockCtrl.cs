/*
 * A Windows Forms control that shows a small clock panel: a city name, a digital time with an
 * optional AM/PM marker, the short date, the day abbreviation, a min/max temperature string, a
 * weather icon and an analog face with hour, minute and second hands. Each property setter stores
 * its value, measures the new text with m_Graphics, places it by writing a layout rectangle, and
 * then calls InvalidateEx. InvalidateEx redraws every element through m_Graphics and copies m_Bmp
 * to the screen through m_ScreenGraphics. OnPaint draws the same text and hands straight onto the
 * paint event's Graphics. The setters and InvalidateEx need m_Graphics, m_ScreenGraphics, m_Bmp,
 * both fonts and myPen to be set, or their empty catch blocks silently skip the work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MainClockControl
{
    #region ENUMERED TYPES

    /// <summary>
    /// Pixel positions and sizes for the panel's parts, measured from the control's top-left
    /// corner; the clock face box at (19,2), 52 wide and 52 high, puts the analog centre at
    /// (45,28).
    /// </summary>
    enum CLOCK_PANEL_FACTORY_DEFAULTS
    {
        CONTROL_WIDTH = 176,
        CONTROL_HIGHT = 74,
        LEFT_SIDE_STRINGS_X_LOCATION = 89,
        DIGITAL_CLOCK_LABEL_Y_LOCATION = 2,
        CITY_X_LOCATION = 10,
        CITY_X_WIDTH = 80,
        WEATHER_PICTUREBOX_X_LOCATION = 145,
        WEATHER_PICTUREBOX_Y_LOCATION = 43,
        WEATHER_PICTUREBOX_WIDTH = 25,
        WEATHER_PICTUREBOX_HIGHT = 25,
        ANALOG_CLOCK_FACE_X_LOCATION = 19,
        ANALOG_CLOCK_FACE_Y_LOCATION = 2,
        ANALOG_CLOCK_FACE_WIDTH = 52,
        ANALOG_CLOCK_FACE_HIGHT = 52
    };

    #endregion

    public class MainClockCtrl : Control
    {
        #region MEMBER VARIABLES

        /// <summary>
        /// Created and added as a child control in InitializeComponent; the WeatherIcon property
        /// reads and writes its Image, so that method must run before the property is used.
        /// </summary>
        private PictureBox m_WeatherIcon;

        // All of the strings that populate the various controls
        private string m_Date;
        private string m_Day;
        private string m_DigitalTime;
        private string m_AmPm;
        /// <summary>
        /// Temperature text assembled by BuildWeather from MaxTemp and MinTemp.
        /// </summary>
        private string m_Weather;

        // These are the fonts, pens and Graphics Objects
        // that the control needs to paint itself
        private Font timeFont;
        /// <summary>
        /// timeFont is used only for the digital time; mainFont is used for the city, AM/PM, date,
        /// day and temperature text.
        /// </summary>
        private Font mainFont;

        // These are the rectangles which contain the 
        // horizontal and vertical offsets and the 
        // overall size of the various sub-controls
        protected Rectangle m_DigitalTimeRect;
        protected Rectangle m_AmPmRect;
        protected Rectangle m_DateRect;
        protected Rectangle m_DayRect;
        protected Rectangle m_WeatherRect;
        /// <summary>
        /// Each rectangle is filled in by a property setter and read by both OnPaint and
        /// InvalidateEx, so a string drawn before its setter runs lands in an empty rectangle at
        /// the origin.
        /// </summary>
        protected Rectangle m_CityNameRect;
        
        // These are the various Graphics Objects 
        // that we need to paint the control
        private Graphics m_Graphics;
        /// <summary>
        /// Target of the final copy of m_Bmp in InvalidateEx.
        /// </summary>
        private Graphics m_ScreenGraphics;
        private Bitmap m_Bmp;
        /// <summary>
        /// Shared scratch size that every setter overwrites; it only holds meaning right after the
        /// MeasureString call that set it.
        /// </summary>
        private SizeF strSize;
        /// <summary>
        /// One pen draws all three clock hands.
        /// </summary>
        private Pen myPen;

        private Image _BackGroundImage;
        private string _CityName;
        private string _CityWeatherCode;
        private DateTime _DateAndTime;
        private string _MaxTemp;
        private string _MinTemp;
        private string _TimeFormat;

        /// <summary>
        /// The initial sizes of the various subcontrols is set here
        /// </summary>
        private void InitializeComponent()
        {
            // Manually set up the small picture box that holds the weather
            m_WeatherIcon = new PictureBox();

            m_WeatherIcon.Location = new Point((int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_X_LOCATION, 
                                               (int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_Y_LOCATION);
            m_WeatherIcon.Size = new Size((int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_WIDTH,
                                          (int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_HIGHT);

            // Add the controls to the form's control
            // array so they will get Disposed properly
            this.Controls.Add(m_WeatherIcon);

        } // END OF INITIALIZE_COMPONENT

        /// <summary>
        /// *** PROPERTY - REMOVES FLICKER ***
        /// </summary>
        public Image BackGroundImage
        {
            get
            {
                return (_BackGroundImage);
            }
            set
            {
                try
                {
                    _BackGroundImage = value;
                    // Redraws at once so the new background shows without waiting for a paint
                    // message.
                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// *** PROPERTY ***
        /// </summary>
        public string CityName
        {
            get
            {
                return (_CityName);
            }
            set
            {
                try
                {
                    _CityName = value;

                    // Need to truncate the string here
                    if (_CityName.Length > 0)
                    {
                        // Cut to fit 80 pixels, adding "..." when the name is too wide; an empty
                        // name skips this, and a null name throws here and the catch leaves the
                        // layout unchanged.
                        _CityName = this.GetTruncatedText((int)CLOCK_PANEL_FACTORY_DEFAULTS.CITY_X_WIDTH, _CityName, mainFont);
                    }

                    strSize = m_Graphics.MeasureString(_CityName, mainFont);

                    // Centres the name within the left 88 pixels, below the clock face; a 60 pixel
                    // wide name gets X = (88 - 60) / 2 = 14.
                    m_CityNameRect.X = (88 - (int)strSize.Width) / 2;
                    m_CityNameRect.Y = 54;
                    m_CityNameRect.Width = (int)strSize.Width;
                    m_CityNameRect.Height = (int)strSize.Height;

                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Only stored; setting it neither changes the layout nor redraws.
        /// </summary>
        public string CityWeatherCode
        {
            get
            {
                return (_CityWeatherCode);
            }
            set
            {
                _CityWeatherCode = value;
            }
        }


        public DateTime DateAndTime
        {
            get
            {
                return (_DateAndTime);
            }
            set
            {
                // The value is stored first, so the hands drawn by InvalidateEx follow every call
                // even when none of the strings changes.
                _DateAndTime = value;

                string timeValue = string.Empty;

                try
                {
                    // For the two 12-hour formats the "tt" part is left out here and drawn on its
                    // own in the smaller font; for example, 14:05:09 with "h:mm:ss tt" gives
                    // "2:05:09", and "tt" gives PM in an English culture.
                    if (this.TimeFormat == "hh:mm:ss tt")  // Leading zero
                    {
                        timeValue = _DateAndTime.ToString("hh:mm:ss");
                    }
                    else if (this.TimeFormat == "h:mm:ss tt")   // No leading zero
                    {
                        timeValue = _DateAndTime.ToString("h:mm:ss");
                    }
                    else  // Any other format is coming in from the CWCLock and will be used as is
                    {
                        timeValue = _DateAndTime.ToString(this.TimeFormat);
                    }

                    // Measuring and layout run only when the text really changes, so repeated
                    // calls within the same second only redraw.
                    if (m_DigitalTime != timeValue) // only update if necessary
                    {
                        m_DigitalTime = timeValue; // Update the control here

                        strSize = m_Graphics.MeasureString(m_DigitalTime, timeFont);

                        m_DigitalTimeRect.X = (int)CLOCK_PANEL_FACTORY_DEFAULTS.LEFT_SIDE_STRINGS_X_LOCATION;
                        m_DigitalTimeRect.Y = (int)CLOCK_PANEL_FACTORY_DEFAULTS.DIGITAL_CLOCK_LABEL_Y_LOCATION;
                        m_DigitalTimeRect.Width = (int)strSize.Width;
                        m_DigitalTimeRect.Height = (int)strSize.Height;

                        // The AM/PM rectangle sits 2 pixels to the right of the measured time and
                        // at Y = 5, slightly lower than the time's top at 2, since it uses the
                        // smaller font.
                        if ((this.TimeFormat == "hh:mm:ss tt") || (this.TimeFormat == "h:mm:ss tt"))
                        {
                            m_AmPm = _DateAndTime.ToString("tt");

                            strSize = m_Graphics.MeasureString(m_AmPm, mainFont);

                            m_AmPmRect.X = m_DigitalTimeRect.X + m_DigitalTimeRect.Width + 2;
                            m_AmPmRect.Y = 5;
                            m_AmPmRect.Width = (int)strSize.Width;
                            m_AmPmRect.Height = (int)strSize.Height;
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    string dateValue = _DateAndTime.ToShortDateString();
                    // Date and day rectangles are recalculated only when the short date string
                    // changes, normally once a day.
                    if (m_Date != dateValue)
                    {
                        m_Date = dateValue;

                        strSize = m_Graphics.MeasureString(m_Date, mainFont);

                        m_DateRect.X = (int)CLOCK_PANEL_FACTORY_DEFAULTS.LEFT_SIDE_STRINGS_X_LOCATION;
                        // Depends on m_DigitalTimeRect having been measured above; if the time
                        // block failed, its height is still zero and the date moves up to Y = 2.
                        m_DateRect.Y = m_DigitalTimeRect.Height + 2;
                        m_DateRect.Width = (int)strSize.Width;
                        m_DateRect.Height = (int)strSize.Height;

                        // The day is taken from the same value and stacked directly below the date
                        // at the same X.
                        m_Day = _DateAndTime.ToString("ddd");

                        strSize = m_Graphics.MeasureString(m_Day, mainFont);

                        m_DayRect.X = m_DateRect.X;
                        m_DayRect.Y = m_DateRect.Y + m_DateRect.Height;
                        m_DayRect.Width = (int)strSize.Width;
                        m_DayRect.Height = (int)strSize.Height;
                    }
                }
                catch
                {
                }

                try
                {
                    // Runs after both layout blocks, whether or not either of them threw.
                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        }

        public string MaxTemp
        {
            get
            {
                return (_MaxTemp);
            }
            set
            {
                try
                {
                    _MaxTemp = value;
                    // BuildWeather reads both temperatures, so MinTemp must already hold the value
                    // wanted; the result is measured and placed at X = 89, Y = 54, level with the
                    // city name.
                    this.BuildWeather();

                    strSize = m_Graphics.MeasureString(m_Weather, mainFont);

                    m_WeatherRect.X = (int)CLOCK_PANEL_FACTORY_DEFAULTS.LEFT_SIDE_STRINGS_X_LOCATION;
                    m_WeatherRect.Y = 54;
                    m_WeatherRect.Width = (int)strSize.Width;
                    m_WeatherRect.Height = (int)strSize.Height;

                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        } // END of MaxTemp 

        public string MinTemp
        {
            get
            {
                return (_MinTemp);
            }
            set
            {
                try
                {
                    _MinTemp = value;
                    // Same layout as in MaxTemp; the two setters can be called in either order,
                    // and each rebuilds the full string.
                    this.BuildWeather();

                    strSize = m_Graphics.MeasureString(m_Weather, mainFont);

                    m_WeatherRect.X = (int)CLOCK_PANEL_FACTORY_DEFAULTS.LEFT_SIDE_STRINGS_X_LOCATION;
                    m_WeatherRect.Y = 54;
                    m_WeatherRect.Width = (int)strSize.Width;
                    m_WeatherRect.Height = (int)strSize.Height;

                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        } // END of MinTemp 

        public string TimeFormat
        {
            get
            {
                return (_TimeFormat);
            }
            set
            {
                try
                {
                    // The time text is recomputed from the stored _DateAndTime, so changing the
                    // format updates the display without a new time being set.
                    _TimeFormat = value;

                    string timeValue = "";  // local variable

                    if (this.TimeFormat == "hh:mm:ss tt")  // leading zero
                    {
                        timeValue = _DateAndTime.ToString("hh:mm:ss");
                    }
                    else if (this.TimeFormat == "h:mm:ss tt")  // No leading zero
                    {
                        timeValue = _DateAndTime.ToString("h:mm:ss");
                    }
                    else    // We anticipate the CWCLock to send these
                    {
                        //e.g yyyy.mm.dd.hh.mm.ss.xxx.t
                        timeValue = _DateAndTime.ToString(this.TimeFormat);

                    }

                    // Unlike the DateAndTime setter, this one redraws only when the text changed;
                    // an old m_AmPm value is kept after switching to another format but is not
                    // drawn, because drawing checks the format.
                    if (m_DigitalTime != timeValue) // only update if necessary
                    {
                        m_DigitalTime = timeValue; // Update the control here

                        strSize = m_Graphics.MeasureString(m_DigitalTime, timeFont);

                        m_DigitalTimeRect.X = (int)CLOCK_PANEL_FACTORY_DEFAULTS.LEFT_SIDE_STRINGS_X_LOCATION;
                        m_DigitalTimeRect.Y = (int)CLOCK_PANEL_FACTORY_DEFAULTS.DIGITAL_CLOCK_LABEL_Y_LOCATION;
                        m_DigitalTimeRect.Width = (int)strSize.Width;
                        m_DigitalTimeRect.Height = (int)strSize.Height;

                        if ((this.TimeFormat == "hh:mm:ss tt") || (this.TimeFormat == "h:mm:ss tt"))
                        {
                            m_AmPm = _DateAndTime.ToString("tt");

                            strSize = m_Graphics.MeasureString(m_AmPm, mainFont);

                            m_AmPmRect.X = m_DigitalTimeRect.X + m_DigitalTimeRect.Width + 2;
                            m_AmPmRect.Y = 5;
                            m_AmPmRect.Width = (int)strSize.Width;
                            m_AmPmRect.Height = (int)strSize.Height;
                        }

                        this.InvalidateEx();
                    }
                }
                catch
                {
                }
            }
        }
        
        public Image WeatherIcon
        {
            get
            {
                // Not guarded by try, so this throws if InitializeComponent has not created the
                // picture box.
                return (m_WeatherIcon.Image);
            }
            set
            {
                try
                {
                    // InvalidateEx draws the icon into the buffer scaled to 10 by 10 at the
                    // picture box's location, separate from the picture box's own 25 by 25
                    // display.
                    m_WeatherIcon.Image = value;
                    this.InvalidateEx();
                }
                catch
                {
                }
            }
        } // END of  WeatherIcon Property

        /// <summary>
        /// Paints the same content as InvalidateEx directly onto the event's Graphics. Here the
        /// weather icon is left to the child picture box, and with no background image nothing
        /// clears the area first. Each element has its own try block, so one failing element, such
        /// as a null string, does not stop the rest.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            SolidBrush brush = new SolidBrush(this.ForeColor);
            try  // to paint background image
            {
                if (this.BackGroundImage != null)
                {
                    // The whole image is stretched to fill the client area, whatever its own size.
                    e.Graphics.DrawImage(this.BackGroundImage,
                       base.ClientRectangle,
                       new Rectangle(0, 0, this.BackGroundImage.Width, this.BackGroundImage.Height),
                       GraphicsUnit.Pixel);
                }
            }
            catch
            {
            }

            try // to paint CityName string 
            {
                // A null CityName throws on Length and skips only this element.
                if (this.CityName.Length > 0)
                {
                    e.Graphics.DrawString(this.CityName,
                        mainFont,
                        brush,
                        m_CityNameRect);
                }
            }
            catch
            {
            }

            try // to paint Digital Time string 
            {
                if (m_DigitalTime.Length > 0)
                {
                    e.Graphics.DrawString(m_DigitalTime,
                        timeFont,
                        brush,
                        m_DigitalTimeRect);

                    // The AM/PM marker is drawn only when the format is one of the two 12-hour
                    // formats, matching the setters that lay it out.
                    if ((this.TimeFormat == "hh:mm:ss tt") || (this.TimeFormat == "h:mm:ss tt"))
                    {
                        e.Graphics.DrawString(m_AmPm,
                            mainFont,
                            brush,
                            m_AmPmRect);
                    }
                }
            }
            catch
            {
            }

            try // to paint Date string 
            {
                if (m_Date.Length > 0)
                {
                    e.Graphics.DrawString(m_Date,
                        mainFont,
                        brush,
                        m_DateRect);
                }
            }
            catch
            {
            }

            try // to paint Day string 
            {
                if (m_Day.Length > 0)
                {
                    e.Graphics.DrawString(m_Day,
                        mainFont,
                        brush,
                        m_DayRect);
                }
            }
            catch
            {
            }

            try // to paint Min and Max temp strings 
            {
                // Drawn without a length check; a null m_Weather throws and is skipped.
                e.Graphics.DrawString(m_Weather,
                    mainFont,
                    brush,
                    m_WeatherRect);
            }
            catch
            {
            }

            try // to paint Clock
            {

                double x, y;
                int originX, originY;

                // Set the origin in the coordinate system and calculate the x&y limits
                int width = (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_WIDTH;
                int height = (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_HIGHT;

                // Centre of the 52 by 52 face: 26 + 19 = 45 across and 26 + 2 = 28 down.
                originX = width / 2 + (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_X_LOCATION;
                originY = height / 2 + (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_Y_LOCATION;

                // Calculate the minute hand
                double minuteAngle = (Math.PI * (_DateAndTime.Minute)) / 30;
                // Angles run clockwise from 12 o'clock: x uses sine and y is subtracted because
                // screen Y grows downward. At minute 15 the angle is PI/2, x = 26, y = 0, so the
                // hand ends at (45 + 18.2, 28), which truncates to (63, 28).
                x = (width / 2) * Math.Sin(minuteAngle);
                y = (height / 2) * Math.Cos(minuteAngle);

                e.Graphics.DrawLine(myPen,
                    originX, originY, (int)(originX + (x) * 0.7), (int)(originY - (y) * 0.7));

                // Calculate the Hour hand
                double hourAngle = (Math.PI * (_DateAndTime.Hour % 12)) / 6 + (Math.PI * (_DateAndTime.Minute)) / 360;
                // The hour hand moves 30 degrees per hour plus half a degree per minute; at 3:30
                // that is PI/2 + PI/12, or 105 degrees, drawn at 0.55 of the 26 pixel radius,
                // about 14 pixels.
                x = (width / 2) * Math.Sin(hourAngle);
                y = (height / 2) * Math.Cos(hourAngle);

                e.Graphics.DrawLine(myPen,
                    originX + 1, originY, (int)(originX + (x) * 0.55), (int)(originY - (y) * 0.55));

                // Calculate the Second hand
                double secondAngle = (Math.PI * (_DateAndTime.Second)) / 30;
                // The second hand uses the same step as the minute hand but is the longest, at
                // 0.75 of the radius, about 19 pixels.
                x = (width / 2) * Math.Sin(secondAngle);
                y = (height / 2) * Math.Cos(secondAngle);
                e.Graphics.DrawLine(myPen,
                    originX, originY, (int)(originX + (x) * 0.75), (int)(originY - (y) * 0.75));

            }
            catch
            {
            }

            // Disposed only after every drawing step, since all text elements share this brush.
            brush.Dispose();
            // Run the base class paint function
            base.OnPaint(e);

        } // END of OnPaint EVENT

        /// <summary>
        /// Returns inText unchanged when it fits within inMaxLengthInPixels; otherwise it returns a
        /// shortened copy ending in "...". Measuring uses its own 1 by 1 bitmap Graphics, so it
        /// does not depend on m_Graphics, and its local strSize hides the shared field.
        /// </summary>
        protected string GetTruncatedText(int inMaxLengthInPixels, string inText, Font inFont)
        {
            string ret = inText;  // default

            try
            {
                Bitmap imgForGraphicsObj = new Bitmap(1, 1);
                Graphics g = Graphics.FromImage(imgForGraphicsObj);

                SizeF strSize = g.MeasureString(inText, inFont);
                int lengthOfText = (int)strSize.Width;

                // Only text wider than the limit is shortened; the loop then rebuilds it one
                // character at a time, measuring each time.
                if (lengthOfText > inMaxLengthInPixels)
                {
                    string szFormedText = null;
                    int i;

                    for (i = 0; i < inText.Length; i++)
                    {
                        szFormedText += inText.Substring(i, 1);
                        SizeF formedTextSize = g.MeasureString(szFormedText, inFont);
                        int lengthOfFormedText = (int)formedTextSize.Width;

                        // When the prefix first reaches the limit, its last 4 characters are
                        // replaced by "..."; if the limit is reached at 12 characters, the result
                        // is the first 8 characters plus "...". If the prefix is shorter than 4
                        // characters, Remove throws and the caller gets the full text.
                        if (lengthOfFormedText >= inMaxLengthInPixels)
                        {
                            szFormedText = szFormedText.Remove(szFormedText.Length - 4, 4);
                            szFormedText += "...";
                            ret = szFormedText;
                            break;
                        }
                    }
                }

                g.Dispose();
                imgForGraphicsObj.Dispose();
            }
            catch
            {
            }

            return (ret);

        }

        /// <summary>
        /// Builds m_Weather from MaxTemp and MinTemp, where "*" marks a temperature with no value.
        /// </summary>
        private void BuildWeather()
        {
            try
            {
                // If exactly one side is "*", only the other is shown, with a leading space:
                // MaxTemp "*" and MinTemp "18" give " 18".
                if ((MaxTemp == "*") && (MinTemp != "*"))
                {
                    m_Weather = " " + MinTemp;
                }
                else if ((MaxTemp != "*") && (MinTemp == "*"))
                {
                    m_Weather = " " + MaxTemp;
                }
                else
                {
                    // Otherwise the two are joined with a colon: "25" and "18" give "25:18", both
                    // "*" give "*:*", and a null side adds nothing, so null and "18" give ":18".
                    m_Weather = MaxTemp;
                    m_Weather += ":";
                    m_Weather += MinTemp;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// *** FUCTION - PREVENT FLICKER ***
        /// This is our workaround.  We draw all of the text title strings 
        /// inside of our back buffer bitmap.  To paint, we use DrawImage 
        /// to paint the back buffer to the screen all in one cohesive transfer.
        /// </summary>
        private void InvalidateEx()
        {
            // Draws every element through m_Graphics in the same order as OnPaint, then copies
            // m_Bmp to the screen in a single call. It differs from OnPaint in two ways: it clears
            // to BackColor when there is no background image, and it draws the weather icon
            // itself.
            SolidBrush brush = new SolidBrush(this.ForeColor);
            try // to paint background image
            {
                if (this.BackGroundImage != null)
                {
                    m_Graphics.DrawImage(this.BackGroundImage,
                       base.ClientRectangle,
                       new Rectangle(0, 0, this.BackGroundImage.Width, this.BackGroundImage.Height),
                       GraphicsUnit.Pixel);
                }
                else
                {
                    // Clearing matters here because the buffer keeps the previous frame, and
                    // without it old text and hands would remain under the new ones.
                    m_Graphics.Clear(this.BackColor);
                }
            }
            catch
            {
            }

            try // to paint CityName string 
            {
                if (this.CityName.Length > 0)
                {
                    m_Graphics.DrawString(this.CityName,
                        mainFont,
                        brush,
                        m_CityNameRect);
                }
            }
            catch
            {
            }

            try // to paint Digital Time string 
            {
                if (m_DigitalTime.Length > 0)
                {
                    m_Graphics.DrawString(m_DigitalTime,
                        timeFont,
                        brush,
                        m_DigitalTimeRect);

                    if ((this.TimeFormat == "hh:mm:ss tt") || (this.TimeFormat == "h:mm:ss tt"))
                    {
                        m_Graphics.DrawString(m_AmPm,
                            mainFont,
                            brush,
                            m_AmPmRect);
                    }
                }
            }
            catch
            {
            }

            try // to paint Date string 
            {
                if (m_Date.Length > 0)
                {
                    m_Graphics.DrawString(m_Date,
                        mainFont,
                        brush,
                        m_DateRect);
                }
            }
            catch
            {
            }

            try // to paint Day string 
            {
                if (m_Day.Length > 0)
                {
                    m_Graphics.DrawString(m_Day,
                        mainFont,
                        brush,
                        m_DayRect);
                }
            }
            catch
            {
            }

            try // to paint Min and Max temp strings 
            {
                m_Graphics.DrawString(m_Weather,
                    mainFont,
                    brush,
                    m_WeatherRect);
            }
            catch
            {
            }

            try // to paint Weather picturebox
            {
                if (m_WeatherIcon.Image != null)
                {
                    // The icon's whole source image is scaled into a 10 by 10 box at (145,43), the
                    // top-left corner of the picture box's area.
                    Rectangle destRect = new Rectangle((int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_X_LOCATION,
                                                        (int)CLOCK_PANEL_FACTORY_DEFAULTS.WEATHER_PICTUREBOX_Y_LOCATION,
                                                        10,
                                                        10);

                    Rectangle sourceRect = new Rectangle(0, 0, m_WeatherIcon.Image.Width, m_WeatherIcon.Image.Height);

                    m_Graphics.DrawImage(m_WeatherIcon.Image, destRect, sourceRect, GraphicsUnit.Pixel);
                }
            }
            catch
            {
            }

            try // to paint Clock
            {

                double x, y;
                int originX, originY;

                // Set the origin in the coordinate system and calculate the x&y limits
                int width = (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_WIDTH;
                int height = (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_HIGHT;

                originX = width / 2 + (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_X_LOCATION;
                originY = height / 2 + (int)CLOCK_PANEL_FACTORY_DEFAULTS.ANALOG_CLOCK_FACE_Y_LOCATION;

                // Calculate the minute hand
                double minuteAngle = (Math.PI * (_DateAndTime.Minute)) / 30;
                x = (width / 2) * Math.Sin(minuteAngle);
                y = (height / 2) * Math.Cos(minuteAngle);

                m_Graphics.DrawLine(myPen,
                    originX, originY, (int)(originX + (x) * 0.7), (int)(originY - (y) * 0.7));

                // Calculate the Hour hand
                double hourAngle = (Math.PI * (_DateAndTime.Hour % 12)) / 6 + (Math.PI * (_DateAndTime.Minute)) / 360;
                x = (width / 2) * Math.Sin(hourAngle);
                y = (height / 2) * Math.Cos(hourAngle);

                m_Graphics.DrawLine(myPen,
                    originX + 1, originY, (int)(originX + (x) * 0.55), (int)(originY - (y) * 0.55));

                // Calculate the Second hand
                double secondAngle = (Math.PI * (_DateAndTime.Second)) / 30;
                x = (width / 2) * Math.Sin(secondAngle);
                y = (height / 2) * Math.Cos(secondAngle);
                m_Graphics.DrawLine(myPen,
                    originX, originY, (int)(originX + (x) * 0.75), (int)(originY - (y) * 0.75));

            }
            catch
            {
            }

            // finally, blit our back buffer to the screen in one shot
            try
            {
                // m_Bmp is copied at (0,0) at its own size, with no scaling to the control's size.
                this.m_ScreenGraphics.DrawImage(this.m_Bmp, 0, 0);
            }
            catch
            {
            }
            brush.Dispose();


        } // END of INVALIDATE_EX FUNCTION
        #endregion

    } // END of CLASS

} // END of NAMESPACE
