/*
 * An empty class whose only member is a constructor that does nothing.
 */
using System.Windows.Forms;
using ImageLabelControl;
using BriroLixLogic.General;

namespace BriroLix
{
	/// 
	/// Summary description for frmImageryWeather.
	/// 
	public class frmImageryWeatherX
	{
		public frmImageryWeatherX()
		{
		}
	}
}
