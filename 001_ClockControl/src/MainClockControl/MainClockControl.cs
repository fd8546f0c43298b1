/*
 * Draws a clock panel with a digital time, date, day name, city name, temperature text, a weather
 * icon and three analog hands over an optional background image. Property setters turn raw values
 * into strings, measure them once with an off-screen Graphics and store each string's rectangle.
 * They then call InvalidateEx, which draws everything into an off-screen bitmap and copies it to
 * the screen; OnPaint draws the same items directly from the stored strings and rectangles.
 * OnResize creates the off-screen bitmap and both Graphics objects, so the control must be sized
 * before setters can measure. Two subclasses supply the layout numbers through GetValue.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MainClockControl
{
	/// <summary>
	/// Base class for the clock panels; layout comes only from GetValue, so a subclass changes
	/// positions and sizes without touching the drawing code.
	/// </summary>
	public abstract class MainClockCtrlBase : System.Windows.Forms.Control
	{
		#region 

		/// <summary>
		/// Keys for GetValue; each names one layout number the drawing and measuring code asks for.
		/// </summary>
		protected enum eMainClockValues
		{
			CONTROL_WIDTH,
			CONTROL_HIGHT,
			LEFT_SIDE_STRINGS_X_LOCATION,
			DIGITAL_CLOCK_LABEL_Y_LOCATION,
			DATE_Y_LOCATION,
			CITY_Y_LOCATION,
			CITY_X_WIDTH,
			WEATHER_PICTUREBOX_X_LOCATION,
			WEATHER_PICTUREBOX_Y_LOCATION,
			WEATHER_PICTUREBOX_WIDTH,
			WEATHER_PICTUREBOX_HIGHT,
			ANALOG_CLOCK_FACE_X_LOCATION,
			ANALOG_CLOCK_FACE_Y_LOCATION,
			ANALOG_CLOCK_FACE_WIDTH,
			ANALOG_CLOCK_FACE_HIGHT
			
		};

		#endregion 

		#region Public Control Member variables & properties

		/// <summary>
		/// Child PictureBox placed at the WEATHER_PICTUREBOX location; its Image is also copied,
		/// scaled down, into the off-screen bitmap by InvalidateEx.
		/// </summary>
		private System.Windows.Forms.PictureBox m_WeatherIcon;
		private string m_Date;
		private string m_Day;

		private string m_DigitalTime;
		private string m_AmPm;
		private string m_Weather;

		private System.Drawing.Font timeFont;
		private System.Drawing.Font mainFont;

		//01.05.2006 - protected members to be initialise from the inherited classes.
		protected System.Drawing.Rectangle m_DigitalTimeRect;
		/// <summary>
		/// Each rectangle is filled when its string is measured, and both OnPaint and InvalidateEx
		/// draw the string into it, so a string and its rectangle must be updated together.
		/// </summary>
		protected System.Drawing.Rectangle m_AmPmRect;
		protected System.Drawing.Rectangle m_DateRect;
		protected System.Drawing.Rectangle m_DayRect;
		protected System.Drawing.Rectangle m_WeatherRect;
		protected System.Drawing.Rectangle m_CityNameRect;

		/// <summary>
		/// m_Graphics draws into m_Bmp and m_ScreenGraphics draws on the control; all three are
		/// replaced together in OnResize and stay null until the first resize.
		/// </summary>
		System.Drawing.Graphics m_Graphics = null;
		System.Drawing.Graphics m_ScreenGraphics = null;
		System.Drawing.Bitmap m_Bmp = null;
		/// <summary>
		/// Scratch size shared by the setters; each setter reads it right after its own
		/// MeasureString call.
		/// </summary>
		SizeF strSize;

		System.Drawing.Pen myPen;

		private Image _BackGroundImage;
		private string _CityName;
		private string _CityWeatherCode;
		private DateTime _DateAndTime;
		private string _MaxTemp;
		private string _MinTemp;
		private string _TimeFormat;

		public Image BackGroundImage
		{
			get
			{
				return _BackGroundImage;
			}
			set
			{
				try
				{
					_BackGroundImage = value;

					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}
			}
		}

		/// <summary>
		/// The setter cuts the name to CITY_X_WIDTH pixels before measuring, so the stored value
		/// can differ from the one assigned.
		/// </summary>
		public string CityName
		{
			get
			{
				return _CityName;
			}
			set
			{
				try 
				{
					_CityName = value;
					// A null name throws here and the catch skips the rest, leaving the old
					// rectangle in place.
					if(_CityName.Length > 0)
					{
						_CityName = GetTruncatedText(GetValue(eMainClockValues.CITY_X_WIDTH), _CityName, mainFont);
					}
					strSize = m_Graphics.MeasureString(_CityName, mainFont);
					m_CityNameRect.X = GetValue(eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION);
					m_CityNameRect.Y = GetValue(eMainClockValues.CITY_Y_LOCATION );
					m_CityNameRect.Width = (int)strSize.Width;
					m_CityNameRect.Height = (int)strSize.Height;

					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}
			}
		}

		public string CityWeatherCode
		{
			get
			{ return _CityWeatherCode; }
			set 
			{ 
				_CityWeatherCode = value;
			}
		}

		/// <summary>
		/// Setting the time reformats and re-measures the time, date and day strings, but only
		/// those whose text changed; the panel is redrawn on every set.
		/// </summary>
		public DateTime DateAndTime
		{
			get
			{ return _DateAndTime; }
			set 
			{
				
				_DateAndTime = value;
				string textValue = string.Empty;
				try
				{
					//Get the string representation using the spesified format
					if(TimeFormat == "hh:mm:ss tt")
					{
						// For the two 12-hour formats the "tt" part is left out here and drawn
						// apart in the smaller font; e.g. 14:05:09 with "h:mm:ss tt" gives
						// "2:05:09" here and "PM" below.
						textValue = _DateAndTime.ToString("hh:mm:ss");
					}
					else if(TimeFormat == "h:mm:ss tt")
					{
						textValue = _DateAndTime.ToString("h:mm:ss");
					}
					else
					{
						textValue = _DateAndTime.ToString(TimeFormat);
					}
					//If there is a change then prepare to repaint it
					if(m_DigitalTime != textValue)
					{
						m_DigitalTime = textValue;
						//01.05.2006 - Obtain the MeasureString data and store it to avoid re-calculation.
						strSize = m_Graphics.MeasureString(m_DigitalTime, timeFont);
						m_DigitalTimeRect.X = GetValue(eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION);
						m_DigitalTimeRect.Y = GetValue(eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION);
						m_DigitalTimeRect.Width = (int)strSize.Width;
						m_DigitalTimeRect.Height = (int)strSize.Height;
						// The AM/PM text starts 2 pixels right of the time's measured width and
						// shares its top edge.
						if(TimeFormat == "hh:mm:ss tt" || TimeFormat == "h:mm:ss tt")
						{
							m_AmPm = _DateAndTime.ToString("tt");
							strSize = m_Graphics.MeasureString(m_AmPm, mainFont);
							m_AmPmRect.X = m_DigitalTimeRect.X + m_DigitalTimeRect.Width + 2;
							m_AmPmRect.Y = GetValue(eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION);
							m_AmPmRect.Width = (int)strSize.Width;
							m_AmPmRect.Height = (int)strSize.Height;
						}
					}
				}
				catch {}
				try
				{
					textValue = _DateAndTime.ToShortDateString();

					// Only narrower panels shorten the year; the landscape layout returns 320, so
					// only the portrait one (240) does it. E.g. "05/06/2006" holds "200" and
					// becomes "05/06/06"; "2015" holds "201" and becomes "15".
					if(GetValue(eMainClockValues.CONTROL_WIDTH) < 320)
					{
						textValue = textValue.Replace("200", "0");
						textValue = textValue.Replace("201", "1");
					}
					
					if(m_Date != textValue)
					{
						m_Date = textValue;
						//01.05.2006 - Obtain the MeasureString data and store it to avoid re-calculation.
						strSize = m_Graphics.MeasureString(m_Date, mainFont);
						m_DateRect.X = GetValue(eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION);
						m_DateRect.Y = GetValue(eMainClockValues.DATE_Y_LOCATION);
						m_DateRect.Width = (int)strSize.Width;
						m_DateRect.Height = (int)strSize.Height;

						// The day name sits 4 pixels right of the date on the same line and is
						// refreshed only when the date text changes.
						m_Day = _DateAndTime.ToString("ddd");
						strSize = m_Graphics.MeasureString(m_Day, mainFont);
						m_DayRect.X = m_DateRect.Right + 4;
						m_DayRect.Y = m_DateRect.Y;
						m_DayRect.Width = (int)strSize.Width;
						m_DayRect.Height = (int)strSize.Height;
					}
				}
				catch {}
				try
				{
					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}			
			}
		}

		/// <summary>
		/// Setting either temperature rebuilds the combined weather text from both values and
		/// re-measures it.
		/// </summary>
		public string MaxTemp
		{
			get { return  _MaxTemp; }
			set
			{
				try
				{
					_MaxTemp = value;
					BuildWeather();
					//01.05.2006 - Obtain the MeasureString data and store it to avoid re-calculation.
					strSize = m_Graphics.MeasureString(m_Weather, mainFont);
					m_WeatherRect.X = GetValue(eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION);
					// The text is bottom-aligned: its top is the control height minus the text
					// height, e.g. 69 minus the height in the landscape layout.
					m_WeatherRect.Y = GetValue(eMainClockValues.CONTROL_HIGHT) - (int)strSize.Height;
					m_WeatherRect.Width = (int)strSize.Width;
					m_WeatherRect.Height = (int)strSize.Height;

					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}
			}
		}

		public string MinTemp
		{
			get { return  _MinTemp; }
			set
			{
				try
				{
					_MinTemp = value;
					BuildWeather();
					//01.05.2006 - Obtain the MeasureString data and store it to avoid re-calculation.
					strSize = m_Graphics.MeasureString(m_Weather, mainFont);
					m_WeatherRect.X = GetValue(eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION);
					m_WeatherRect.Y = GetValue(eMainClockValues.CONTROL_HIGHT) - (int)strSize.Height;
					m_WeatherRect.Width = (int)strSize.Width;
					m_WeatherRect.Height = (int)strSize.Height;

					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}
			}
		}

		/// <summary>
		/// Repeats the time formatting of DateAndTime for the stored time, so a new format shows
		/// without waiting for the next time update; it redraws only when the text changes.
		/// </summary>
		public string TimeFormat
		{
			get { return _TimeFormat; }
			set 
			{ 
				try
				{
					_TimeFormat = value;			
					string timeValue = "";
					//Get the string representation using the spesified format
					if(TimeFormat == "hh:mm:ss tt")
					{
						timeValue = _DateAndTime.ToString("hh:mm:ss");
					}
					else if(TimeFormat == "h:mm:ss tt")
					{
						timeValue = _DateAndTime.ToString("h:mm:ss");
					}
					else
					{
						timeValue = _DateAndTime.ToString(TimeFormat);
					}
					//If there is a change then prepare to repaint it
					if(m_DigitalTime != timeValue)
					{
						m_DigitalTime = timeValue;
						//01.05.2006 - Obtain the MeasureString data and store it to avoid re-calculation.
						strSize = m_Graphics.MeasureString(m_DigitalTime, timeFont);
						m_DigitalTimeRect.X = GetValue(eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION);
						m_DigitalTimeRect.Y = GetValue(eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION);
						m_DigitalTimeRect.Width = (int)strSize.Width;
						m_DigitalTimeRect.Height = (int)strSize.Height;
						if(TimeFormat == "hh:mm:ss tt" || TimeFormat == "h:mm:ss tt")
						{
							m_AmPm = _DateAndTime.ToString("tt");
							strSize = m_Graphics.MeasureString(m_AmPm, mainFont);
							m_AmPmRect.X = m_DigitalTimeRect.X + m_DigitalTimeRect.Width + 2;
							// Here the AM/PM text is placed 3 pixels lower than in the DateAndTime
							// setter, so its position depends on which setter last measured it.
							m_AmPmRect.Y = GetValue(eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION) + 3;
							m_AmPmRect.Width = (int)strSize.Width;
							m_AmPmRect.Height = (int)strSize.Height;
						}

						//Force The control to be repainted
						InvalidateEx();
					}
				}
				catch {}
			}
		}

		public Image WeatherIcon
		{
			get
			{
				return m_WeatherIcon.Image;
			}
			set
			{
				try
				{
					m_WeatherIcon.Image = value;

					//Force The control to be repainted
					InvalidateEx();
				}
				catch {}
			}
		}
		#endregion  

		/// <summary>
		/// The fonts and pen must exist before InitializeComponent and before any setter measures
		/// text.
		/// </summary>
		protected MainClockCtrlBase()
		{
			timeFont = new Font("Nina", 14, FontStyle.Bold);
			mainFont = new Font("Nina", 10, FontStyle.Regular);
			myPen = new Pen(Color.Black);
			InitializeComponent();
		}

		#region Default Initialize Component - Called before anything else

		/// <summary>
		/// Runs inside the base constructor and calls the abstract GetValue; this works because
		/// both subclasses return constants and read none of their own fields.
		/// </summary>
		private void InitializeComponent()
		{
			m_WeatherIcon = new System.Windows.Forms.PictureBox();
			m_WeatherIcon.Location = new System.Drawing.Point(GetValue(eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION), GetValue(eMainClockValues.WEATHER_PICTUREBOX_Y_LOCATION));
			m_WeatherIcon.Size = new System.Drawing.Size(GetValue(eMainClockValues.WEATHER_PICTUREBOX_WIDTH), GetValue(eMainClockValues.WEATHER_PICTUREBOX_HIGHT));
			this.Controls.Add(m_WeatherIcon);
		}
		#endregion 

		#region OnPaint and Invalidate overrides

		/// <summary>
		/// Each item is drawn in its own try block, so one that throws, such as a null string, does
		/// not stop the items after it; the weather icon here is left to the child PictureBox.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			SolidBrush brush = new SolidBrush(ForeColor);
			//We Build the background
			try 
			{
				if(BackGroundImage != null)
				{
					e.Graphics.DrawImage(BackGroundImage, ClientRectangle,new Rectangle(0,0, BackGroundImage.Width, BackGroundImage.Height), GraphicsUnit.Pixel);
				}
			}
			catch{}

			//Then we build the controls			
			try
			{
				// CityName is read without a null check; a null throws and the catch skips only
				// the city name.
				if(CityName.Length > 0)
				{
					e.Graphics.DrawString(CityName, mainFont, brush, m_CityNameRect);
				}
			}
			catch {}

			try
			{
				if(m_DigitalTime.Length > 0)
				{
					e.Graphics.DrawString(m_DigitalTime, timeFont, brush, m_DigitalTimeRect);
					if(TimeFormat == "hh:mm:ss tt" || TimeFormat == "h:mm:ss tt")
					{
						e.Graphics.DrawString(m_AmPm, mainFont, brush, m_AmPmRect);
					}
				}
			}
			catch {}
			try
			{
				if(m_Date.Length > 0)
				{
					e.Graphics.DrawString(m_Date, mainFont, brush, m_DateRect);
				}
			}
			catch {}
			try
			{
				if(m_Day.Length > 0)
				{
					e.Graphics.DrawString(m_Day, mainFont, brush, m_DayRect);
				}
			}
			catch {}
			try
			{
				e.Graphics.DrawString(m_Weather, mainFont, brush, m_WeatherRect);
			}
			catch {}

			//And now we can paint the hands over it
			try
			{
				// The hands share the face's center: half the face size plus its offset, e.g. 74/2
				// + 9 = 46 and 74/2 + 3 = 40 in the landscape layout.
				double x, y;
				int centerX, centerY;
				int clockWidth = GetValue(eMainClockValues.ANALOG_CLOCK_FACE_WIDTH);
				int clockHight = GetValue(eMainClockValues.ANALOG_CLOCK_FACE_HIGHT);

				centerX = (clockWidth / 2) + GetValue(eMainClockValues.ANALOG_CLOCK_FACE_X_LOCATION);
				centerY = (clockHight / 2) + GetValue(eMainClockValues.ANALOG_CLOCK_FACE_Y_LOCATION);

				// One minute is PI/30 radians clockwise from 12. At 15 minutes the angle is PI/2,
				// sin is 1 and cos is 0, so the end is 37 * 0.7 = 25.9, cast to 25 pixels right of
				// center; y is subtracted because screen y grows downward.
				double angle = Math.PI * _DateAndTime.Minute / 30;  // MINUTES!
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				e.Graphics.DrawLine(this.myPen, centerX, centerY, (int)(centerX + (x * 0.7)), (int)(centerY - y * 0.7));

				// The hour hand also moves with the minutes: at 3:30 the angle is PI*3/6 +
				// PI*30/360 = PI/2 + PI/12, halfway between 3 and 4. It is the shortest hand at
				// 0.55 of the radius, against 0.7 for minutes and 0.75 for seconds.
				angle = Math.PI * (_DateAndTime.Hour % 12) / 6 + Math.PI * _DateAndTime.Minute / 360;  // HOURS
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				e.Graphics.DrawLine(this.myPen, centerX + 1, centerY, (int)(centerX + (x * 0.55)), (int)(centerY - y * 0.55));

				angle = Math.PI * _DateAndTime.Second / 30;  // SECONDS
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				e.Graphics.DrawLine(this.myPen, centerX, centerY, (int)(centerX + (x * 0.75)), (int)(centerY - y * 0.75));
			}
			catch {}
			brush.Dispose();
			base.OnPaint(e);
		}

		/// <summary>
		/// Replaces the off-screen bitmap and both Graphics objects with ones matching the new
		/// size; the first call has nothing to dispose.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if(m_Bmp != null)
			{
				m_Bmp.Dispose();
				m_Graphics.Dispose();
				m_ScreenGraphics.Dispose();
			}
			m_Bmp = new Bitmap(Width, Height);
			m_Graphics = Graphics.FromImage(m_Bmp);
			m_ScreenGraphics = CreateGraphics();
		}

		// The arrows move between the clocks in the form's KeyDown handlers.
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		#endregion

		#region Utilities

		/// <summary>
		/// Returns the layout number for a key; the shown subclasses handle every enum value and
		/// return -1 only for values outside the enum.
		/// </summary>
		protected abstract int GetValue(eMainClockValues inValue);

		/// <summary>
		/// Returns the text unchanged if it fits in the pixel width, otherwise its longest prefix
		/// short of the width minus its last four characters, plus "...".
		/// </summary>
		protected string GetTruncatedText(int inMaxLengthInPixels, string inText, Font inFont)
		{
			string ret = inText;
			try
			{
				Bitmap bmp = new Bitmap(1,1);
				Graphics gr = Graphics.FromImage(bmp);
				SizeF strSize = gr.MeasureString(inText, inFont);
				int iLen = (int)strSize.Width;

				// Text is rebuilt one character at a time and measured again until it reaches the
				// width.
				if(iLen > inMaxLengthInPixels)
				{
					string str = null;
					for (int i = 0; i < inText.Length; i++)
					{
						str += inText.Substring(i, 1);
						SizeF strSize2 = gr.MeasureString(str, inFont);
						int iLen2 = (int)strSize2.Width;

						if (iLen2 >= inMaxLengthInPixels)
						{
							// Dropping four characters makes room for the three dots; if the
							// prefix has fewer than four characters, Remove throws and the catch
							// returns the untruncated text.
							str = str.Remove(str.Length - 4, 4);
							str += "...";
							ret = str;
							break;
						}
					}
				}
				gr.Dispose();
				bmp.Dispose();
			}
			catch{}
			
			return ret;
		}

		/// <summary>
		/// "*" marks a missing temperature: max "25" with min "*" gives " 25", min "12" alone gives
		/// " 12", and both set gives "25:12".
		/// </summary>
		private void BuildWeather()
		{
			try
			{
				if(MaxTemp == "*" && MinTemp != "*")
				{
					m_Weather = " " + MinTemp;
				}
				else if(MaxTemp != "*" && MinTemp == "*")
				{
					m_Weather = " " + MaxTemp;
				}
				else
				{
					m_Weather = MaxTemp;
					m_Weather += ":";
					m_Weather += MinTemp;
				}
			}
			catch{}
		}


		/// <summary>
		/// Draws directly to the screen through the off-screen bitmap instead of calling
		/// Invalidate; drawing the whole panel first and copying it once keeps partly drawn frames
		/// off the screen.
		/// </summary>
		private void InvalidateEx()
		{
			SolidBrush brush = new SolidBrush(ForeColor);
			try
			{
				// Without a background image the bitmap is cleared to BackColor, so text from the
				// last frame does not stay behind.
				if(BackGroundImage != null)
				{
					m_Graphics.DrawImage(BackGroundImage, ClientRectangle,new Rectangle(0,0, BackGroundImage.Width, BackGroundImage.Height), GraphicsUnit.Pixel);
				}
				else
				{
					m_Graphics.Clear(BackColor);
				}
			}
			catch{}

			
			try
			{
				if(CityName != null && CityName.Length > 0)
				{
					m_Graphics.DrawString(CityName, mainFont, brush, m_CityNameRect);
				}
			}
			catch {}

			try
			{
				if(m_DigitalTime != null && m_DigitalTime.Length > 0)
				{
					m_Graphics.DrawString(m_DigitalTime, timeFont, brush, m_DigitalTimeRect);
					if(TimeFormat == "hh:mm:ss tt" || TimeFormat == "h:mm:ss tt")
					{
						m_Graphics.DrawString(m_AmPm, mainFont, brush, m_AmPmRect);
					}
				}
			}
			catch {}
			try
			{
				if(m_Date != null && m_Date.Length > 0)
				{
					m_Graphics.DrawString(m_Date, mainFont, brush, m_DateRect);
				}
			}
			catch {}
			try
			{
				if(m_Day != null && m_Day.Length > 0)
				{
					m_Graphics.DrawString(m_Day, mainFont, brush, m_DayRect);
				}
			}
			catch {}
			try
			{
				m_Graphics.DrawString(m_Weather, mainFont, brush, m_WeatherRect);
			}
			catch {}
			try
			{
				// The icon is drawn into the bitmap scaled to 10 by 10 pixels at the PictureBox's
				// position, whatever the source size.
				if(m_WeatherIcon.Image != null)
				{
					Rectangle destRect = new Rectangle(GetValue(eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION), GetValue(eMainClockValues.WEATHER_PICTUREBOX_Y_LOCATION), 10, 10);
					Rectangle srcRect = new Rectangle(0,0, m_WeatherIcon.Image.Width, m_WeatherIcon.Image.Height);
					m_Graphics.DrawImage(m_WeatherIcon.Image, destRect, srcRect, GraphicsUnit.Pixel);
				}
			}
			catch{}


			//And now we can paint the hands over it
			double x, y;
			int centerX, centerY;
			try
			{
				int clockWidth = GetValue(eMainClockValues.ANALOG_CLOCK_FACE_WIDTH);
				int clockHight = GetValue(eMainClockValues.ANALOG_CLOCK_FACE_HIGHT);
				
				centerX = (clockWidth / 2) + GetValue(eMainClockValues.ANALOG_CLOCK_FACE_X_LOCATION);
				centerY = (clockHight / 2) + GetValue(eMainClockValues.ANALOG_CLOCK_FACE_Y_LOCATION);

				double angle = Math.PI * _DateAndTime.Minute / 30;  // MINUTES!
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				m_Graphics.DrawLine(this.myPen, centerX, centerY, (int)(centerX + (x * 0.7)), (int)(centerY - y * 0.7));

				angle = Math.PI * (_DateAndTime.Hour % 12) / 6 + Math.PI * _DateAndTime.Minute / 360;  // HOURS
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				m_Graphics.DrawLine(this.myPen, centerX + 1, centerY, (int)(centerX + (x * 0.55)), (int)(centerY - y * 0.55));

				angle = Math.PI * _DateAndTime.Second / 30;  // SECONDS
				x = (clockWidth / 2) * Math.Sin(angle);
				y = (clockHight / 2) * Math.Cos(angle);
				m_Graphics.DrawLine(this.myPen, centerX, centerY, (int)(centerX + (x * 0.75)), (int)(centerY - y * 0.75));
			}
			catch {}

			//Then copy m_Bmp to screen
			try
			{
				// The bitmap is copied at 0,0 and is as large as the control, so it covers the
				// whole client area.
				m_ScreenGraphics.DrawImage(m_Bmp, 0,0);
			}
			catch{}
			brush.Dispose();
		}
		#endregion
	}

	/// <summary>
	/// Landscape layout: a 320 by 69 panel.
	/// </summary>
	public class MainClockControlLand : MainClockCtrlBase
	{
		public MainClockControlLand()
		{

		}

		/// <summary>
		/// Every enum value has a case; each returns a fixed pixel number.
		/// </summary>
		protected override int GetValue(eMainClockValues inValue)
		{
			switch(inValue)
			{
				case eMainClockValues.CONTROL_WIDTH:
					return 320;
				
				case eMainClockValues.CONTROL_HIGHT:
					return 69;

				case eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION:
					return 95;
			
				case eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION:
					return 2;
				
				case eMainClockValues.DATE_Y_LOCATION:
					return 24;
				
				case eMainClockValues.CITY_Y_LOCATION:
					return 45;			
					
				case eMainClockValues.CITY_X_WIDTH:
					return 140;
			
				case eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION:
					return 264;

				case eMainClockValues.WEATHER_PICTUREBOX_Y_LOCATION:
					return 12;
			
				case eMainClockValues.WEATHER_PICTUREBOX_WIDTH:
					return 44;
			
				case eMainClockValues.WEATHER_PICTUREBOX_HIGHT:
					return 44;

				case eMainClockValues.ANALOG_CLOCK_FACE_X_LOCATION:
					return 9;
			
				case eMainClockValues.ANALOG_CLOCK_FACE_Y_LOCATION:
					return 3;
			
				case eMainClockValues.ANALOG_CLOCK_FACE_WIDTH:
					return 74;
				
				case eMainClockValues.ANALOG_CLOCK_FACE_HIGHT:
					return 74;
			}
			return -1;
		}
	}

	/// <summary>
	/// Portrait layout: a 240 by 92 panel, narrower than 320, so dates get the shortened year.
	/// </summary>
	public class MainClockControlPort : MainClockCtrlBase
	{
		public MainClockControlPort()
		{

		}

		protected override int GetValue(eMainClockValues inValue)
		{
			switch(inValue)
			{
				case eMainClockValues.CONTROL_WIDTH:
					return 240;
				
				case eMainClockValues.CONTROL_HIGHT:
					return 92;

				case eMainClockValues.LEFT_SIDE_STRINGS_X_LOCATION:
					return 87;
			
				case eMainClockValues.DIGITAL_CLOCK_LABEL_Y_LOCATION:
					return 3;
				
				case eMainClockValues.DATE_Y_LOCATION:
					return 26;
				
				case eMainClockValues.CITY_Y_LOCATION:
					return 49;			
					
				case eMainClockValues.CITY_X_WIDTH:
					return 110;
			
				case eMainClockValues.WEATHER_PICTUREBOX_X_LOCATION:
					return 187;

				case eMainClockValues.WEATHER_PICTUREBOX_Y_LOCATION:
					return 33;
			
				case eMainClockValues.WEATHER_PICTUREBOX_WIDTH:
					return 44;
			
				case eMainClockValues.WEATHER_PICTUREBOX_HIGHT:
					return 44;

				case eMainClockValues.ANALOG_CLOCK_FACE_X_LOCATION:
					return 5;
			
				case eMainClockValues.ANALOG_CLOCK_FACE_Y_LOCATION:
					return 8;
			
				case eMainClockValues.ANALOG_CLOCK_FACE_WIDTH:
					return 74;
				
				case eMainClockValues.ANALOG_CLOCK_FACE_HIGHT:
					return 74;
			}
			return -1;
		}
	}

}
