/*
 * Windows Forms control that shows a formatted time, a short date and a city name, each centred
 * horizontally across the control. Setting DateAndTime, TimeFormat or CityName rebuilds the text,
 * measures it with m_Graphics to size and centre its rectangle, then calls InvalidateEx.
 * InvalidateEx redraws the background and the three strings into m_Graphics and copies m_Bmp onto
 * m_ScreenGraphics. OnPaint draws the same content directly on the paint surface. Each drawing
 * step has its own try block, so one failing step skips only itself.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ClockControl
{
    /// <summary>
    /// Class that extends the standard windows forms control class.
    /// This control display the time and date of the selected clock/module
    /// </summary>
    public class ClockCtrl : Control
    {
        #region Local variables
        /// <summary>
        /// timeFont draws the time only; mainFont draws both the date and the city name.
        /// </summary>
        private Font timeFont, mainFont;
        /// <summary>
        /// These cache the last formatted strings, so the setters can skip re-measuring and
        /// redrawing when the text is unchanged.
        /// </summary>
        private string m_Date, m_Time;
        protected Rectangle m_TimeRect;
        protected Rectangle m_DateRect;
        protected Rectangle m_CityNameRect;
        /// <summary>
        /// m_Graphics both measures text and receives the off-screen drawing; m_ScreenGraphics
        /// receives the finished m_Bmp.
        /// </summary>
        private Graphics m_Graphics, m_ScreenGraphics;
        private Bitmap m_Bmp;
        /// <summary>
        /// Scratch measurement shared by all setters; it holds only the most recent string's size.
        /// </summary>
        private SizeF strSize;
        #endregion Local variables

        #region Panel Properties

		Image _backgroundImage;
		/// <summary>
		/// Stretched over the whole client rectangle in both OnPaint and InvalidateEx; setting it
		/// redraws at once.
		/// </summary>
		public Image PrBackgroundImage
		{
			get
			{
				return _backgroundImage;
			}
			set
			{
				try
				{
					_backgroundImage = value;
					InvalidateEx();
				}
				catch
				{
				}
			}
		}


        private DateTime _DateAndTime;
        /// <summary>
        /// The time and the date are handled separately, so a change to both causes two
        /// InvalidateEx calls.
        /// </summary>
        public DateTime DateAndTime
        {
            set
            {
                _DateAndTime = value;
                string NewTime = string.Empty;
                try
                {
                    // A null TimeFormat gives DateTime's default general pattern.
                    NewTime = _DateAndTime.ToString(TimeFormat);
                    if (m_Time != NewTime)
                    {
                        m_Time = NewTime;
                        strSize = m_Graphics.MeasureString(m_Time, this.timeFont);
                        // Centring example: with Width 88 and text 60 pixels wide, X = (88 - 60) /
                        // 2 = 14.
                        m_TimeRect.X = (this.Width - (int)strSize.Width) / 2;
                        m_TimeRect.Width = (int)strSize.Width;
                        m_TimeRect.Height = (int)strSize.Height;
                        InvalidateEx();
                    }
                }
                catch
                {
                }
                try
                {
                    // Uses the current culture's short date pattern.
                    NewTime = _DateAndTime.ToShortDateString();
                    if (m_Date != NewTime)
                    {
                        m_Date = NewTime;
                        strSize = m_Graphics.MeasureString(m_Date, this.mainFont);
                        m_DateRect.X = (this.Width - (int)strSize.Width) / 2;
                        m_DateRect.Width = (int)strSize.Width;
                        m_DateRect.Height = (int)strSize.Height;
                        InvalidateEx();
                    }

                }
                catch
                {
                }
            }
            get
            {
                return _DateAndTime;
            }
        }

        private string _TimeFormat;
        public string TimeFormat
        {
            set
            {
                try
                {
                    _TimeFormat = value;
                    // The pattern is stored before formatting, so an invalid pattern stays stored
                    // and m_Time keeps its previous text.
                    string NewTime = this.DateAndTime.ToString(_TimeFormat);
                    if (m_Time != NewTime)
                    {
                        m_Time = NewTime;
                        strSize = m_Graphics.MeasureString(m_Time, this.timeFont);
                        m_TimeRect.X = (this.Width - (int)strSize.Width) / 2;
                        m_TimeRect.Width = (int)strSize.Width;
                        m_TimeRect.Height = (int)strSize.Height;
                        InvalidateEx();
                    }

                }
                catch (Exception ex)
                {
                    string strmsg = ex.Message;
                }
            }
            get
            {
                return _TimeFormat;
            }
        }

        private string _CityName;
        public string CityName
        {
            set
            {
                try
                {
                    _CityName = value;

                    // Only non-empty names are truncated; a null name throws at Length and is
                    // caught, so nothing is measured or redrawn.
                    if (_CityName.Length > 0)
                    {
                        // The stored value is the truncated text, so the getter and both paint
                        // paths return it with any "..." suffix.
                        _CityName = GetTruncatedText(this.Width, _CityName, this.mainFont);
                    }

                    strSize = m_Graphics.MeasureString(_CityName, this.mainFont);
                    m_CityNameRect.X = (this.Width - (int)strSize.Width) / 2;
                    m_CityNameRect.Width = (int)strSize.Width;
                    m_CityNameRect.Height = (int)strSize.Height;
                    InvalidateEx();
                }
                catch
                {
                }
            }
            get
            {
                return _CityName;
            }
        }

        private string _CityWeatherCode;
        /// <summary>
        /// Only stored and returned; no drawing code here reads it.
        /// </summary>
        public string CityWeatherCode
        {
            set
            {
                _CityWeatherCode = value;
            }
            get
            {
                return _CityWeatherCode;
            }
        }
        #endregion Panel Properties

        #region Panel Functions
        /// <summary>
        /// OnPaint event handler.  called when ever the paint event is fired
        /// </summary>
        /// <param name="e">Paint event arguments</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The brush follows ForeColor at paint time and is disposed after all three strings
            // are drawn.
            SolidBrush brush = new SolidBrush(this.ForeColor);
            try
            {
				if(this.PrBackgroundImage != null)
				{
					e.Graphics.DrawImage(this.PrBackgroundImage,
						this.ClientRectangle,
						new Rectangle(0, 0, this.PrBackgroundImage.Width, this.PrBackgroundImage.Height),
						GraphicsUnit.Pixel);
				}

            }
            catch
            {
            }

            try
            {
				// Before the first time is set, m_Time is null, so this throws, the exception is
				// caught and the time is skipped.
				if(m_Time.Length > 0)
				{
					e.Graphics.DrawString(m_Time, this.timeFont, brush, m_TimeRect);
				}
            }
            catch
            {
            }

            try
            {
                if (m_Date.Length > 0)
                {
                    e.Graphics.DrawString(m_Date, this.mainFont, brush, m_DateRect);
                }
            }
            catch
            {
            }
            try
            {
                if (this.CityName.Length > 0)
                {
                    e.Graphics.DrawString(this.CityName, this.mainFont, brush, m_CityNameRect);
                }
            }
            catch
            {
            }

            brush.Dispose();
            // The base call runs after the control's own drawing, so Paint handlers draw on top of
            // it.
            base.OnPaint(e);

        }

        /// <summary>
        /// Truncate label text so it fit within the selected label width
        /// </summary>
        /// <param name="inMaxLengthInPixels">Label width</param>
        /// <param name="inText">text to be truncated</param>
        /// <param name="inFont">Label font</param>
        /// <returns>Truncated text</returns>
        protected string GetTruncatedText(int inMaxLengthInPixels, string inText, Font inFont)
        {
            // The input is returned unchanged when it fits or when measuring fails.
            string retString = inText;

            try
            {
                // A 1x1 bitmap only supplies a Graphics object for measuring, separate from
                // m_Graphics.
                System.Drawing.Bitmap B = new System.Drawing.Bitmap(1, 1);
                System.Drawing.Graphics G = System.Drawing.Graphics.FromImage(B);
                System.Drawing.SizeF SF = G.MeasureString(inText, inFont);

                int textWidth = (int)SF.Width;
                if (textWidth > inMaxLengthInPixels)
                {
                    string tempStr = null;
                    // The prefix grows one character at a time until its width reaches the limit.
                    for (int i = 0; i < inText.Length; i++)
                    {
                        tempStr += inText.Substring(i, 1);
                        System.Drawing.SizeF SFTrunc = G.MeasureString(tempStr, inFont);
                        int truncWidth = (int)SFTrunc.Width;
                        if (truncWidth >= inMaxLengthInPixels)
                        {
                            // Example: if the limit is reached at a 10-character prefix, 6
                            // characters are kept and "..." is added. A prefix under 4 characters
                            // becomes "..." alone.
                            tempStr = tempStr.Remove(Math.Max(tempStr.Length - 4, 0));
                            tempStr += "...";
                            retString = tempStr;
                            break;
                        }
                    }
                }
                G.Dispose();
                B.Dispose();
            }
            catch
            {
            }

            return retString;
        }

        /// <summary>
        /// Called to force all windows cache to be flushed and reprinted on screen
        /// </summary>
        private void InvalidateEx()
        {
            // Renders synchronously instead of queuing a paint message, so the screen updates
            // within the setter call.
            SolidBrush brush = new SolidBrush(this.ForeColor);
			try
			{
				if( this.PrBackgroundImage != null )
				{
					m_Graphics.DrawImage( this.PrBackgroundImage,
						this.ClientRectangle,
						new Rectangle(0, 0, this.PrBackgroundImage.Width, this.PrBackgroundImage.Height),
						GraphicsUnit.Pixel);
				}
				else
				{
					// Without a background image, clearing to BackColor removes the previous text
					// before the new text is drawn.
					m_Graphics.Clear(this.BackColor);
				}

			}
			catch
			{
			}

            try
            {
				if(m_Time.Length > 0)
				{
					this.m_Graphics.DrawString(this.m_Time, timeFont, brush, this.m_TimeRect);
				}
            }
            catch
            {
            }

            try
            {
                if (m_Date.Length > 0)
                {
                    this.m_Graphics.DrawString(this.m_Date, mainFont, brush, this.m_DateRect);
                }
            }
            catch
            {
            }

            try
            {
                // Reads through the property, so this draws the stored, possibly truncated name.
                if (this.CityName.Length > 0)
                {
                    this.m_Graphics.DrawString(this.CityName, mainFont, brush, this.m_CityNameRect);
                }
            }
            catch
            {
            }
            try
            {
                // Copies the whole off-screen bitmap to the screen at its top-left corner in a
                // single draw.
                this.m_ScreenGraphics.DrawImage(m_Bmp, 0, 0);
            }
            catch
            {
            }
            brush.Dispose();
        }

        #endregion Panel Functions
    }
}
