/*
 * Landscape variant with 10-point fonts and a 160 by 62 layout. The time is left-aligned at x 5
 * and the date right-aligned on the same row, with the city centred below them. LowerText shifts
 * all three down by 12 pixels.
 */
using System.Drawing;

namespace ClockControl
{
	public class ClockCtrlLand : ClockCtrlBase
	{
		/// <summary>
		/// A public field behind LowerText, so either can set it. SetTextRect reads it only when a
		/// setter remeasures, so a change moves text only on the next DateAndTime or CityName
		/// assignment.
		/// </summary>
		public bool mLowerText = false;
		public ClockCtrlLand()
		{
			timeFont = new Font("Nina", 10, FontStyle.Bold);
			dateFont = new Font("Nina", 10, FontStyle.Regular);
			cityFont = new Font("Nina", 10, FontStyle.Bold);
		}

		protected override int GetValue(eClockPanelValues inValue)
		{
			switch(inValue)
			{
				case eClockPanelValues.CONTROL_WIDTH:
				{
					return 160;
				}
				case eClockPanelValues.CONTROL_HIGHT:
				{
					return 62;
				}
				case eClockPanelValues.TIME_LABEL_Y_LOCATION:
				{
					return 4;
				}
				case eClockPanelValues.CITY_Y_LOCATION:
				{
					return 26;
				}
				case eClockPanelValues.DATE_Y_LOCATION:
				{
					return 4;
				}
			}
			// Returned only for values outside the enum.
			return -1;
		}

		public bool LowerText 
		{
			get { return mLowerText; }
			set { mLowerText = value; }
		}

		protected override void SetTextRect(eTextType inType, SizeF inTextSize, ref Rectangle ioRectange)
		{
			switch(inType)
			{
				case eTextType.City:
				{
					// Centred on the actual Width: a Width of 160 and text 70 px wide give X 45.
					ioRectange.X = (this.Width - (int)inTextSize.Width)/2;
					ioRectange.Y = this.GetValue(eClockPanelValues.CITY_Y_LOCATION)+ (this.LowerText?12:0);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}

				case eTextType.Date:
				{
					// Uses the constant width 160, not the actual Width: a 60 px date gives X =
					// 160 - 60 - 5 = 95.
					ioRectange.X = this.GetValue(eClockPanelValues.CONTROL_WIDTH) - (int)inTextSize.Width - 5;
					ioRectange.Y = this.GetValue(eClockPanelValues.DATE_Y_LOCATION) + (this.LowerText?12:0);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}

				case eTextType.Time:
				{
					ioRectange.X = 5;
					ioRectange.Y = this.GetValue(eClockPanelValues.TIME_LABEL_Y_LOCATION) + (this.LowerText?12:0);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}
			}
		}
	} //class
} //namespace
