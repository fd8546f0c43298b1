/*
 * Portrait variant: a 12-point bold time and 9-point date and city. GetValue returns the enum
 * members' own declared numbers, and SetTextRect centres each text on the actual Width at rows 5,
 * 28 and 48.
 */
using System.Drawing;

namespace ClockControl
{
	public class ClockCtrlPort : ClockCtrlBase
	{
		public ClockCtrlPort()
		{
			timeFont = new Font("Nina", 12, FontStyle.Bold);
			dateFont = new Font("Nina", 9, FontStyle.Regular);
			cityFont = new Font("Nina", 9, FontStyle.Regular);
		}

		protected override int GetValue(eClockPanelValues inValue)
		{
			switch(inValue)
			{
				case eClockPanelValues.CONTROL_WIDTH:
				{
					// Casting the member yields its declared number, so the portrait layout is set
					// by the base enum values.
					return (int)eClockPanelValues.CONTROL_WIDTH;
				}
				case eClockPanelValues.CONTROL_HIGHT:
				{
					return (int)eClockPanelValues.CONTROL_HIGHT;
				}
				case eClockPanelValues.TIME_LABEL_Y_LOCATION:
				{
					return (int)eClockPanelValues.TIME_LABEL_Y_LOCATION;
				}
				case eClockPanelValues.CITY_Y_LOCATION:
				{
					return (int)eClockPanelValues.CITY_Y_LOCATION;
				}
				case eClockPanelValues.DATE_Y_LOCATION:
				{
					return (int)eClockPanelValues.DATE_Y_LOCATION;
				}
			}
			// Returned only for values outside the enum.
			return -1;
		}

		protected override void SetTextRect(eTextType inType, SizeF inTextSize, ref Rectangle ioRectange)
		{
			switch(inType)
			{
				case eTextType.City:
				{
					// Width 120 and text 50 px wide give X 35; text wider than the control gives a
					// negative X.
					ioRectange.X = (this.Width - (int)inTextSize.Width)/2;
					ioRectange.Y = this.GetValue(eClockPanelValues.CITY_Y_LOCATION);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}

				case eTextType.Date:
				{
					ioRectange.X = (this.Width - (int)inTextSize.Width)/2;
					ioRectange.Y = this.GetValue(eClockPanelValues.DATE_Y_LOCATION);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}

				case eTextType.Time:
				{
					ioRectange.X = (this.Width - (int)inTextSize.Width)/2;
					ioRectange.Y = this.GetValue(eClockPanelValues.TIME_LABEL_Y_LOCATION);
					ioRectange.Width = (int)inTextSize.Width;
					ioRectange.Height = (int)inTextSize.Height;
					break;
				}
			}
		}
	} //class
} //namespace
