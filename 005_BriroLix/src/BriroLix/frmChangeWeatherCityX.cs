/*
 * An empty class with only a parameterless constructor; it holds no state and does nothing.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using ImageLabelControl;
using BriroLixLogic.Entities;
using BriroLixLogic.General;

namespace BriroLix
{
	/// <summary>
	/// Summary description for FrmChangeWeatherCityX.
	/// </summary>
	public class frmChangeWeatherCityX
	{
		public frmChangeWeatherCityX()
		{
		}
	}
}
