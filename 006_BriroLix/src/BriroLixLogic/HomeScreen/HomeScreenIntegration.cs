using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms;

using OpenNETCF.Win32;

using BriroLixLogic.General;

namespace BriroLixLogic.HomeScreen {
    /// <summary>
    /// Places this program's plugin into the current home screen layout file and publishes the
    /// plugin's data under its registry key.
    /// </summary>
    public class HomeScreenIntegration {

		////////////////////////////////////////////////////////////////////////
		// API
		////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// This function is used as a notification that plugin-specific data has changed.
		/// Its equivalent in C++ is something like this:
		/// UINT SHOnPluginDataChange(const _PLUGIN_GUID* pclsidPlugin);
		/// </summary>
		/// <param name="pclsidPlugin">Ref. to GUID.</param>
		[DllImport("aygshell.dll")]
		private static extern UInt32 SHOnPluginDataChange(ref Guid pclsidPlugin);
		
		/// <summary>
		/// Note: This method works only for a subfolders that are not redirected.
		/// </summary>
		/// <param name="hwndOwner">Not used.</param>
		/// <param name="lpszPath">A reference to the buffer allocated by the caller to receive the path of the special folder.</param>
		/// <param name="nFolder">CSIDL value of the folder. For a list, see http://msdn.microsoft.com/library/en-us/shellcc/platform/shell/reference/functions/shgetfolderlocation.asp </param>
		/// <param name="fCreate">Unused.</param>
		[DllImport("coredll.dll")]
		private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, StringBuilder lpszPath, int nFolder, bool fCreate);

		/// <summary>
		/// The GetDesktopWindow function returns a handle to the desktop window.
		/// </summary>
		/// <returns>Returns a handle to the desktop window. The desktop window covers the screen and is the window onto which all icons and all windows are painted.</returns>
		[DllImport("coredll.dll")]
		public extern static IntPtr GetDesktopWindow();

		/// <summary>
		/// // The SendMessage function sends the specified message to a window or windows. It calls the window procedure for the specified window and does not return until the window procedure has processed the message.
		/// </summary>
		/// <param name="hWnd">Handle to the window whose window procedure is to receive the message. If this parameter is HWND_BROADCAST ((HWND)0xffff), the message is sent to all top-level windows in the system, including disabled or invisible unowned windows, overlapped windows, and pop-up windows; but the message is not sent to child windows. Message sending is subject to UIPI. The thread of a process can send messages only to message queues of threads in processes of lesser or equal integrity level.</param>
		/// <param name="Message">Specifies the message to be sent.</param>
		/// <param name="wParam">Specifies additional message-specific information.</param>
		/// <param name="lParam">Specifies additional message-specific information.</param>
		/// <returns>The return value specifies the result of the message processing; it depends on the message sent.</returns>
		[DllImport("coredll.dll")]
		public extern static int SendMessage(IntPtr hWnd, int Message, int wParam, int lParam);

		////////////////////////////////////////////////////////////////////////
		// Data members
		////////////////////////////////////////////////////////////////////////

		static string kMainLayoutName			= Path.DirectorySeparatorChar + "main_layout.lmh";	// File names must be valid only on Windows Platform.
		static string kSecondaryLayout			= Path.DirectorySeparatorChar + "_secondary.lmh";
		const int WM_WININICHANGE = 0x1A; //26 dec

		//Thhe GUID that identifies our plugin
		static Guid kMelteRexPluginGUID		= new Guid("{3D13F573-279E-4b35-9C44-F1A88B6971E2}");// 3D13F573-279E-4b35-9C44-F1A88B6971E2
		//Data that adds the plugin to the homescreen
			
		static string pluginTitle				= "BriroLix";
		/// <summary>
		/// The GUID is braced and uppercase. The layout regexes match case-insensitively, so the
		/// lowercase form from Guid.ToString still finds this entry.
		/// </summary>
		static string pluginText				= "<plugin clsid=\"{" + kMelteRexPluginGUID.ToString().ToUpper() + "}\" name=\"BriroLix\"></plugin>\r\n";
		
		UInt32 version							= 1;
		string applicationName					= "BriroLix.exe";

		/// <summary>
		/// Shared by all callers. It is replaced with a fresh instance on every
		/// SetHomescreenPosition call.
		/// </summary>
		static HomeScreenLayout	mLayout = null;

		public HomeScreenIntegration() {
		}

		private static string GetCurrentHomeScreenLayout() {
			string layoutPath = null;
			try {
				// CreateSubKey creates Home if it is absent, so a missing Scheme value yields null
				// instead of an exception.
				RegistryKey currentUserKey	= Registry.CurrentUser.CreateSubKey(@"ControlPanel\Home");
				layoutPath					= (string)currentUserKey.GetValue("Scheme", null);
				currentUserKey.Close();
			}
			catch 
			{
				// Exception handling
			}			
			// Null when the value is missing or not a string, or when the registry access throws.
			return layoutPath;
		}

		/// <summary>
		/// GetHomeLayoutFolder Returns the home screen layout folder.
		/// The string looks similar to: \Application Data\Home
		/// </summary>
		/// <returns>Returns the home screen layout folder.</returns>
		private static string GetHomeLayoutFolder() {
			// 260 is MAX_PATH, the buffer size the native call expects.
			int nStringBuilderCapacity					= 260;
			int folderLocation							= 0x1A;	//CSIDL_APPDATA, *Special Folder Locations 
			StringBuilder returned_path					= new StringBuilder(nStringBuilderCapacity);

			try 
			{
				SHGetSpecialFolderPath(System.IntPtr.Zero, returned_path, folderLocation, false);
			}
			catch(Exception) 
			{
				// Used only when the native call throws, for example when its entry point cannot
				// be found.
				return @"\Application Data\Home";
			}
			// For example, "\Application Data" becomes "\Application Data\Home".
			return returned_path.ToString() + Path.DirectorySeparatorChar + "Home";
		}

		private static string GetPathOfMainLayout() {
			string strHomeLayoutFolder					= HomeScreenIntegration.GetHomeLayoutFolder();
			// For example, "\Application Data\Home\main_layout.lmh".
			return (strHomeLayoutFolder + kMainLayoutName);
		}

		private static string GetPathOfSecondaryLayout() {
			string strHomeLayoutFolder					= HomeScreenIntegration.GetHomeLayoutFolder();
			return (strHomeLayoutFolder + kSecondaryLayout);
		}

		private static void SetCurrentHomeScreenLayout(string inFileName) {
			try 
			{
				RegistryKey currentUserKey	= Registry.CurrentUser.CreateSubKey(@"ControlPanel\Home");
				currentUserKey.SetValue("Scheme", inFileName);
				// Flushed before the notification so the shell reads the new Scheme, not the old
				// one.
				currentUserKey.Flush();
				currentUserKey.Close();

				IntPtr windowHandle = HomeScreenIntegration.GetDesktopWindow();
				if(windowHandle != System.IntPtr.Zero) {
					HomeScreenIntegration.SendMessage(windowHandle, HomeScreenIntegration.WM_WININICHANGE, 0, 0);
				}
			}
			catch	// Exception handling
			{} 
		}

		/// <summary>
		/// Removes any existing entry and inserts it at position when position is above zero. The
		/// shell is then switched to the edited copy. Every exit path turns the wait cursor off.
		/// </summary>
		public static bool SetHomescreenPosition(int position) {
			GlobalFunctions.WaitCursorOn();
			try {
				mLayout								= new HomeScreenLayout();

				string layoutPath					= GetCurrentHomeScreenLayout();
				if(layoutPath == null) {
					GlobalFunctions.WaitCursorOff();
					return false;
				}				
				if(mLayout.LoadLayout(layoutPath)) {
					string plugin					= mLayout.FindPlugin(kMelteRexPluginGUID);
					if(plugin != "") {
						mLayout.RemovePlugin(kMelteRexPluginGUID);
					}

					// Zero or a negative value only removes the plugin.
					if(position > 0) {						
						mLayout.InsertPlugin(kMelteRexPluginGUID, position, pluginText);
					}
					
					mLayout.ReplaceTitle(pluginTitle);

					string mainLayoutPath			= GetPathOfMainLayout();
					string secondaryLayoutPath		= GetPathOfSecondaryLayout();
					bool retVal						= false;
					string saveLayoutPath			= null;

					// The active file is not written first. The edited layout goes to the other
					// file, which then becomes current. The comparison is case-sensitive, so a
					// Scheme path that differs only in case is treated as the secondary file.
					if(String.Compare(layoutPath, mainLayoutPath) == 0) {
						saveLayoutPath				= secondaryLayoutPath;

						mLayout.SaveLayout(saveLayoutPath);						
						SetCurrentHomeScreenLayout(saveLayoutPath);

						mLayout.ReplaceBadTitle(pluginTitle);
						// The return value reflects only this second save. The save of the
						// now-current file is not checked.
						retVal						= mLayout.SaveLayout(mainLayoutPath);
					}
					else {
						saveLayoutPath				= mainLayoutPath;

						mLayout.SaveLayout(saveLayoutPath);						
						SetCurrentHomeScreenLayout(saveLayoutPath);

						mLayout.ReplaceBadTitle(pluginTitle);
						retVal						= mLayout.SaveLayout(secondaryLayoutPath);
					}

					GlobalFunctions.WaitCursorOff();
					return retVal;
				}
			}
			catch(Exception eException) 
			{
				MessageBox.Show(eException.Message);
			}
			GlobalFunctions.WaitCursorOff();
			return false;
		}


		/// <summary>
		/// inWeatherData must hold at least five rows of two entries. Otherwise the exception is
		/// swallowed after the earlier values are written, and SHOnPluginDataChange is skipped.
		/// </summary>
		public void UpdateRegistry(string inCityName,int inGMT,DateTime inStartDstDate,DateTime inEndDstDate,int inDstChange, DateTime inWeatherUpdateDate, string[][] inWeatherData) {
			try {
				RegistryKey subKey					= null;
				string strPath						= @"Software\FenroFen\MelteRex\Plugin";
				
				subKey								= Registry.LocalMachine.CreateSubKey(strPath);
				subKey.SetValue("Version", version);
				subKey.SetValue("Path", GlobalFunctions.AssemblyPath + @"\");
				subKey.SetValue("Application Name", applicationName);

				subKey.SetValue("Home City", inCityName);
				subKey.SetValue("Offset", inGMT);
				// new DateTime(1,1,1) equals DateTime.MinValue and marks the date as not set. An
				// unset date leaves any stored value in place.
				if(inStartDstDate > new DateTime(1,1,1)) {
					// "s" gives the sortable form yyyy-MM-ddTHH:mm:ss.
					subKey.SetValue("DST Start", inStartDstDate.ToString("s"));
				}
				if(inEndDstDate > new DateTime(1,1,1)) {
					subKey.SetValue("DST End", inEndDstDate.ToString("s"));
				}
				// A negative value means no change is known and the stored value is kept.
				if(inDstChange > -1) {
					subKey.SetValue("DST Change", inDstChange);
				}
				subKey.SetValue("Weather Update Date", inWeatherUpdateDate.ToString("s"));
				subKey.SetValue("Icon1", inWeatherData[0][0]);
				subKey.SetValue("Description1", inWeatherData[0][1]);
				subKey.SetValue("Icon2", inWeatherData[1][0]);
				subKey.SetValue("Description2", inWeatherData[1][1]);
				subKey.SetValue("Icon3", inWeatherData[2][0]);
				subKey.SetValue("Description3", inWeatherData[2][1]);
				subKey.SetValue("Icon4", inWeatherData[3][0]);
				subKey.SetValue("Description4", inWeatherData[3][1]);
				subKey.SetValue("Icon5", inWeatherData[4][0]);
				subKey.SetValue("Description5", inWeatherData[4][1]);

				subKey.Close();

				// Sent after Close so the plugin reads the completed set of values.
				SHOnPluginDataChange(ref kMelteRexPluginGUID);
			}
			catch	// Exception handling
			{}
		}
	}
}
