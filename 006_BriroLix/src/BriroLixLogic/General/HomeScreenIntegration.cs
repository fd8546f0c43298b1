/*
 * Writes a home city, its UTC offset, optional daylight-saving data and five weather entries as
 * values of one registry key under HKEY_LOCAL_MACHINE. It then calls SHOnPluginDataChange with the
 * plugin GUID so the home-screen plugin rereads the data.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Windows.Forms;

using OpenNETCF.Win32;

using BriroLixLogic.General;

namespace BriroLixLogic.General
{
	public class HomeScreenIntegration
	{
		#region Normal
		private UInt32 version = 1;
		private string applicationName = "WorldMate Wizard";
		private Guid pluginGUID = new Guid(0x4A2B5D8D, 0xA65A, 0x4ABE, 0xB1, 0x65, 0xF8, 0x46, 0x1B, 0x45, 0x66, 0xC4);
		[DllImport("aygshell.dll")]
		private static	extern UInt32 SHOnPluginDataChange(ref Guid pclsidPlugin);
		#endregion

		#region UpdateRegistry
		public void UpdateRegistry(string inCityName, int inGMT, DateTime inStartDstDate, DateTime inEndDstDate, int inDstChange,
			DateTime inWeatherUpdateDate, string[][] inWeatherData)
		{
			try
			{
				RegistryKey key = null;
				key = Registry.LocalMachine.CreateSubKey("Software\\FenroFen\\WorldMate\\Plugin");
				key.SetValue("Version", version);
				key.SetValue("Path", GlobalFunctions.AssemblyPath + "\\");
				key.SetValue("Application Name", applicationName);
				key.SetValue("Home City", inCityName);
				key.SetValue("Offset", inGMT);
				// new DateTime(1,1,1) equals DateTime.MinValue, so a default date skips the value,
				// and a value already in the key from an earlier call stays.
				if (inStartDstDate > new DateTime(1,1,1))
				{
					key.SetValue("DST Start", inStartDstDate.ToString("s"));
				}
				if (inEndDstDate > new DateTime(1,1,1))
				{
					key.SetValue("DST End", inEndDstDate.ToString("s"));
				}
				// Any negative change is treated as no DST change and is not written.
				if (inDstChange > -1)
				{
					key.SetValue("DST Change", inDstChange);
				}
				// The "s" format writes yyyy-MM-ddTHH:mm:ss with no time-zone part.
				key.SetValue("Weather Update Date", inWeatherUpdateDate.ToString("s"));
				// inWeatherData needs five rows of two strings each; a shorter array throws an
				// exception, which the catch discards after the earlier values are already
				// written.
				key.SetValue("Icon1", inWeatherData[0][0]);
				key.SetValue("Description1", inWeatherData[0][1]);
				key.SetValue("Icon2", inWeatherData[1][0]);
				key.SetValue("Description2", inWeatherData[1][1]);
				key.SetValue("Icon3", inWeatherData[2][0]);
				key.SetValue("Description3", inWeatherData[2][1]);
				key.SetValue("Icon4", inWeatherData[3][0]);
				key.SetValue("Description4", inWeatherData[3][1]);
				key.SetValue("Icon5", inWeatherData[4][0]);
				key.SetValue("Description5", inWeatherData[4][1]);
				key.Close();
				// Runs after Close, so every value is written before the plugin is told to reread
				// them.
				SHOnPluginDataChange(ref pluginGUID);
			}
			catch {}
		}
		#endregion
	}
}
