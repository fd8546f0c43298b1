/*
 * Abstract WinForms control that draws a time, a date and a city name over an optional background
 * image. Setting DateAndTime, TimeFormat or CityName formats the text, measures it on an offscreen
 * bitmap, has the subclass place its rectangle through SetTextRect, and redraws at once through
 * InvalidateEx. OnPaint draws the same layers straight onto the paint surface. The offscreen
 * bitmap and screen graphics exist only after OnResize, so setters called before it store text but
 * do not measure or draw it. Subclasses choose the fonts in their constructors and the layout
 * numbers in GetValue.
 */
using System;
using System.Drawing;

namespace ClockControl
{
	abstract public class ClockCtrlBase : System.Windows.Forms.Control
	{
		/// <summary>
		/// Portrait defaults: ClockCtrlPort returns these declared numbers from GetValue, while
		/// ClockCtrlLand returns its own.
		/// </summary>
		protected enum eClockPanelValues
		{
			CONTROL_WIDTH				= 120,
			CONTROL_HIGHT				= 88,
			TIME_LABEL_Y_LOCATION		= 5,
			CITY_Y_LOCATION				= 48,
			DATE_Y_LOCATION				= 28,
		};

		protected enum eTextType
		{
			Time	= 0,
			Date	= 1,
			City	= 2
		};

		/// <summary>
		/// Assigned by subclass constructors; the setters measure text with them.
		/// </summary>
		protected Font timeFont, dateFont, cityFont; 
		private string m_Date, m_Time;
		/// <summary>
		/// Filled by the subclass SetTextRect from measured sizes and used as DrawString layout
		/// boxes.
		/// </summary>
		protected Rectangle m_TimeRect;
		protected Rectangle m_DateRect;
		protected Rectangle m_CityNameRect;
		/// <summary>
		/// m_Graphics draws into m_Bmp offscreen, and m_ScreenGraphics targets the control itself;
		/// OnResize recreates all three.
		/// </summary>
		private Graphics m_Graphics, m_ScreenGraphics;
		private Bitmap m_Bmp;
		private SizeF strSize;

		protected abstract int GetValue(eClockPanelValues inValue);

		protected abstract void SetTextRect(eTextType inType, SizeF inTextSize, ref Rectangle ioRectange); 
		
		protected Rectangle GetTextRect(eTextType inType)
		{
			switch(inType)
			{
				case eTextType.City:
					return m_CityNameRect;

				case eTextType.Date:
					return m_DateRect;

				case eTextType.Time:
					return m_TimeRect;
			}
			// Reached only for a value outside the three enum members, giving an empty rectangle.
			return new Rectangle();
		}

		#region Public properties

		private Image _backgroundImage;
		public Image PrBackgroundImage
		{
			get {return _backgroundImage;}
			set {
				try
				{
					_backgroundImage = value;
					// Redraws and copies to the screen right away; any failure inside, including a
					// null offscreen graphics, is swallowed.
					InvalidateEx();
				}
				catch{}}

		}


		private System.DateTime _DateAndTime;
		public System.DateTime DateAndTime
		{
			get {return _DateAndTime;}
			set {
				// Time and date sit in separate try blocks, so a bad time format still lets the
				// date update. Text is remeasured only when the formatted string changes: with
				// "HH:mm", going from 10:15:05 to 10:15:30 keeps "10:15" and skips the redraw.
				_DateAndTime = value;

				string sTime = string.Empty;
				try
				{
					sTime = _DateAndTime.ToString(this.TimeFormat);
					if(m_Time != sTime)
					{
						m_Time = sTime;
						if(m_Graphics != null)
						{
							strSize = m_Graphics.MeasureString(m_Time, timeFont);
							SetTextRect(eTextType.Time, strSize, ref m_TimeRect);
							InvalidateEx();
						}
					}
				}
				catch{}

				try
				{
					// The date always uses the current culture's short date form, independent of
					// TimeFormat.
					sTime = _DateAndTime.ToShortDateString(); 
					if(m_Date != sTime)
					{
						m_Date = sTime;
						if(m_Graphics != null)
						{
							strSize = m_Graphics.MeasureString(m_Date, dateFont);
							SetTextRect(eTextType.Date, strSize, ref m_DateRect);
							InvalidateEx();
						}
					}
				}
				catch{}


			}
		}

		private string _TimeFormat;
		public string TimeFormat
		{
			get {return _TimeFormat;}
			set {
				try
				{
					_TimeFormat = value;
					// The format is stored before formatting, so an invalid format stays in
					// _TimeFormat while m_Time keeps its old text.
					string sTime = DateAndTime.ToString(_TimeFormat);
					if(m_Time != sTime)
					{
						m_Time = sTime;
						if(m_Graphics != null)
						{
							strSize = m_Graphics.MeasureString(m_Time, timeFont);
							SetTextRect(eTextType.Time, strSize, ref m_TimeRect);
							InvalidateEx();
						}
					}

				}
				catch(System.Exception er)
				{
					string dummy = er.Message;
				}
			}
		}

		private string _CityName; 
		public string CityName 
		{
			get {return _CityName;}
			set {
				try
				{
					_CityName = value;
					// The stored name is the truncated one, fitted to the control's Width at this
					// moment, so the getter returns the shortened text. A null value is stored,
					// then fails at Length and is swallowed.
					if(_CityName.Length>0)
					{
						_CityName = this.GetTruncatedText(this.Width, _CityName, cityFont); 
					}

					if(m_Graphics != null)
					{
						strSize = m_Graphics.MeasureString(_CityName, cityFont);
						SetTextRect(eTextType.City, strSize, ref m_CityNameRect);
						InvalidateEx();
					}
				}
				catch{}}
		}

		private string _CityWeatherCode;
		public string CityWeatherCode
		{
			get{return _CityWeatherCode;}
			set {_CityWeatherCode = value;}
		}
		#endregion Public properties

		#region Events
		/// <summary>
		/// Same layer order as InvalidateEx: the background first, then the text on top.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			DrawBackground(e.Graphics);
			DrawTime(e.Graphics);
			DrawDate(e.Graphics);
			DrawCity(e.Graphics);

			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			// Each size change rebuilds the bitmap at the new Width by Height; the text rectangles
			// are not recomputed here.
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
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			return true;
		}
		#endregion Events

		#region Private Functions
		/// <summary>
		/// Measures on a throwaway 1x1 bitmap, so it works before OnResize. It adds one character
		/// at a time until the width reaches the limit, then drops four and appends "...". For
		/// example, if the first 14 characters reach 120 px, the result is 10 characters plus
		/// "...". Text that fits, or any exception, returns the input unchanged.
		/// </summary>
		protected string GetTruncatedText(int inMaxLengthInPixels, string inText, Font inFont)
		{
			string sRes = inText; //initial value
			try
			{
				Bitmap img = new Bitmap(1,1);
				Graphics g = Graphics.FromImage(img);
				SizeF size = g.MeasureString(inText, inFont);
				int iWidthInPixels = (int)size.Width;
				if (iWidthInPixels > inMaxLengthInPixels)
				{
					string sTruncated = null;
					for (int i = 0; i < inText.Length; i++)
					{
						sTruncated = sTruncated + inText.Substring(i, 1);
						SizeF newSize = g.MeasureString(sTruncated, inFont);
						int widthInPixels = (int)newSize.Width;
						if (widthInPixels >= inMaxLengthInPixels)
						{
							sTruncated = sTruncated.Remove(sTruncated.Length-4, 4);
							sTruncated = sTruncated + "...";
							sRes = sTruncated;
							break;
						}
					}
				}
				g.Dispose();
				img.Dispose();
			}
			catch {}
			return sRes;
		}

		private void InvalidateEx() 
		{
			DrawBackground(m_Graphics);
			DrawTime(m_Graphics);
			DrawDate(m_Graphics);
			DrawCity(m_Graphics);
			try
			{
				m_ScreenGraphics.DrawImage(m_Bmp, 0, 0);
			}
			catch{}
		}

		private void DrawBackground(Graphics inGraphics)
		{
			try
			{
				if(this.PrBackgroundImage != null)
				{
					// Stretches the whole image to the client rectangle.
					inGraphics.DrawImage(this.PrBackgroundImage, this.ClientRectangle, new Rectangle(0, 0, this.PrBackgroundImage.Width, this.PrBackgroundImage.Height), GraphicsUnit.Pixel);
				} 
				else
				{
					inGraphics.Clear(this.BackColor);
				}
			}
			catch{}
		}

		private void DrawTime(Graphics inGraphics)
		{
			try
			{
				if(m_Time != null && m_Time.Length>0)
				{
					SolidBrush brush = new SolidBrush(this.ForeColor);
					inGraphics.DrawString(m_Time, timeFont, brush, m_TimeRect);
					brush.Dispose();
				}
			}
			catch{}
		}

		private void DrawDate(Graphics inGraphics)
		{
			try
			{
				if(m_Date != null && m_Date.Length>0)
				{
					SolidBrush brush = new SolidBrush(this.ForeColor);
					inGraphics.DrawString(m_Date, dateFont, brush, m_DateRect);
					brush.Dispose();
				}
			}
			catch{}
		}

		private void DrawCity(Graphics inGraphics)
		{
			try
			{
				// Reads through the property, so the truncated name is drawn.
				if(this.CityName != null && this.CityName.Length>0)
				{
					SolidBrush brush = new SolidBrush(this.ForeColor);
					inGraphics.DrawString(this.CityName, cityFont, brush, m_CityNameRect);
					brush.Dispose();
				}
			}
			catch{}
		}
		#endregion Private Functions
	} //class
} //namespace
