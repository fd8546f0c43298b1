/*
 * Holds the program's shared static state and helpers. Lists of cities, countries, states,
 * currencies, weather, conversion and clothing data are loaded lazily through GlobalXmlFunctions
 * or the resource manager, and every caller then receives the same ArrayList. The class also reads
 * and writes registry values, creates a device ID, and builds and sends subscription, weather, map
 * and flight-status requests through the DataExchange request classes. SetResourceManager must run
 * before any method that reads a resource string. Weather data goes from
 * BuildAndSendWeatherRequest through WeatherResponse into FixWeatherList, which rebuilds and saves
 * WeatherList; UpdateHomeScreen then turns that list and the first selected city into home-screen
 * registry data.
 */
using System;
using System.Windows.Forms;

namespace BriroLixLogic.General
{
    /// <summary>
    /// Apart from an empty public constructor and the nested interop types, every member is static,
    /// so all state here is shared process-wide and no instance is needed.
    /// </summary>
    public class GlobalFunctions
    {
        // For making creating items of statusBar
        private static int WM_SETREDRAW = 11;

        public static int NUM_OF_CITIES = 379;
        /// <summary>
        /// Number of decimal places GetCurrencyStringForCity keeps when it divides one currency
        /// rate by another; with 3, a ratio of 0.123456 is shown as 0.123.
        /// </summary>
        public static int DECIMAL_ROUND = 3;
        /// <summary>
        /// Selected cities handed out by GetSelectedCitiesArray. GetUpdatedWeatherFromSam reads
        /// entries 0 to 4, and UpdateHomeScreen uses entry 0 as the clock city. While it is empty,
        /// each getter call asks GlobalXmlFunctions.GetSelectedCities to load it again.
        /// </summary>
        public static System.Collections.ArrayList clocksCities = new System.Collections.ArrayList();
        public static BriroLixLogic.Entities.cityEntity worldMapCity = new BriroLixLogic.Entities.cityEntity();
        /// <summary>
        /// Starts empty, so the first GetCitiesArray call triggers ReadCities; the getter then
        /// returns this field as it stands, so the loaded cities only reach callers if they end up
        /// in this list.
        /// </summary>
        public static System.Collections.ArrayList Cities = new System.Collections.ArrayList();
        public static System.Drawing.Color Background_RGB = System.Drawing.Color.FromArgb(224, 246, 255);
        /// <summary>
        /// Weather entries kept in the same order as the codes sent by GetUpdatedWeatherFromSam.
        /// FixWeatherList replaces the whole list and reuses an old entry only when the code at the
        /// same index still matches.
        /// </summary>
        public static System.Collections.ArrayList WeatherList = new System.Collections.ArrayList();
        /// <summary>
        /// An empty value means no weather-form city is set, and GetUpdatedWeatherFromSam then
        /// sends a fixed fallback code as the sixth request code.
        /// </summary>
        public static string CurrentWeatherFormWeatherCode = "";
        /// <summary>
        /// Set to today's date in dd-MMM-yy form by ReadAllCurrenciesFromWeb after a non-empty
        /// download, passed by reference to ReadSelectedCurrencies, and saved by UpdateRates along
        /// with the selected currencies.
        /// </summary>
        public static string CurrenciesLastUpdateDate = "";
        public static string CurrenciesMainCurrencyValue = "";
        /// <summary>
        /// Folder of the executing assembly without a trailing separator, filled by
        /// getAssemblyPath; it stays empty until that method runs.
        /// </summary>
        public static string AssemblyPath = "";

        public static int DayStartHour = 7;
        public static int DayEndHour = 19;

        /// <summary>
        /// Null until the first GetGlobals call. Code in this class always goes through GetGlobals
        /// rather than this field, so the entity is created on first use.
        /// </summary>
        public static Entities.GlobalEntity Globals = null;

        public static System.Windows.Forms.Form currentDisplayedForm;
        /// <summary>
        /// GetUpdatedWeatherFromSam returns the server error text only while this is non-null; with
        /// no current form, an illegal-user response returns an empty string.
        /// </summary>
        public static System.Windows.Forms.Form currentForm = null;
        /// <summary>
        /// No initializer, so it stays null until GetSelectedCurrenciesArray loads it. Entry 0
        /// serves as the base currency in GetCurrencyStringForCity.
        /// </summary>
        public static System.Collections.ArrayList SelectedCurrencies;
        public static System.Collections.ArrayList Currencies;
        /// <summary>
        /// Created with five null slots rather than empty, so Count is 5 from the start and indexes
        /// 0 to 4 can be assigned directly without Add.
        /// </summary>
        public static System.Collections.ArrayList mMapsArray = new System.Collections.ArrayList(new object[5]);
        public static System.Collections.ArrayList CountriesArray;
        public static System.Collections.ArrayList StatesArray;

        public static System.Windows.Forms.Timer trialTimer = new System.Windows.Forms.Timer();

        public static int CurrentFoucusedServiceIndex = 0;

        /// <summary>
        /// Message sent to the focused window by SetFoucusedControlInputMode, with wParam 0 and an
        /// eInputModes value as lParam.
        /// </summary>
        public const uint EM_SETINPUTMODE = 0xDE;

        private const string SHIC_CLASS_DEFAULT = "";
        private const string SHIC_CLASS_EMAIL = "email";
        private const string SHIC_CLASS_URL = "url";
        private const string SHIC_CLASS_PHONE = "phone";
        private const string SHIC_CLASS_NAME = "name";

        /// <summary>
        /// Values passed unchanged, cast to uint, as the lParam of EM_SETINPUTMODE.
        /// </summary>
        public enum eInputModes
        {
            EIM_SPELL = 0,
            EIM_NUMBERS = 0x02,
            EIMF_SET_CAPSLOCK = 0x07
        }

        /// <summary>
        /// Set by getAssemblyPath; no other method in this class reads it.
        /// </summary>
        private static System.Reflection.Assembly appAssembly;

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Life cycles Functions:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Getters and Setters:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        public static void SetResourceManager(System.Resources.ResourceManager inResourceManager)
        {
            // Must run before GetResourceString or getClothingItems. Both call m_rm without a null
            // check and would throw NullReferenceException if it is unset.
            m_rm = inResourceManager;
        }

        public static System.Collections.ArrayList GetWeatherList()
        {
            // Reloads from XML whenever the list is null or empty, so if ReadWeatherXml yields no
            // entries, every later call reads the file again.
            if (WeatherList == null || WeatherList.Count == 0)
            {
                WeatherList = GlobalXmlFunctions.ReadWeatherXml();
            }

            return WeatherList;
        }

        public static Entities.GlobalEntity GetGlobals()
        {
            // The new entity is stored in Globals before ReadGlobalEntity runs, and the reader's
            // result is not used. Any loaded values can therefore reach callers only through this
            // same object.
            if (Globals == null)
            {
                Globals = new Entities.GlobalEntity();
                GlobalXmlFunctions.ReadGlobalEntity();
            }

            return Globals;
        }

        public static System.Collections.ArrayList GetCitiesArray()
        {
            if (Cities == null || Cities.Count == 0)
            {
                // Unlike GetWeatherList, nothing is assigned from the reader here; the Cities
                // field is returned as it stands after the call, and an empty result leads to
                // another read on the next call.
                GlobalXmlFunctions.ReadCities();
            }

            return Cities;
        }

        /****************************************************
    * Method of this function: GetCountriesArray
    ****************************************************/

        public static System.Collections.ArrayList GetCountriesArray()
        {
            if (CountriesArray == null || CountriesArray.Count == 0)
            {
                // As with cities, the field is returned after the reader runs, and it is reloaded
                // each time it is still null or empty.
                GlobalXmlFunctions.ReadCountries();
            }

            return CountriesArray;
        }

        public static System.Collections.ArrayList GetStatesArray()
        {
            if (StatesArray == null || StatesArray.Count == 0)
            {
                // Same pattern as GetCountriesArray, backed by the StatesArray field.
                GlobalXmlFunctions.ReadStates();
            }

            return StatesArray;
        }


        /****************************************************
    * Method of this function: GetSelectedCurrenciesArray
    ****************************************************/

        public static System.Collections.ArrayList GetSelectedCurrenciesArray()
        {
            if (SelectedCurrencies == null || SelectedCurrencies.Count == 0)
            {
                // ReadSelectedCurrencies receives the two currency fields by reference, so it can
                // overwrite CurrenciesLastUpdateDate and CurrenciesMainCurrencyValue during this
                // load.
                SelectedCurrencies = GlobalXmlFunctions.ReadSelectedCurrencies(ref CurrenciesLastUpdateDate, ref CurrenciesMainCurrencyValue);
            }

            return SelectedCurrencies;
        }

        /****************************************************
    * Method of this function: GetCurrenciesArray
    ****************************************************/

        public static System.Collections.ArrayList GetCurrenciesArray()
        {
            if (Currencies == null || Currencies.Count == 0)
            {
                // The result is assigned to Currencies, so a reader that returns an empty or null
                // list causes a reload on the next call.
                Currencies = GlobalXmlFunctions.ReadCurrencies();
            }

            return Currencies;
        }

        /****************************************************
    * Method of this function: GetSelectedCitiesArray
    ****************************************************/

        public static System.Collections.ArrayList GetSelectedCitiesArray()
        {
            if (clocksCities == null || clocksCities.Count == 0)
            {
                // The reader's return is ignored; clocksCities is returned as it stands
                // afterwards.
                GlobalXmlFunctions.GetSelectedCities();
            }

            return clocksCities;
        }

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // DataExchange Functions:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // get the saved value of the user last form
        public static int ShownNagAndStartLastUsedForm()
        {
            // Stays 0 when the registry value is absent or cannot be converted, because the catch
            // swallows both registry and Convert errors.
            int _resultId = 0;
            try
            {
                object val = GlobalFunctions.GetValFromRegistry("UserLastForm");
                if (val != null)
                {
                    _resultId = Convert.ToInt32(val);
                }
            }
            catch { }

            // Create the device id
            if (GlobalFunctions.GetGlobals().PrDeviceId == null ||
                GlobalFunctions.GetGlobals().PrDeviceId == "")
            {
                // The device ID is created only once. After it is saved, later calls see a
                // non-empty PrDeviceId in the globals and skip this block.
                string devId = "";
                try
                {
                    // Get the device id
                    devId = GetDeviceID();
                    // GetDeviceID returns null when KernelIoControl fails, and the time-based ID
                    // from GetRandomDeviceID is stored instead. In both branches WriteGlobalEntity
                    // saves the new ID at once.
                    if (devId != null)
                    {
                        GlobalFunctions.GetGlobals().PrDeviceId = devId;
                        GlobalXmlFunctions.WriteGlobalEntity();
                    }
                    else
                    {
                        devId = GetRandomDeviceID();
                        GlobalFunctions.GetGlobals().PrDeviceId = devId;
                        GlobalXmlFunctions.WriteGlobalEntity();
                    }
                }
                catch
                {
                    // Call the random function to give it another chance
                    devId = GetRandomDeviceID();
                    // Any exception from GetDeviceID or from the first write lands here, and a
                    // time-based ID is tried once more; an exception from this second write
                    // propagates to the caller.
                    GlobalFunctions.GetGlobals().PrDeviceId = devId;
                    GlobalXmlFunctions.WriteGlobalEntity();
                }
            }

            // Runs after the device ID is settled, so the splash window is dismissed only once
            // that startup work has finished.
            SendDestroyMessage();

            // return the value of the last form in use
            return _resultId;
        }

        /* GetUpdatedWeatherFromSam
         * Returns the server error string when the user is not legal,
         * "" otherwise
         */

        public static string GetUpdatedWeatherFromSam()
        {
            // starting with 4.0.0 we hard code clock .
            string clockCityCode;
            if (CurrentWeatherFormWeatherCode == "")
            {
                // Fallback code used when no weather-form city is set.
                clockCityCode = "AUXX0120";
            }
            else
            {
                clockCityCode = CurrentWeatherFormWeatherCode;
            }

            // At least five selected cities are required. Indexes 0 to 4 are read without a count
            // check, so a shorter list throws ArgumentOutOfRangeException.
            System.Collections.ArrayList arr = GetSelectedCitiesArray();

            // Six codes in a fixed order: the five selected cities, then the clock code.
            // FixWeatherList keeps this order, so WeatherList[i] lines up with cityCodes[i].
            string[] cityCodes = {((Entities.cityEntity)(arr[0])).PrCode,
                                     ((Entities.cityEntity)(arr[1])).PrCode,
                                     ((Entities.cityEntity)(arr[2])).PrCode,
                                     ((Entities.cityEntity)(arr[3])).PrCode,
                                     ((Entities.cityEntity)(arr[4])).PrCode,
                                  clockCityCode};

            // Shows the wait cursor while the request is built and sent; exceptions from building
            // or sending propagate out of this method.
            string response = BuildAndSendWeatherRequest(cityCodes);
            DataExchange.WeatherResponse weatherResponse = new DataExchange.WeatherResponse();
            weatherResponse.Parse(response);

            // A failed connection returns an empty string, which the caller cannot tell apart from
            // a good update; WeatherList is left untouched.
            if (!(weatherResponse.IsConnectionOK()))
            {

                return "";
            }
            else if (!(weatherResponse.IsUserLegal()))
            {
                // Any error code other than SUB_STATUS_ACTIVE sets the ShowNag registry value to
                // "true" before the error is returned.
                if (weatherResponse.PrErrorCode != DataExchange.eSamServerErrorCodes.SUB_STATUS_ACTIVE)
                {
                    // Make the next nag start paying attention the user
                    WriteToRegistry("ShowNag", "true");
                }

                if (currentForm != null)
                {
                    return weatherResponse.GetSamError();
                }
                return "";
            }
            else
            {
                /* Update the weather info */
                ShowSubscriptionServerMessages(weatherResponse.GetSamSubscriptionMessage());

                /*
                 * Cast this into the arraylist of the weather.
                 */
                if (weatherResponse.PrWeatherList.Count == 0)
                {
                    // An empty weather list in the response leaves the stored WeatherList as it
                    // was.
                    return "";
                }
                else if (weatherResponse.PrWeatherList.Count < cityCodes.Length)
                {
                    /* Just some missing data */
                    FixWeatherList(cityCodes, weatherResponse.PrWeatherList);
                }
                else
                {
                    // The partial case and the full case both go through FixWeatherList, which
                    // orders entries by cityCodes and fills gaps from older data. The list of
                    // missing codes it returns is not used here.
                    FixWeatherList(cityCodes, weatherResponse.PrWeatherList);
                }
            }

            return "";
        }

        public static string[] GetCityCodeFromSamByZip(string inZipCode)
        {
            /* One is the country, country code */
            /* Two in the City name */
            string[] retVal = {"ERROR", "ERROR"};
            // Returns a two-element array. On a no-connection response, element 0 holds that
            // message and element 1 stays "ERROR", so callers can detect a network failure by
            // comparing element 0 with the same resource string.
            try
            {
                System.Text.StringBuilder requestString = new System.Text.StringBuilder();
                DataExchange.BaseRequest baseRequest = new DataExchange.BaseRequest();

                // The zip code is appended directly to the server prefix, with no separator or
                // encoding in between.
                requestString.Append(baseRequest.PrUSZipCodeSever + inZipCode);

                baseRequest.PrRequestString = requestString.ToString();
                string response = baseRequest.SendQueryRequest();

                if (response != GetResourceString("strNoConnectionBaseRequestMessage"))
                {
                    DataExchange.BaseResponse baseResponse = new DataExchange.BaseResponse();
                    retVal = baseResponse.ParseFreeTextLocationName(response);
                }
                else
                {
                    retVal[0] = response;
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                // Exceptions are rethrown unchanged; errorMessage is only read.
                throw;
            }

            return retVal;
        }

        public static string[] GetCityCodeAndNameByfreeText(string inCountryWeatherCode, string inFreeText)
        {
            /* One is the country, city code */
            /* Two in the City name */
            string[] retVal = {"ERROR", "ERROR"};
            try
            {
                DataExchange.BaseRequest baseRequest = new DataExchange.BaseRequest();

                System.Text.StringBuilder requestString = new System.Text.StringBuilder();
                requestString.Append(baseRequest.PrLocationNameServer);
                // The country weather code and the free text are each wrapped in angle brackets,
                // so code XX and text paris become <XX><paris> after the server prefix.
                requestString.Append("<" + inCountryWeatherCode + "><" + inFreeText + ">");

                string request = requestString.ToString();
                baseRequest.PrRequestString = request;

                string response = baseRequest.SendQueryRequest();

                // Unlike the zip lookup, an empty response also counts as failure; element 0 then
                // holds the empty string.
                if ((response != GetResourceString("strNoConnectionBaseRequestMessage")) && (response.Length > 0))
                {
                    DataExchange.BaseResponse baseResponse = new DataExchange.BaseResponse();
                    retVal = baseResponse.ParseFreeTextLocationName(response);
                }
                else
                {
                    retVal[0] = response;
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                throw;
            }

            return retVal;
        }

        /****************************************************
    * Method of this function: SetFoucusedControlInputMode
    ****************************************************/

        public static void SetFoucusedControlInputMode(eInputModes inputMode)
        {
            // Acts on whichever window has focus at the moment of the call, so it has effect only
            // when called after the intended text box has received focus.
            System.IntPtr hWnd = GlobalFunctions.GetFocus();
            GlobalFunctions.SendMessage(hWnd, EM_SETINPUTMODE, 0, (uint)inputMode);
        }


        /****************************************************
    * Method of this function: DisableFoucusedControlAutoComplete
    ****************************************************/

        public static void DisableFoucusedControlAutoComplete()
        {
            System.IntPtr hWnd;
            hWnd = GlobalFunctions.GetFocus();
            try
            {
                int dwRet;
                // 0 turns each feature off; the same variable is passed by reference to both
                // calls.
                int dwOption = 0;

                // Auto-suggest and auto-correct are switched off in turn. Any exception, such as a
                // failure to load the native library, is swallowed, and the control keeps its
                // settings.
                dwRet = GlobalFunctions.SHSetInputContext(hWnd, SHIC_FEATURE.SHIC_FEATURE_AUTOSUGGEST, ref dwOption);
                dwRet = GlobalFunctions.SHSetInputContext(hWnd, SHIC_FEATURE.SHIC_FEATURE_AUTOCORRECT, ref dwOption);
            }
            catch { }
        }

        /****************************************************
    * Method of this function: HandleNumericTextBoxKeyPress
    ****************************************************/

        public static void HandleNumericTextBoxKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char aChar = e.KeyChar;

            // skip backspace key
            if (aChar == 8)
            {
                return;
            }

            // Letters are always rejected. Any other character, including digits, signs and
            // punctuation, is kept only if the current text with that character appended at the
            // end still parses as a double in the current culture. For example, 12 plus . gives
            // 12., which parses, but 12. plus another . gives 12.., which does not. A lone - does
            // not parse, so a leading minus is refused. The test always appends at the end,
            // wherever the caret is.
            if (char.IsLetter(aChar) == false)
            {
                TextBox mbTextBox = sender as TextBox;

                // When the sender is not a TextBox, non-letters pass without the parse check.
                if (mbTextBox != null)
                {
                    try
                    {
                        double.Parse(mbTextBox.Text + aChar.ToString());
                    }
                    catch
                    {
                        e.Handled = true;
                    }
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Programming Functions:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        /****************************************************
    * Method of this function: UpdateRates
    ****************************************************/

        public static bool UpdateRates(string BaseCurrencyValue, bool beSilent)
        {
            // An empty string from the download means failure: a warning is shown unless beSilent
            // is set, and false is returned.
            string CurrenciesText = GlobalFunctions.ReadAllCurrenciesFromWeb();
            if (CurrenciesText == "")
            {
                // Show the message
                if (!beSilent)
                {
                    MessageBox.Show(GlobalFunctions.GetResourceString("strConnectionToInternetFailed"), GlobalFunctions.GetResourceString("strWorldMateDesktopCompanion"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            // From the Currencies file, update the arraylist
            bool retVal = UpdateCurrenciesAndSelectedCurrenciesArrayLists(CurrenciesText);
            // The two XML files are rewritten only after both lists have been updated. The
            // selected list is saved with CurrenciesLastUpdateDate, which ReadAllCurrenciesFromWeb
            // has just set, and with the caller's base currency value.
            if (retVal == true)
            {
                GlobalXmlFunctions.WriteSelctedCurrencies(GlobalFunctions.GetSelectedCurrenciesArray(), CurrenciesLastUpdateDate, BaseCurrencyValue);
                GlobalXmlFunctions.WriteCurrencies(GlobalFunctions.GetCurrenciesArray());

                return true;
            }
            else
            {
                // A parse failure in the update step leaves memory partly updated but writes
                // nothing to disk.
                if (!beSilent)
                {
                    MessageBox.Show(GlobalFunctions.GetResourceString("strCurrencyUpdateFailed"), GlobalFunctions.GetResourceString("strWorldMateDesktopCompanion"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            return false;
        }

        // Returns a true IMAGE from the file,
        // when the CreateFromFile() bug results in a Bitmap copy.
        public static System.Drawing.Bitmap CreateBmp(String inFileName)
        {
            // Returns null when the file does not exist.
            System.Drawing.Bitmap theImage = null;
            if (System.IO.File.Exists(inFileName))
            {
                // Open the file:
                System.IO.FileStream fs =
                    new System.IO.FileStream(inFileName,
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read,
                        System.IO.FileShare.ReadWrite);

                // Create a byte array:
                byte[] bytes = new byte[fs.Length];
                // The whole file is read into memory and closed before the Bitmap is built from
                // the memory stream, so the Bitmap does not hold the file open.
                // FileShare.ReadWrite lets the read succeed while another handle has the file open
                // for writing.
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();

                System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes, 0, bytes.Length, false, true);

                theImage = new System.Drawing.Bitmap(ms);
                ms.Close();
            }
            return theImage;
        }

        /****************************************************
    * Method of this function: UpdateCurrenciesAndSelectedCurrenciesArrayLists
    ****************************************************/

        public static bool UpdateCurrenciesAndSelectedCurrenciesArrayLists(string CurrenciesText)
        {
            try
            {
                // Split with no arguments breaks on any whitespace, so the text is treated as a
                // whitespace-separated list of tokens like USD,1.0 EUR,0.75. Tokens without a
                // comma, including empty ones from repeated separators, are skipped.
                string[] CurrenciesArray = CurrenciesText.Split();

                for (int i = 0; i < CurrenciesArray.Length; i++)
                {
                    string CurrencyISOCode = "";
                    string CurrencyExchRate = "";

                    // split the next string into ISOCode and Rate
                    string[] CurrencyLine = CurrenciesArray[i].Split(',');
                    if (CurrencyLine.Length > 1)
                    {
                        CurrencyISOCode = CurrencyLine[0];
                        CurrencyExchRate = CurrencyLine[1];

                        // first update the currenciesAL list
                        System.Collections.ArrayList CurrenciesAL = GlobalFunctions.GetCurrenciesArray();

                        for (int j = 0; j < CurrenciesAL.Count; j++)
                        {
                            Entities.CurrencyEntity anEntity = ((Entities.CurrencyEntity)CurrenciesAL[j]);
                            if (anEntity.PrISOcode == CurrencyISOCode)
                            {
                                // Rates are parsed with the invariant culture, so the decimal
                                // separator is always a dot whatever the device settings. Every
                                // entity with a matching ISO code is updated, not only the first
                                // one.
                                double newRateDouble = Double.Parse(CurrencyExchRate, System.Globalization.NumberFormatInfo.InvariantInfo);
                                anEntity.PrRate = newRateDouble;
                            }
                        }

                        // and also update the Selected Currencies Arraylist
                        for (int j = 0; j < GlobalFunctions.GetSelectedCurrenciesArray().Count; j++)
                        {
                            Entities.CurrencyEntity anEntity = ((Entities.CurrencyEntity)GlobalFunctions.GetSelectedCurrenciesArray()[j]);

                            if (anEntity.PrISOcode == CurrencyISOCode)
                            {
                                double newRateDouble = Double.Parse(CurrencyExchRate, System.Globalization.NumberFormatInfo.InvariantInfo);
                                anEntity.PrRate = newRateDouble;
                            }
                        }
                    }
                }

                return true;
            }
            catch
            {

            }

            // Reached only when an exception ends the loop. Entities updated before the bad token
            // keep their new rates in memory.
            return false;
        }

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // UIntFunctions Functions:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        /****************************************************
    * Method of this function: ReadAllCurrenciesFromWeb
    ****************************************************/

        public static string ReadAllCurrenciesFromWeb()
        {
            string retVal = "";

            System.IO.Stream stream = null;
            System.IO.StreamReader reader = null;

            try
            {
                DataExchange.BaseRequest baseRequest = new DataExchange.BaseRequest();
                // The request string is the URL taken from resources, followed by a question mark.
                baseRequest.PrRequestString = GlobalFunctions.GetResourceString("CurrenciesContentURL") + "?";
                retVal = baseRequest.SendQueryRequest();

                // The date is set only for a non-empty response, so a failed fetch keeps the
                // previous update date.
                if (retVal != "")
                    GlobalFunctions.CurrenciesLastUpdateDate = DateTime.Now.ToString("dd-MMM-yy");
                return retVal;
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }

                // Any exception produces an empty string, which UpdateRates treats as a connection
                // failure.
                return "";
            }
        }

        public static string GetRandomDeviceID()
        {
            // Builds a numeric ID from the current local time, so two calls in the same second
            // give the same value.
            Int32 nRandomVal = 0;

            int nYear = DateTime.Now.Year;
            int nMonth = DateTime.Now.Month;
            int nDay = DateTime.Now.Day;
            int nHour = DateTime.Now.Hour;
            int nMinute = DateTime.Now.Minute;
            int nSecond = DateTime.Now.Second;

            // Make the variables as small as we can
            nYear = nYear % 10;

            // Mixed-radix packing using only the last digit of the year. For year digit 9, month
            // 3, day 15, 10:20:30: 9*12+3=111, *31+15=3456, *24+10=82954, *60+20=4977260,
            // *60+30=298635630. The largest possible value, 324172799, fits in Int32. The packing
            // assumes 31 days in every month.
            nRandomVal =
                ((((
                        nYear * 12 + nMonth) * 31 + nDay) * 24 +
                  nHour) * 60 + nMinute) * 60 + nSecond;
            return nRandomVal.ToString();
        }

        public static string GetDeviceID()
        {
            // Returns null when the native call fails; otherwise returns uppercase hex text of at
            // most 50 characters.
            byte[] buffer = new byte[256];
            int sizeOfBuffer = buffer.Length;
            int i = 0;

            // IOCTL_HAL_GET_DEVICEID is sent with no input; up to 256 bytes come back in buffer,
            // and i receives the byte count. The count is not checked before i is reused as the
            // loop index.
            bool result =
                KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0,
                    buffer, sizeOfBuffer, ref i);

            if (!result)
            {
                return null;
            }

            //Understand the structure
            int nSize = BitConverter.ToInt32(buffer, 4 * 1);
            int nDevID = BitConverter.ToInt32(buffer, 4 * 3);
            int nSzDevID = BitConverter.ToInt32(buffer, 4 * 4);

            System.Text.StringBuilder result_code = new System.Text.StringBuilder();
            // The fixed block becomes 20 hex characters: 8 from a 32-bit value at nSize and 4 from
            // each of the 16-bit values at nSize+4, +6 and +8.
            result_code.Append(String.Format("{0:X8}{1:X4}{2:X4}{3:X4}",
                BitConverter.ToInt32(buffer, nSize),
                BitConverter.ToInt16(buffer, nSize + 4),
                BitConverter.ToInt16(buffer, nSize + 6),
                BitConverter.ToInt16(buffer, nSize + 8)));

            // Each byte of the run adds two hex digits. Together with the 20-character prefix,
            // only the first 15 bytes of the run survive the 50-character cap below.
            for (i = nDevID; i < nDevID + nSzDevID; i++)
            {
                result_code.Append(String.Format("{0:X2}", buffer[i]));
            }

            string deviceID = result_code.ToString();
            if (deviceID.Length > 50)
            {
                deviceID = deviceID.Substring(0, 50);
            }
            return deviceID;
        }

        public static IntPtr GetHandle(Control ctl)
        {
            // Gets the native window handle by briefly capturing the mouse to the control and
            // asking which window holds the capture. Capture is released before the handle is
            // returned.
            ctl.Capture = true;
            IntPtr wnd = OpenNETCF.Win32.Win32Window.GetCapture();
            ctl.Capture = false;

            return wnd;
        }

        public static void EnableDisableUpdates(Control ctl, bool bDisable)
        {
            // Only list boxes and combo boxes are accepted; any other control throws
            // NotSupportedException before a handle is taken.
            if (!(ctl is System.Windows.Forms.ListBox)
                && !(ctl is System.Windows.Forms.ComboBox))
            {
                throw new NotSupportedException("Control must be either listbox or combobox");
            }

            IntPtr hWnd = GetHandle(ctl);

            // WM_SETREDRAW with wParam 0 stops the control from repainting, and 1 turns repainting
            // back on. A disable call must be followed by an enable call, or the control stays
            // unpainted.
            OpenNETCF.Win32.Win32Window.SendMessage(hWnd, WM_SETREDRAW, bDisable ? 0 : 1, 0);
        }


        /*********************************************
    * Methods of this function: waitCursor
    ********************************************/

        public static void WaitCursorOn()
        {
            // Shows the system cursor identified by 32514 (instance 0). WaitCursorOff clears it by
            // setting cursor 0, and the map and weather request builders below switch it off on
            // every exit path.
            SetCursor(LoadCursor(0, 32514));
        }

        public static void WaitCursorOff()
        {
            SetCursor(0);
        }


        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Imports from the WinMob library:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------

        // GetDeviceID
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern Boolean KernelIoControl(
            Int32 IoControlCode,
            IntPtr InputBuffer,
            Int32 InputBufferSize,
            Byte[] OutputBuffer,
            Int32 OutputBufferSize,
            ref Int32 BytesReturned);

        // Make hour glass in Position form when starting Clock
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern int LoadCursor(int Instance, int nCursorNum);
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern int SetCursor(int nCursorNum);


        // SMS
        [System.Runtime.InteropServices.DllImport("sms.dll")]
        private static extern System.IntPtr SmsGetPhoneNumber(System.IntPtr psmsaAddress);

        // Create Process for web browsing
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class ProcessInfo
        {
            /// <summary>
            /// Sequential layout, so the native CreateProcess fills these four fields in this order
            /// with the process and thread handles and their IDs.
            /// </summary>
            public System.IntPtr hProcess;
            public System.IntPtr hThread;
            public int ProcessId;
            public int ThreadId;
        }

        /// <summary>
        /// The startup information is passed as a raw byte array; CreateProc supplies 128 zero
        /// bytes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("CoreDll.DLL", SetLastError = true)]
        private extern static int CreateProcess(string imageName, string cmdLine, System.IntPtr lpProcessAttributes, System.IntPtr lpThreadAttributes, int boolInheritHandles, int dwCreationFlags, System.IntPtr lpEnvironment, System.IntPtr lpszCurrentDir, byte[] si, ProcessInfo pi);

        [System.Runtime.InteropServices.DllImport("CoreDll.dll")]
        private extern static int GetLastError();


        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern System.IntPtr GetFocus();

        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern int UpdateWindow(int hwnd);

        /// <summary>
        /// Two SendMessage overloads exist: this one takes an IntPtr handle and unsigned arguments,
        /// and the int overload below takes the int handle returned by FindWindow.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern
            int SendMessage(System.IntPtr hWnd, uint Message, uint wParam, uint lParam);
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        public static extern int SendMessage(int hWnd, int Message, int wParam, int lParam);

        // for Virtual Keyboard
        [FlagsAttribute()]
        private enum SHIC_FEATURE
        {
            SHIC_FEATURE_RESTOREDEFAULT = 0,   // no value is returned
            SHIC_FEATURE_AUTOCORRECT,   // bool - on or off
            SHIC_FEATURE_AUTOSUGGEST,   // bool - on or off
            SHIC_FEATURE_HAVETRAILER,   // bool - on or off
            SHIC_FEATURE_CLASS,   // a string expressing keyboard class
        }

        /// <summary>
        /// The string overload fits features that take text, such as SHIC_FEATURE_CLASS; the ref
        /// int overload below is the one used here to switch features off.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("aygshell")]
        private static extern int SHSetInputContext(
            System.IntPtr hwnd,
            SHIC_FEATURE dwFeature,
            string lpValue
            );

        [System.Runtime.InteropServices.DllImport("aygshell")]
        private static extern int SHSetInputContext(
            System.IntPtr hwnd,
            SHIC_FEATURE dwFeature,
            ref int lpValue
            );


        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Highlevel program:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------

        private static System.Resources.ResourceManager m_rm;

        /// <summary>
        /// Has no body; all members are static, so creating an instance sets up nothing.
        /// </summary>
        public GlobalFunctions()
        {

        }

        // 1. Get's the assembly path used in three instances (2 forms and 1 class)
        public static void getAssemblyPath()
        {
            // Takes the assembly's CodeBase URI, turns it into a local path and cuts off the file
            // name. For example, \Apps\Prog\Logic.dll becomes \Apps\Prog.
            appAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyPath = new Uri(appAssembly.GetName().CodeBase).LocalPath;

            // String parsing - remove the ending file name
            int nIndex = AssemblyPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // Removes everything from the last separator onward, so the stored folder has no
            // trailing separator. A path with no separator would make LastIndexOf return -1 and
            // Remove throw.
            AssemblyPath = AssemblyPath.Remove(nIndex, AssemblyPath.Length - nIndex);

            // GlobalXmlFunctions keeps its own copy, so it stays unchanged if AssemblyPath is
            // reassigned elsewhere.
            GlobalXmlFunctions.assemblyPath = AssemblyPath;
        }


        // get the time fomat
        public static string GetShortTimeFormat()
        {
            // Default 12-hour format used when the registry key has no values, when either value
            // is missing, or when anything throws.
            string timeFormat = "hh:mm tt";

            try
            {
                OpenNETCF.Win32.RegistryKey RK = null;
                object shortTime = null;
                object longTime = null;

                // CreateSubKey opens the key or creates it if absent, so a missing key yields zero
                // values and the default format.
                RK = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey(@"nls\overrides");

                if (RK.ValueCount > 0)
                {
                    shortTime = RK.GetValue("ITime");
                    longTime = RK.GetValue("ITLZr");
                    if (shortTime != null && longTime != null)
                    {
                        // Each value is read as an integer and counts as true when non-zero. The
                        // first one picks a 24-hour format and the second a leading zero on the
                        // hour: true/true gives HH:mm (07:05), true/false gives H:mm (7:05),
                        // false/true gives hh:mm tt (07:05 AM), and false/false gives h:mm tt
                        // (7:05 AM).
                        bool bIntShortTime = Convert.ToBoolean(Convert.ToInt32(shortTime));
                        bool bIntLongTime = Convert.ToBoolean(Convert.ToInt32(longTime));

                        if (bIntShortTime == true && bIntLongTime == true)
                        {
                            timeFormat = "HH:mm";
                        }
                        else if (bIntShortTime == true && bIntLongTime == false)
                        {
                            timeFormat = "H:mm";
                        }
                        else if (bIntShortTime == false && bIntLongTime == true)
                        {
                            timeFormat = "hh:mm tt";
                        }
                        else
                        { // just false,false:
                            timeFormat = "h:mm tt";
                        }
                    }
                }
                RK.Close();
            }
            catch { }

            return timeFormat;
        }

        public static string GetLongTimeFormat()
        {
            // Adds seconds by rewriting the minutes part, for example H:mm becomes H:mm:ss and
            // hh:mm tt becomes hh:mm:ss tt.
            string shortTime = GetShortTimeFormat();

            return shortTime.Replace(":mm", ":mm:ss");

        }


        public static string GetResourceString(string strName)
        {
            // Returns whatever the resource manager returns for the name, which can be null for an
            // unknown name; m_rm must already be set.
            return m_rm.GetString(strName);
        }


        /****************************************************
    * Method of this function: GetTimeforCity
    ****************************************************/

        public static System.DateTime GetTimeforCity(Entities.cityEntity inCityRow, System.DateTime inUTCNow)
        {
            // Starts from the UTC input. If the GMT value cannot be converted, the catch returns
            // this value unchanged.
            DateTime cityLocalTime = inUTCNow;

            try
            {
                // PrGMT may be fractional; for example 5.5 adds five and a half hours.
                double cityGMT = Convert.ToDouble(inCityRow.PrGMT);
                cityLocalTime = cityLocalTime.AddHours(cityGMT);
                bool cityIsDst = Convert.ToBoolean(inCityRow.PrIsDst);

                if (cityIsDst == true)
                {
                    // Start and end rules use the form GetDateTimeOfrelationalTime expects: week
                    // number (4 = last), day of week (0 = Sunday) and zero-based month.
                    int cityDSWeek = Convert.ToInt32(inCityRow.PrSWN);
                    int cityDSDay = Convert.ToInt32(inCityRow.PrSDN);
                    int cityDSMonth = Convert.ToInt32(inCityRow.PrSMN);
                    int cityDEWeek = Convert.ToInt32(inCityRow.PrEWN);
                    int cityDEDay = Convert.ToInt32(inCityRow.PrEDN);
                    int cityDEMonth = Convert.ToInt32(inCityRow.PrEMN);


                    // Keeps the standard-time value, so the end years below are based on it even
                    // after an hour has been added.
                    DateTime startdsttimeCorrect = cityLocalTime;

                    // An end month no later than the start month means the DST period crosses New
                    // Year. Two windows are therefore tested: start last year to end this year,
                    // then start this year to end next year. For start month 9 and end month 3
                    // (October to April), a February time falls in the first window and a November
                    // time in the second.
                    if (cityDEMonth <= cityDSMonth)
                    {
                        DateTime startdsttime = GetDateTimeOfrelationalTime(
                            cityDSWeek,
                            cityDSDay,
                            cityDSMonth,
                            cityLocalTime.Year - 1);

                        DateTime enddsttime = GetDateTimeOfrelationalTime(
                            cityDEWeek,
                            cityDEDay,
                            cityDEMonth,
                            startdsttimeCorrect.Year);

                        if (cityLocalTime >= startdsttime &&
                            cityLocalTime < enddsttime)
                        {
                            cityLocalTime = cityLocalTime.AddHours(1);
                        }

                        // The second window's start year comes from cityLocalTime, which may
                        // already include the hour added above.
                        startdsttime = GetDateTimeOfrelationalTime(
                            cityDSWeek,
                            cityDSDay,
                            cityDSMonth,
                            cityLocalTime.Year);

                        enddsttime = GetDateTimeOfrelationalTime(
                            cityDEWeek,
                            cityDEDay,
                            cityDEMonth,
                            startdsttimeCorrect.Year + 1);

                        if (cityLocalTime >= startdsttime &&
                            cityLocalTime < enddsttime)
                        {
                            cityLocalTime = cityLocalTime.AddHours(1);
                        }
                    }
                    else
                    {
                        // Start and end fall in the same year, so a single window is enough; a
                        // time inside it gets one extra hour.
                        DateTime startdsttime = GetDateTimeOfrelationalTime(
                            cityDSWeek,
                            cityDSDay,
                            cityDSMonth,
                            cityLocalTime.Year);

                        DateTime enddsttime = GetDateTimeOfrelationalTime(
                            cityDEWeek,
                            cityDEDay,
                            cityDEMonth,
                            startdsttimeCorrect.Year);

                        if (cityLocalTime >= startdsttime &&
                            cityLocalTime < enddsttime)
                        {
                            cityLocalTime = cityLocalTime.AddHours(1);
                        }
                    }
                }
            }
            catch { }

            // If a DST field fails to convert, the GMT offset already applied is kept and the DST
            // hour is skipped.
            return cityLocalTime;
        }


        /****************************************************
    * Method of this function: GetDateTimeOfrelationalTime
    ****************************************************/
        private enum eMONTH
        {
            /// <summary>
            /// Six rows are enough for any month: a 31-day month starting on Saturday spans six
            /// Sunday-to-Saturday rows (1, 2-8, 9-15, 16-22, 23-29, 30-31).
            /// </summary>
            WEEK_COUNT = 6, // Return val specific - Last week of the month
            DAYS_IN_WEEK = 7,
            MONTHS_IN_YEAR = 12
        };

        /// <summary>
        /// Finds the date of the Nth given weekday in a month, at midnight. inMonth is zero-based
        /// (0 is January, and 1 is added below), inDayOfWeak runs from 0 for Sunday to 6 for
        /// Saturday or is -1, and inWeekNum is a zero-based row of the month's calendar, with 4
        /// meaning the last occurrence.
        /// </summary>
        public static System.DateTime GetDateTimeOfrelationalTime(int inWeekNum, int inDayOfWeak,
            int inMonth, int inYear)
        {
            // This line sits outside the try block, so a month outside 0 to 11 or an invalid year
            // throws to the caller.
            DateTime startDateFirstDayTime = new DateTime(inYear, inMonth + 1, 1);
            DateTime resultTime = startDateFirstDayTime;

            // -1 requests the first day of the month without any weekday search.
            if (inDayOfWeak == -1) //display 1st day time by default
            {
                return resultTime;
            }

            try
            {
                // Rows are calendar weeks starting on Sunday, and columns are weekdays. Cells
                // before the 1st and after the last day stay 0, and 0 marks no date.
                int[,] monthDatesMatrix = new int[(int)eMONTH.WEEK_COUNT, (int)eMONTH.DAYS_IN_WEEK];
                int curDateNum = 1;

                // fill the weekday of the first day in the month
                // may start with any weekday
                int curWeekDayNum = (int)startDateFirstDayTime.DayOfWeek;

                int monthDaysCnt = DateTime.DaysInMonth(inYear, inMonth + 1);

                for (int curWeekNum = 0; curWeekNum < (int)eMONTH.WEEK_COUNT; curWeekNum++)
                {
                    // The first row starts at the weekday of the 1st, and later rows start at
                    // Sunday. For a 31-day month whose 1st is a Wednesday, row 0 columns 3 to 6
                    // hold 1 to 4, rows 1 to 3 hold 5 to 25, row 4 columns 0 to 5 hold 26 to 31,
                    // and everything else stays 0.
                    for (int cnt = curWeekDayNum; cnt < (int)eMONTH.DAYS_IN_WEEK; cnt++)
                    {
                        // fill if there is still date to fill
                        monthDatesMatrix[curWeekNum, cnt] = curDateNum;

                        if (curDateNum < monthDaysCnt)
                        {
                            ++curDateNum;
                        }
                        else
                        {
                            // -1 marks that the last day has been placed and stops both loops.
                            curDateNum = -1;
                            break;
                        }
                    }

                    // finished filling the month
                    if (curDateNum == -1)
                    {
                        break;
                    }

                    // new week from sunday
                    curWeekDayNum = 0;
                }

                int resultDateNum = 0;

                // inWeekNum == 4 -> special case - last week of this month
                if (inWeekNum == 4)
                {
                    bool bFound = true;

                    // the last week is not necessarly the 5th week
                    // start from the 5th week to decrease number gradualy until valid
                    inWeekNum = 5;
                    while (bFound)
                    {
                        if (inDayOfWeak >= 0 && inDayOfWeak < (int)eMONTH.DAYS_IN_WEEK
                            && inWeekNum >= 0 && inWeekNum < (int)eMONTH.WEEK_COUNT)
                        {
                            resultDateNum = monthDatesMatrix[inWeekNum, inDayOfWeak];
                        }
                        else
                        {
                            resultDateNum = 0;
                        }

                        if (resultDateNum == 0)
                        {
                            --inWeekNum;
                        }
                        else // found
                        {
                            bFound = false;
                        }
                    }
                }
                else
                {
                    // assume specificied week number exists
                    if (inDayOfWeak >= 0 && inDayOfWeak < (int)eMONTH.DAYS_IN_WEEK
                        && inWeekNum >= 0 && inWeekNum < (int)eMONTH.WEEK_COUNT)
                    {
                        // Direct lookup of the requested row and weekday.
                        resultDateNum = monthDatesMatrix[inWeekNum, inDayOfWeak];
                    }
                    else
                    {
                        resultDateNum = 0;
                    }

                    // does the number exist in the result
                    if (resultDateNum == 0)
                    {
                        // A 0 means that row lacks the weekday, which happens in row 0 before the
                        // 1st, so the next row is tried once. In the month above, week 0 Sunday is
                        // 0, so row 1 gives the 5th.
                        ++inWeekNum;

                        // next
                        if (inWeekNum < (int)eMONTH.WEEK_COUNT)
                        {
                            if (inDayOfWeak >= 0 && inDayOfWeak < (int)eMONTH.DAYS_IN_WEEK
                                && inWeekNum >= 0 && inWeekNum < (int)eMONTH.WEEK_COUNT)
                            {
                                resultDateNum = monthDatesMatrix[inWeekNum, inDayOfWeak];
                            }
                            else
                            {
                                resultDateNum = 0;
                            }
                        }
                    }
                }

                try
                {
                    // A day that does not fit the month is retried one week earlier. If
                    // resultDateNum is 0, both constructions fail and the outer catch keeps the
                    // 1st of the month.
                    resultTime = new DateTime(startDateFirstDayTime.Year, startDateFirstDayTime.Month, resultDateNum);
                }
                catch
                {
                    resultTime = new DateTime(startDateFirstDayTime.Year, startDateFirstDayTime.Month, (resultDateNum - 7));
                }


            }
            catch { }

            return resultTime;
        }

        /// <summary>
        /// Accepts only letters, digits, -, _, @ and dot, at most 255 characters, exactly one @
        /// that is neither first nor within the last three characters, no dot right after the @,
        /// and a final dot at least two places past the @. Value must not be null, because Length
        /// is read directly.
        /// </summary>
        public static bool ChkValidEmail(string Value)
        {
            /* Outside params */
            int maximumLength = 255;

            /* Inside params */
            int nIndex;

            // Obtain false
            if (Value == "" || Value.Length == 0)
            {
                return false;
            }

            char[] notAllowderChars ={' ', '\'', '\"'};

            if (Value.IndexOfAny(notAllowderChars) > -1)
            {
                return false;
            }

            if (Value.Length > maximumLength)
            {
                return false;
            }

            // Support unsufficient length, invalid chars
            if (System.Text.RegularExpressions.Regex.IsMatch(Value, @"^[-A-Za-z0-9_@.]+$") == false)
            {
                // The regular expression already excludes spaces and quotes, so after this point
                // only the position rules below remain.
                return false;
            }

            // For the dot behind the [@]
            nIndex = Value.IndexOf("@");
            // With no @ at all, IndexOf gives -1 and this test is skipped; the nIndex <= 0 test
            // below then rejects the address.
            if (nIndex + 1 >= Value.Length)
            {
                return false;
            }

            string firstAfterChar = Value.Substring(nIndex + 1, 1).ToString();

            if (firstAfterChar == ".")
            {
                return false;
            }

            // support at cond
            // first appearance
            if (nIndex <= 0 || nIndex >= (Value.Length - 3))
            {
                return false;
            }

            // Second appearance
            if (Value.IndexOf("@", nIndex + 1) >= 0)
            {
                return false;
            }

            // Address must have a dot	
            int lastIndexOfDot = Value.LastIndexOf(".");
            if (lastIndexOfDot < 0 || lastIndexOfDot <= nIndex + 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects only an empty string or one that contains a space, single quote or double quote;
        /// there is no length or character-class rule. A null value throws at IndexOfAny.
        /// </summary>
        public static bool ChkValidPassword(string Value)
        {
            // Obtain false
            if (Value == "")
                return false;

            char[] notAllowderChars ={' ', '\'', '\"'};

            if (Value.IndexOfAny(notAllowderChars) > -1)
                return false;

            return true;
        }

        // Returns true/false according to the rule defined by SAM team
        public static bool IsSubscriptionCodeValid(string inCode)
        {
            // An 11-character code is checked with a rolling hash over the first ten characters,
            // and the last character must be the matching letter. Any other length returns false,
            // and a null code throws.
            bool bRetval = false;
            const int MAGIC_PRIME = 67108863;

            if (inCode.Length == 11)
            {
                int nBuffer = 0;
                for (int i = 0; i < 10; ++i)
                {
                    // Each step computes nBuffer = (31 * nBuffer + char) mod 67108863. Since
                    // nBuffer stays below that modulus, 31 * nBuffer plus any char stays under
                    // Int32.MaxValue, so there is no overflow. Starting with 00: 48, then 31*48+48
                    // = 1536.
                    nBuffer = 31 * nBuffer + inCode[i];

                    // Modulo
                    nBuffer %= MAGIC_PRIME;
                }

                // Modulo
                nBuffer %= 26;

                // The remainder 0 to 25 must equal the last character minus 65, so 0 needs an
                // uppercase A and 25 a Z. Lowercase letters never match.
                if (nBuffer == inCode[10] - 65)
                {
                    bRetval = true;
                }
            }

            return bRetval;
        }

        // Free trial
        public static string BuildAndSendOnlineActivationRequest(string activationCode, string deviceID)
        {
            // Becomes the server response text; it stays "ERROR" only if sending throws, which is
            // rethrown anyway.
            string retVal = "ERROR";

            DataExchange.OnlineActivationRequest freeTrialRequest = new DataExchange.OnlineActivationRequest();

            try
            {
                string protocol = freeTrialRequest.PrDataExchangeProtocolVersion;
                string opCode = DataExchange.OnlineActivationRequest.PrOpCode;
                string devID = deviceID;
                string activCode = activationCode;
                string inKey = DataExchange.OnlineActivationRequest.PrInKey;
                string agent = GlobalFunctions.GetGlobals().PrAgent;
                string defaultLanguageCode = GetResourceString("SAM_LANG_CODE");

                // The subscription section carries the protocol version, operation code, device
                // ID, activation code, key and agent, with the three trailing fields left empty.
                freeTrialRequest.SubscriptionRequest_Section(
                    protocol,
                    opCode,
                    devID,
                    activCode,
                    inKey,
                    agent,
                    "", "", "");

                freeTrialRequest.Content_Section(
                    defaultLanguageCode);

                // Credentials come from the globals entity in scrambled and hashed form, so
                // GetGlobals must be able to load that entity.
                freeTrialRequest.UserNameAndPassword_Section(
                    GlobalFunctions.GetGlobals().ScrambleUserName(),
                    GlobalFunctions.GetGlobals().HashPassword());
            }
            catch
            {
                // Building and sending are in separate try blocks that both rethrow, so callers
                // see the original exception from either stage.
                throw;
            }

            try
            {
                retVal = freeTrialRequest.SendQueryRequest();
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        public static string BuildAndSendExtendEvaluationRequest(string deviceID)
        {
            string retVal = "ERROR";

            DataExchange.OnlineActivationRequest extendTrialRequest = new DataExchange.OnlineActivationRequest();

            try
            {
                string protocol = extendTrialRequest.PrDataExchangeProtocolVersion;
                string opCode = DataExchange.OnlineActivationRequest.PrOpCode;
                string devID = deviceID;
                // The same operation as online activation, but sent with an empty activation code.
                string activCode = "";
                string inKey = DataExchange.OnlineActivationRequest.PrInKey;
                string agent = GlobalFunctions.GetGlobals().PrAgent;
                string defaultLanguageCode = GetResourceString("SAM_LANG_CODE");

                extendTrialRequest.SubscriptionRequest_Section(
                    protocol,
                    opCode,
                    devID,
                    activCode,
                    inKey,
                    agent,
                    "", "", "");

                extendTrialRequest.Content_Section(
                    defaultLanguageCode);

                extendTrialRequest.UserNameAndPassword_Section(
                    GlobalFunctions.GetGlobals().ScrambleUserName(),
                    GlobalFunctions.GetGlobals().HashPassword());

                // The extend flag is added after every section has been built, so it ends up at
                // the end of the request string.
                extendTrialRequest.PrRequestString += @"&oaextend=1";
            }
            catch
            {
                throw;
            }

            try
            {
                retVal = extendTrialRequest.SendQueryRequest();

                // An empty response is turned into the no-connection resource message, so callers
                // can check for that one string.
                if (retVal == "")
                {
                    retVal = GetResourceString("strNoConnectionBaseRequestMessage");
                }
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        public static System.Collections.ArrayList FixWeatherList(string[] weatherIDs, System.Collections.ArrayList responseWeatherList)
        {
            // retVal becomes the new WeatherList, and AreIDsMisssingArr, which is returned, lists
            // the requested codes that the response lacked.
            System.Collections.ArrayList retVal = new System.Collections.ArrayList();
            System.Collections.ArrayList AreIDsMisssingArr = new System.Collections.ArrayList();

            for (int i = 0; i < weatherIDs.Length; ++i)
            {
                int temp = -1;
                for (int j = 0; j < responseWeatherList.Count; ++j)
                {
                    // The inner loop does not stop at a match, so if the response has the same
                    // code twice, the later entry wins.
                    if (((Entities.WeatherEntity)responseWeatherList[j]).PrWeatherCode == weatherIDs[i])
                    {
                        temp = j;
                    }
                }
                if (temp == -1)
                {
                    AreIDsMisssingArr.Add(weatherIDs[i]);

                    // A code missing from the response reuses the old entry only if the old list
                    // has an entry at the same index with the same code; for example, old list
                    // [A,B], request [A,C], missing C at index 1 does not reuse B.
                    if (WeatherList != null &&
                        WeatherList.Count > i &&
                        ((Entities.WeatherEntity)WeatherList[i]).PrWeatherCode == weatherIDs[i])
                    {
                        // Use the older data from the older array.
                        retVal.Add(WeatherList[i]);
                    }
                    else
                    {
                        // If there is no usable old data, an empty entity carrying just the code
                        // keeps the positions aligned with weatherIDs.
                        Entities.WeatherEntity w = new Entities.WeatherEntity();
                        w.PrWeatherCode = weatherIDs[i];
                        retVal.Add(w);
                    }
                }
                else
                {
                    retVal.Add(responseWeatherList[temp]);
                }
            }

            // The shared list is replaced and written to XML right away, so the file always
            // matches the last merge.
            WeatherList = retVal;
            GlobalXmlFunctions.WriteWeatherXml();

            return AreIDsMisssingArr;
        }

        // Send the map, catch no connection gently and return a string
        public static string BuildAndSendMapWeatherRequest(string inCountryCode,
            string inStateCode,
            string inMapType,
            string inNumOfMaps)
        {
            // The wait cursor is shown for the whole build and send, and each exit path switches
            // it off.
            WaitCursorOn();
            string retVal = "ERROR";

            DataExchange.WeatherMapRequest mapWeatherRequest = new DataExchange.WeatherMapRequest();

            try
            {
                string protocol = mapWeatherRequest.PrDataExchangeProtocolVersion;
                string countryCode = inCountryCode;
                string stateCode = inStateCode;
                string opCode = DataExchange.WeatherMapRequest.PrOpCode;
                string mapType = inMapType;
                string devID = GlobalFunctions.GetGlobals().PrDeviceId;
                string actCode = GlobalFunctions.GetGlobals().PrActivationCode;
                string inKey = DataExchange.WeatherMapRequest.PrKey;
                string agent = GlobalFunctions.GetGlobals().PrAgent;
                string mn = "";
                string mv = "";
                string samLang = GetResourceString("SAM_LANG_CODE");
                string weatherID = "";

                mapWeatherRequest.SubscriptionRequest_Section(
                    protocol,
                    opCode,
                    devID,
                    actCode,
                    inKey,
                    agent,
                    mn, DataExchange.WeatherMapRequest.PrSvc, mv);

                // Content section with version "1.00", the country and state codes, map type and
                // map count; the weather ID and the remaining optional fields are empty strings.
                mapWeatherRequest.Content_Section("1.00",
                    countryCode, stateCode, weatherID,
                    mapType, inNumOfMaps, "", "",
                    "","",
                    samLang);

                mapWeatherRequest.UserNameAndPassword_Section(
                    GlobalFunctions.GetGlobals().ScrambleUserName(),
                    GlobalFunctions.GetGlobals().HashPassword());
            }
            catch
            {
                WaitCursorOff();
                throw;
            }

            try
            {
                retVal = mapWeatherRequest.SendQueryRequest();
            }
            catch
            {
                WaitCursorOff();
                throw;
            }

            WaitCursorOff();

            return retVal;
        }

        /* Send the request for updating weather
         * and return the server response
         */

        public static string BuildAndSendWeatherRequest(string[] inWeatherCodes)
        {
            // Starts at empty rather than "ERROR"; exceptions are rethrown after the cursor is
            // reset, so a caller sees either the response text or an exception.
            WaitCursorOn();
            string retVal = "";

            DataExchange.WeatherRequest weatherRequest = new DataExchange.WeatherRequest();

            try
            {
                string protocol = weatherRequest.PrDataExchangeProtocolVersion;
                string opCode = DataExchange.WeatherRequest.PrOpCode;
                string devID = GlobalFunctions.GetGlobals().PrDeviceId;
                string actCode = GlobalFunctions.GetGlobals().PrActivationCode;
                string inKey = DataExchange.WeatherRequest.PrKey;
                string agent = GlobalFunctions.GetGlobals().PrAgent;
                string mn = "";
                string mv = "";
                string samLang = GetResourceString("SAM_LANG_CODE");

                weatherRequest.SubscriptionRequest_Section(
                    protocol,
                    opCode,
                    devID,
                    actCode,
                    inKey,
                    agent,
                    mn, DataExchange.WeatherRequest.PrSvc, mv);

                // In this request the credentials section is added before the content section,
                // unlike the map and flight-status requests.
                weatherRequest.UserNameAndPassword_Section(
                    GlobalFunctions.GetGlobals().ScrambleUserName(),
                    GlobalFunctions.GetGlobals().HashPassword());

                // Content: request version, the weather codes in the caller's order, and the fixed
                // options "long", "T", the language code and "none".
                weatherRequest.Content_Section(
                    DataExchange.WeatherRequest.PrVersion,
                    inWeatherCodes,
                    "long",
                    "T",
                    samLang,
                    "none");
            }
            catch
            {
                WaitCursorOff();
                throw;
            }

            try
            {
                retVal = weatherRequest.SendQueryRequest();
            }
            catch
            {
                WaitCursorOff();
                throw;
            }

            WaitCursorOff();

            return retVal;
        }

        // Catch no connection gently and return a string
        public static string BuildAndSendFlightStatusRequest(string inAirline,
            string inFlightNum,
            string InDate)
        {
            // Unlike the map and weather requests, no wait cursor is shown here.
            string retVal = "ERROR";

            DataExchange.FlightStatusRequest flightStatusRequest = new DataExchange.FlightStatusRequest();

            try
            {
                string protocol = flightStatusRequest.PrDataExchangeProtocolVersion;
                string opCode = DataExchange.FlightStatusRequest.PrOpCode;
                string devID = GlobalFunctions.GetGlobals().PrDeviceId;
                string actCode = GlobalFunctions.GetGlobals().PrActivationCode;
                string inKey = DataExchange.FlightStatusRequest.PrKey;
                string agent = GlobalFunctions.GetGlobals().PrAgent;
                string mn = "";
                string mv = "";
                string samLang = GetResourceString("SAM_LANG_CODE");

                flightStatusRequest.SubscriptionRequest_Section(
                    protocol,
                    opCode,
                    devID,
                    actCode,
                    inKey,
                    agent,
                    mn, DataExchange.FlightStatusRequest.PrSvc, mv);

                // This request also carries a map-request section filled from fixed
                // FlightStatusRequest values.
                flightStatusRequest.MapRequest_Section(
                    DataExchange.FlightStatusRequest.PrMpv,
                    DataExchange.FlightStatusRequest.PrMn,
                    DataExchange.FlightStatusRequest.PrMv);

                // The content section adds the airline, flight number, date as given by the
                // caller, and the CL token held in the globals.
                flightStatusRequest.Content_Section(
                    inAirline,
                    inFlightNum,
                    InDate,
                    GlobalFunctions.GetGlobals().PrCLtoken,
                    samLang);

                flightStatusRequest.UserNameAndPassword_Section(
                    GlobalFunctions.GetGlobals().ScrambleUserName(),
                    GlobalFunctions.GetGlobals().HashPassword());
            }
            catch
            {
                throw;
            }

            try
            {
                // Send the query request
                retVal = flightStatusRequest.SendQueryRequest();
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Device Functions:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        /****************************************************
    * Method of this function: GetCurrencyStringForCity
    ****************************************************/

        public static string GetCurrencyStringForCity(Entities.cityEntity inCity)
        {
            // Returns an empty string when no currency lists the city's country code.
            string cityCountry = inCity.PrCountryCode;

            //Find the iso code for the country.
            System.Collections.ArrayList currenciesCodeNameArr = GlobalFunctions.GetCurrenciesArray();
            System.Collections.ArrayList selectedCurrenciesCodeArr = GlobalFunctions.GetSelectedCurrenciesArray();

            Entities.CurrencyEntity currency = null;

            // The first currency whose country code matches wins; later currencies for the same
            // country are never considered.
            for (int i = 0; i < currenciesCodeNameArr.Count; ++i)
            {
                if (cityCountry == ((Entities.CurrencyEntity)currenciesCodeNameArr[i]).PrCountryCode)
                {
                    currency = (Entities.CurrencyEntity)currenciesCodeNameArr[i];
                    break;
                }
            }

            if (currency == null)
            {
                return "";
            }

            /* Get the base currency to compare against */

            Entities.CurrencyEntity baseCurrency = (Entities.CurrencyEntity)selectedCurrenciesCodeArr[0];

            // The rates share a common reference, so their quotient is the cross rate. For
            // example, city rate 150 and base rate 1.2 give 125, shown as 1 AAA = 125 BBB with the
            // base code first. A base rate of 0 gives infinity, not an exception.
            double aValue = System.Math.Round(currency.PrRate / baseCurrency.PrRate, DECIMAL_ROUND);

            return "1 " + baseCurrency.PrISOcode + " = " + aValue.ToString() + " " + currency.PrISOcode;
        }

        /****************************************************
    * Method of this function: GetTruncatedText
    ****************************************************/

        public static string GetTruncatedText(
            int inMaxLengthInPixels,
            string inText,
            System.Drawing.Font inFont)
        {
            // Returns the text unchanged if it already fits or if anything throws.
            string retVal = inText;

            try
            {
                // A 1x1 bitmap gives a Graphics object only for measuring; nothing is drawn.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1, 1);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);

                System.Drawing.SizeF tempSize = g.MeasureString(inText, inFont);

                // Check the length in pixels
                int wid = (int)tempSize.Width;

                if (wid > inMaxLengthInPixels)
                {
                    // inMaxLengthInPixels is a maximum
                    string tempVal = null;

                    // Characters are added one at a time and measured after each step, so the cost
                    // grows with the square of the text length.
                    for (int i = 0; i < inText.Length; ++i)
                    {
                        tempVal += inText.Substring(i, 1);

                        System.Drawing.SizeF tempSize1 = g.MeasureString(tempVal, inFont);
                        // Once the prefix reaches the limit, the last four characters are cut and
                        // ... is appended. If that happens within the first three characters,
                        // Remove throws and the catch returns the original text.
                        int wid1 = (int)tempSize1.Width;

                        // We have Gone beyond the limit:
                        if (wid1 >= inMaxLengthInPixels)
                        {
                            // Cut:
                            tempVal = tempVal.Remove(tempVal.Length - 4, 4);

                            // Add a suffix - Text Box Style
                            tempVal += "...";

                            // Done.
                            retVal = tempVal;
                            break;
                        }
                    }
                }
                // Disposing happens only on the normal path.
                g.Dispose();
                bmp.Dispose();
            }
            catch { }

            return retVal;
        }


        /****************************************************
    * Method of this function: GetTruncatedText
    ****************************************************/

        public static string GetTruncatedText(string inText, int inMaxLength)
        {
            string retVal = inText;

            // Counts characters, not pixels. With inMaxLength 10, abcdefghijklmn (14) loses 7
            // characters from index 7 and becomes abcdefg... (10 characters). An inMaxLength below
            // 3 makes Remove throw.
            if (retVal != null && retVal.Length > inMaxLength)
            {
                retVal = retVal.Remove(inMaxLength - 3, retVal.Length - (inMaxLength - 3));
                retVal += "...";
            }

            return retVal;
        }


        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Writers:
        // -----------------------------------------------------
        // Readers:
        // -----------------------------------------------------
        /*-----------------------------------------------------*/

        public static void WriteToRegistry(string inName, string inVal)
        {
            // Values are stored under HKEY_LOCAL_MACHINE. CreateSubKey creates the key if needed,
            // so writing never fails for lack of a key.
            string keypath = @"Software\FenroFen\WorldMate";

            OpenNETCF.Win32.RegistryKey RK = null;

            RK = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey(keypath);
            RK.SetValue(inName, inVal);
            RK.Close();
        }

        public static object GetValFromRegistry(string inName)
        {
            string keypath = @"Software\FenroFen\WorldMate";

            OpenNETCF.Win32.RegistryKey RK = null;

            RK = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey(keypath);
            // Returns null when the name is absent; the caller converts the value. CreateSubKey
            // also creates the key if it is missing.
            object val = RK.GetValue(inName, null);
            RK.Close();
            return val;
        }

        // Write the user's last seen form entity 
        public static void WriteUserLastFormToRegistry(int formID)
        {
            OpenNETCF.Win32.RegistryKey RK = null;
            RK = OpenNETCF.Win32.Registry.LocalMachine.CreateSubKey(@"Software\FenroFen\WorldMate");

            // Stored as an integer, which ShownNagAndStartLastUsedForm reads back through
            // Convert.ToInt32.
            RK.SetValue("UserLastForm", formID);
        }

        private static int FILE_DEVICE_HAL = 0x00000101;
        private static int FILE_ANY_ACCESS = 0;
        private static int METHOD_BUFFERED = 0;

        /// <summary>
        /// Built from the shown constants: 0x101 shifted left 16 gives 0x01010000, the access bits
        /// add 0, and 84 is ORed in unshifted, so the value is 0x01010054.
        /// </summary>
        private static int IOCTL_HAL_GET_DEVICEID =
                  ((FILE_DEVICE_HAL) << 16) |
                  ((FILE_ANY_ACCESS) << 14) |
                     (84) |
                 ((METHOD_BUFFERED));

        /// <summary>
        /// Custom message sent by SendDestroyMessage; wParam and lParam are both 0.
        /// </summary>
        private static int USER_MESSAGE_SPLASH_DESTROY = 0x0404;

        // The structure for the GPRS initialization
        public struct PhoneAddress
        {
            public int AddressType;
            public string Address;
        }

        /// <summary>
        /// Sends to the splashscreen a message to kill itself
        /// </summary>
        public static void SendDestroyMessage()
        {
            // Looks up the window only by its title. If no window has that title, FindWindow
            // returns 0 and nothing is sent.
            int hwnd = FindWindow(null, "WorldMate");

            if (hwnd != 0)
            {
                SendMessage(hwnd, USER_MESSAGE_SPLASH_DESTROY, 0, 0);
            }
        }

        public static void UpdateHomeScreen()
        {
            // GetWeatherList may load from XML; weatherArr is the shared list, not a copy.
            System.Collections.ArrayList weatherArr = GetWeatherList();

            // Defaults to today's date at midnight. It is replaced by the last-update day of the
            // first weather entry when that entry is used.
            DateTime weatherUpdateDate = new DateTime(
                DateTime.Today.Year,
                DateTime.Today.Month,
                DateTime.Today.Day,
                00, 00, 00);

            // Arr is zero filled
            HomeScreen.HomeScreenIntegration homeScreen = new HomeScreen.HomeScreenIntegration();
            // Five rows of [icon file name, temperature text]. All five stay null unless one of
            // the branches below fills them.
            string[][] homeScreenWeatherArr = new string[5][] {new string[2], new string[2],
                                                     new string[2], new string[2], new string[2]};

            try
            {
                // With no weather at all, every row shows the no-weather icon and *:*, so the home
                // screen still gets five complete rows.
                if (weatherArr == null || weatherArr.Count == 0)
                {
                    for (int i = 0; i < 5; ++i)
                    {
                        homeScreenWeatherArr[i][0] = GlobalWeatherFunctions.NO_WEATHER_ICON.ToString() + "small.gif";
                        homeScreenWeatherArr[i][1] = "*:*";
                    }
                }
                else if (weatherArr.Count > 0 &&
                         ((Entities.WeatherEntity)weatherArr[0]).PrWeatherCode !=
                         ((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrCode)
                {
                    // The first weather entry belongs to a different city than the first selected
                    // city, so the data is treated as stale and placeholders are shown.
                    for (int i = 0; i < 5; ++i)
                    {
                        homeScreenWeatherArr[i][0] = GlobalWeatherFunctions.NO_WEATHER_ICON.ToString() + "small.gif";
                        homeScreenWeatherArr[i][1] = "*:*";
                    }
                }
                else
                {
                    // Only the first weather entry, the first selected city, feeds the home
                    // screen; its forecast days fill the rows in order.
                    Entities.WeatherEntity calledWheatherEntity = (Entities.WeatherEntity)weatherArr[0];

                    weatherUpdateDate = new DateTime(
                        calledWheatherEntity.PrUserLastUpdate.Year,
                        calledWheatherEntity.PrUserLastUpdate.Month,
                        calledWheatherEntity.PrUserLastUpdate.Day,
                        00, 00, 00);

                    for (int i = 0; i < calledWheatherEntity.PrForecast.Count; ++i)
                    {
                        Entities.ForecastInformationEntity forecastInformationRow = (Entities.ForecastInformationEntity)calledWheatherEntity.PrForecast[i];

                        // get gif to use
                        int GifNum = GlobalWeatherFunctions.NO_WEATHER_ICON;

                        // The day sky code is preferred. An empty or * day code falls back to the
                        // night code, and a code that fails to convert leaves the no-weather icon.
                        if (forecastInformationRow.PrDaySkyCode != "" && forecastInformationRow.PrDaySkyCode != "*")
                        {
                            try
                            {
                                GifNum = GlobalWeatherFunctions.GetGifNumFromSkyCode(Convert.ToInt32(forecastInformationRow.PrDaySkyCode));
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                GifNum = GlobalWeatherFunctions.GetGifNumFromSkyCode(Convert.ToInt32(forecastInformationRow.PrNightSkyCode));
                            }
                            catch { }
                        }
                        // The icon file name is the gif number followed by small.gif; for example,
                        // 12 gives 12small.gif.
                        homeScreenWeatherArr[i][0] = GifNum.ToString() + "small.gif";

                        // Temperature
                        string tempLowText = GlobalWeatherFunctions.GetTemperatureText(forecastInformationRow.PrNightLowTemp,
                            false, false);
                        string tempHighText = GlobalWeatherFunctions.GetTemperatureText(forecastInformationRow.PrDayHighTemp,
                            false, false);

                        // High and low texts are joined by a colon, the same shape as the *:*
                        // placeholder.
                        homeScreenWeatherArr[i][1] = tempHighText + @":" + tempLowText;
                    }
                }
                DateTime cityLocalTime = DateTime.UtcNow;
                double clockGMT;
                bool clockIsDst;

                // Derived from the regular clock (with DST)
                clockGMT = Convert.ToDouble(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrGMT);
                // The same GMT-plus-offset start as GetTimeforCity, applied to the first selected
                // city.
                cityLocalTime = cityLocalTime.AddHours(clockGMT);
                clockIsDst = Convert.ToBoolean(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrIsDst);

                // DateTime(1,1,1) serves as the no-DST value for both bounds when the city has no
                // DST.
                DateTime startDSTTime = new DateTime(1, 1, 1); // Null
                DateTime endDSTTime = new DateTime(1, 1, 1); // Null

                // -1 is sent when the city has no DST and 60 minutes when it does.
                int dstOffset = -1;

                // Use it only when the Clock city is choosen
                if (clockIsDst)
                {
                    dstOffset = 60;

                    int cityDSWeek = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrSWN);
                    int cityDSDay = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrSDN);
                    int cityDSMonth = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrSMN);
                    int cityDEWeek = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrEWN);
                    int cityDEDay = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrEDN);
                    int cityDEMonth = Convert.ToInt32(((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrEMN);

                    DateTime startdsttimeCorrect = cityLocalTime;

                    // When the end month is not after the start month, DST crosses New Year, so
                    // the end bound is placed in the following year. For example, start month 9
                    // and end month 3 of this year give an April end date in the next year.
                    if (cityDEMonth <= cityDSMonth)
                    {
                        startdsttimeCorrect = startdsttimeCorrect.AddYears(1);
                    }

                    // If the list hasn't got the clock city on top - it uses the "now "date
                    startDSTTime = GetDateTimeOfrelationalTime(
                        cityDSWeek,
                        cityDSDay,
                        cityDSMonth,
                        cityLocalTime.Year);

                    endDSTTime = GetDateTimeOfrelationalTime(
                        cityDEWeek,
                        cityDEDay,
                        cityDEMonth,
                        startdsttimeCorrect.Year);
                }

                // The GMT offset is sent in minutes, so 5.5 becomes 330. Any exception in this
                // block is swallowed and the registry is not updated.
                homeScreen.UpdateRegistry(
                    ((Entities.cityEntity)GetSelectedCitiesArray()[0]).PrName,
                    Convert.ToInt32(clockGMT * 60),
                    startDSTTime, endDSTTime, dstOffset,
                    weatherUpdateDate,
                    homeScreenWeatherArr);
            }
            catch { }
            finally
            {
                homeScreen = null;
                homeScreenWeatherArr = null;
            }
        }

        public static void LoadWebPage(string InURL)
        {
            // Any failure to start the process is reported as a general Exception with no native
            // error code.
            if (!CreateProc("iexplore.exe", InURL, null))
            {
                throw new Exception("Could not launch IE");
            }
        }

        public static bool CreateProc(string ExeName, string CmdLine, ProcessInfo pi)
        {
            // A null pi is replaced by a local instance, so callers who pass null cannot see the
            // handles and IDs.
            if (pi == null)
            {
                pi = new ProcessInfo();
            }
            byte[] startupInfo = new byte[128];

            int bstat = CreateProcess(ExeName, CmdLine, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, startupInfo, pi);

            // The native call returns non-zero on success, so 0 maps to false.
            return !(bstat == 0);
        }

        /* Converter */
        private static System.Collections.ArrayList conversionEntities = null;
        private static System.Collections.ArrayList conversionCategories = null;

        /// <summary>
        /// Returns null until getConversionCategories has loaded the entities. Types are returned
        /// in file order, and that order gives the indexes used by EvaluateMeasurementsItem.
        /// </summary>
        public static System.Collections.ArrayList getConcreetConversionTypes(string conversionCategory)
        {
            if (conversionEntities == null)
            {
                return null;
            }

            // The capacity is only a size hint, and the list grows as needed.
            System.Collections.ArrayList categories = new System.Collections.ArrayList(conversionEntities.Count / 5);

            string concreetType;
            foreach (Entities.ConversionEntity entity in conversionEntities)
            {
                if (conversionCategory == entity.PrCategory)
                {
                    concreetType = entity.PrConcreetType;
                    categories.Add(concreetType);
                }
            }

            return categories;
        }
        /// <summary>
        /// proccessing conversionEntities values to create  
        /// </summary>
        /// <returns>ArrayList of categories</returns>
        public static System.Collections.ArrayList getConversionCategories()
        {
            // The entities and the distinct categories are loaded together on the first call and
            // cached; later calls return the same list.
            if (conversionCategories == null)
            {
                conversionEntities = GlobalXmlFunctions.ReadConversionItems();
                conversionCategories = new System.Collections.ArrayList(conversionEntities.Count / 5);
                string category;
                foreach (Entities.ConversionEntity entity in conversionEntities)
                {
                    category = entity.PrCategory;
                    // Categories keep first-seen order, and duplicates are skipped by a linear
                    // IndexOf, so the position of each category depends on the file order.
                    if (conversionCategories.IndexOf(category) < 0)
                    {
                        conversionCategories.Add(category);
                    }
                }
            }

            return conversionCategories;
        }
        /// <summary>
        /// evaluate measurements items based on it from 'conversionEntities' tree data structure
        /// and passed parameters
        /// </summary>
        /// <param name="category"></param>
        /// <param name="indexFrom"></param>
        /// <param name="indexTo"></param>
        /// <param name="fromValue"></param>
        /// <returns></returns>
        public static double EvaluateMeasurementsItem(string category, int indexFrom, int indexTo, double fromValue)
        {
            // 0 is returned when nothing is loaded yet or when either index has no matching
            // entity, so a real result of 0 looks the same as a failure.
            double result = 0;
            if (conversionEntities == null)
            {
                return result;
            }
            if (conversionCategories == null)
            {
                return result;
            }

            Entities.ConversionEntity fromEntity = null;
            int j = 0;

            // Finding measurement item by its 'category' and 'indexFrom'
            foreach (Entities.ConversionEntity entity in conversionEntities)
            {
                // j counts only the entities in the requested category, so indexFrom is a position
                // within that category, matching getConcreetConversionTypes.
                if (category == entity.PrCategory)
                {
                    if (indexFrom == j)
                    {
                        fromEntity = entity;
                        break;
                    }
                    ++j;
                }
            }

            // now finding measurement item by its 'category' and 'indexTo'
            Entities.ConversionEntity toEntity = null;
            j = 0;
            foreach (Entities.ConversionEntity entity in conversionEntities)
            {
                if (category == entity.PrCategory)
                {
                    if (indexTo == j)
                    {
                        toEntity = entity;
                        break;
                    }
                    ++j;
                }
            }
            if (fromEntity == null || toEntity == null)
            {
                return result;
            }
            else
            {
                // Same index on both sides returns the input without any arithmetic.
                if (indexFrom == indexTo)
                {
                    return fromValue;
                }
            }

            // Temperature case - specific
            if (conversionCategories.IndexOf(category) == conversionCategories.Count - 1)
            { // Last index stands for temperature
                // Index 0 is Celsius, 1 Fahrenheit and 2 Kelvin. Any other target index falls to
                // the else branch, and an unknown source index returns 0.
                switch (indexFrom)
                {
                    case 0: // celcius
                        if (indexTo == 1)
                        {
                            // For example, 100 Celsius gives 100*1.8+32 = 212 Fahrenheit, or
                            // 373.15 Kelvin.
                            result = fromValue * 1.8 + 32;
                        }
                        else
                        {
                            result = fromValue + 273.15;
                        }
                        break;
                    case 1: // farenheight
                        if (indexTo == 0)
                        {
                            result = (fromValue - 32) * 5 / 9;
                        }
                        else
                        {
                            result = (((fromValue - 32) * 5) / 9 + 273.15);
                        }
                        break;

                    case 2: // kelvin
                        if (indexTo == 0)
                        {
                            result = fromValue - 273.15;
                        }
                        else
                        {
                            result = (fromValue - 273.15) * 1.8 + 32;
                        }
                        break;
                }

                return result;
            }

            double fromEntityVal = fromEntity.PrRate;
            double toEntityVal = toEntity.PrRate;
            // The rates share a common unit, so the value is scaled by to/from. With a from rate
            // of 1 and a to rate of 3.28, 2 gives 6.56. A from rate of 0 gives infinity.
            result = fromValue * toEntityVal / fromEntityVal;

            return result;
        }

        /* Clothing */

        private static System.Collections.ArrayList mClothingEntities = null;
        private static System.Collections.ArrayList mClothingCategories = null;

        static public System.Collections.ArrayList getClothingItems()
        {
            // Twelve resource entries are read in this order; each one becomes one ClothingEntity
            // in the result.
            string[] resArr ={ // resource names in the order of the array
				"IDS_CLOTHING_ROW1",
				"IDS_CLOTHING_ROW2",
				"IDS_CLOTHING_ROW3",
				"IDS_CLOTHING_ROW4",
				"IDS_CLOTHING_ROW5",
				"IDS_CLOTHING_ROW6",
				"IDS_CLOTHING_ROW7",
				"IDS_CLOTHING_ROW8",
				"IDS_CLOTHING_ROW9",
				"IDS_CLOTHING_ROW10",
				"IDS_CLOTHING_ROW11",
				"IDS_CLOTHING_ROW12"
							 };

            // Line breaks and ^ separate the fields, so CR and LF produce empty pieces, which the
            // loop below skips.
            char[] seperators ={'\r', '\n', '^'}; // depends on the resources file

            System.Collections.ArrayList result = new System.Collections.ArrayList(10);
            string resName;
            string resVal;
            string[] resValArr;
            Entities.ClothingEntity entity;
            int i;

            foreach (string aName in resArr)
            {
                resName = aName;
                resVal = m_rm.GetString(resName);
                if (resName.Length > 0)
                {
                    // The first piece goes to the ClothingEntity constructor; every later
                    // non-empty piece must look like country,row.
                    resValArr = resVal.Split(seperators); // split the resources string by the seperators
                    entity = new BriroLixLogic.Entities.ClothingEntity(resValArr[0]); // first value is the concreet type
                    result.Add(entity);
                    for (i = 1; i < resValArr.Length; i++)
                    {
                        if (resValArr[i].Length > 0)
                        {
                            // Pieces without a comma, or with the comma first, are ignored. For
                            // XX,abc, XX goes to PrCountries and abc to AddClothingRow.
                            int clidx = resValArr[i].IndexOf(',');

                            if (clidx > 0)
                            {
                                entity.PrCountries.Add(resValArr[i].Substring(0, clidx));
                                entity.AddClothingRow(resValArr[i].Substring(clidx + 1));
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static System.Collections.ArrayList getClothingCategories()
        {
            // Loads the clothing entities and their distinct categories on the first call only, in
            // first-seen order.
            if (mClothingCategories == null)
            {
                mClothingEntities = getClothingItems();
                mClothingCategories = new System.Collections.ArrayList(3);
                string category;
                foreach (Entities.ClothingEntity entity in mClothingEntities)
                {
                    category = entity.PrCategory;
                    if (mClothingCategories.IndexOf(category) < 0)
                    {
                        mClothingCategories.Add(category);
                    }
                }
            }

            return mClothingCategories;
        }

        public static System.Collections.ArrayList getClothingSubCategories(string category)
        {
            // Returns null until getClothingCategories has run, since that method also loads
            // mClothingEntities.
            if (mClothingCategories == null)
            {
                return null;
            }
            System.Collections.ArrayList subCategories = new System.Collections.ArrayList(10);
            string subCategory;
            // Subcategories come in resource order and are not de-duplicated.
            foreach (Entities.ClothingEntity entity in mClothingEntities)
            {
                if (category == entity.PrCategory)
                {
                    subCategory = entity.PrSubCategory;
                    subCategories.Add(subCategory);
                }
            }
            return subCategories;
        }

        public static Entities.ClothingEntity getClothingEntity(string category, string subCategory)
        {
            // Returns null when nothing is loaded or when no entity matches both the category and
            // the subcategory.
            if (mClothingEntities == null)
            {
                return null;
            }
            foreach (Entities.ClothingEntity entity in mClothingEntities)
            {
                if (category == entity.PrCategory && subCategory == entity.PrSubCategory)
                {
                    return entity;
                }
            }
            return null;
        }

        // --------------------------
        // Convert
        // --------------------------

        public static BriroLixLogic.Entities.CountryEntity GetCountryByISOCode(string inCountryCode)
        {
            // Linear search that returns the first country with the code, or null; it may trigger
            // the lazy country load.
            System.Collections.ArrayList countriesArr = GetCountriesArray();

            foreach (Entities.CountryEntity country in countriesArr)
            {
                if (inCountryCode == country.PrISOCode)
                {
                    return country;
                }
            }

            return null;
        }

        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------
        // Getters and setters:
        // -----------------------------------------------------
        // -----------------------------------------------------
        // -----------------------------------------------------

        public static bool AutoUpdate(int choice)
        {
            // The choice is stored only in the in-memory globals entity; nothing here writes it to
            // disk.
            GlobalFunctions.GetGlobals().PrAutoUpdate = choice;
            string fullPath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            // Keeps everything up to and including the last backslash of CodeBase, so the updater
            // name is appended to the assembly's folder.
            int ix = fullPath.LastIndexOf("\\") + 1;
            string autoUpdaterPath = fullPath.Remove(ix, fullPath.Length - ix);
            autoUpdaterPath = autoUpdaterPath + "WMAutoUpdater.exe";

            // Returns false when the updater process cannot be started.
            return CreateProc(autoUpdaterPath, null, null);
        }

        public static void ShowSubscriptionServerMessages(DataExchange.OnlineActivationResponse inResponse)
        {
            // Shows one information box for each message that is non-null and does not start with
            // a NUL character; the boxes appear one after another.
            string[] textMessages = inResponse.GetSAMtextualMessages();

            if (textMessages.Length > 0)
            {
                for (int i = 0; i < textMessages.Length; ++i)
                {
                    if (textMessages[i] != null &&
                        textMessages[i].ToString()[0] != 0)
                    {
                        MessageBox.Show(textMessages[i].ToString(),
                            GetResourceString("strWorldMate"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        public static void ShowSubscriptionServerMessages(string inMessage)
        {
            // Null, empty and NUL-led messages are skipped, so an empty server message shows
            // nothing.
            if (inMessage != null &&
                inMessage.Length > 0 &&
                inMessage[0] != 0)
            {
                MessageBox.Show(inMessage,
                    GetResourceString("strWorldMate"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1);
            }
        }
    }
}
