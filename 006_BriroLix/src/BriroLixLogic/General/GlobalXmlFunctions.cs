/*
 * Saves the application's settings and cached data as XML files under assemblyPath and loads them
 * back. Each data area has a reader, and usually a writer, that agree on element and attribute
 * names. Writers build a whole document with XmlTextWriter (UTF-8, indented by four spaces) from
 * entity objects or GlobalFunctions state. Readers stream the file with XmlTextReader, switch on
 * each node's name and copy attributes into new entities, then either return an ArrayList (null on
 * failure) or fill static members of GlobalFunctions. Most errors are caught and ignored;
 * GetSelectedCities and ReadCountries show the message in a MessageBox. assemblyPath must be set
 * before any call, since every file path is built from it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;


using BriroLixLogic.Entities;
using BriroLixLogic.DataExchange;


namespace BriroLixLogic.General
{
	/// <summary>
	/// Static helper class: every method and field in use is static, and the public constructor
	/// does nothing, so callers use the type name directly.
	/// </summary>
	public class GlobalXmlFunctions
	{
        #region Consts

        /// <summary>
        /// File holding the user's clock cities and world map city. UpdateSelectedCitiesXml writes
        /// it and GetSelectedCities reads it, both through GetLocalizedPath.
        /// </summary>
        private const string SelectedCityXmlName = "SelectedCities.xml";
        #endregion

        #region Members
        /// <summary>
        /// Reader shared by ReadCities and ReadConversionItems. Each call assigns a fresh reader
        /// here at its start, so calls to those two methods must not overlap, or one would read or
        /// close the other's reader.
        /// </summary>
        private static XmlTextReader mTextReader = null;
		#endregion

		#region Enums
		/// <summary>
		/// Positions of the fields inside a carrier string split on '^' in WriteAirlines. Code is
		/// element 0 and Name is element 1.
		/// </summary>
		private enum eCarrierFormat
		{
			Code = 0,
			Name
		}

        /// <summary>
        /// Names written to and compared against the "tab" attribute of a City element through
        /// ToString. Renaming a member changes the stored text, and cities already saved under the
        /// old name stop matching. Only Clocks and WorldMap are used in this class.
        /// </summary>
        private enum eTabs
        {
            Clocks = 0,
            WorldMap,
            Weather,
            Currencies,
            FlightStatus
        }

		#endregion

		/// <summary>
		/// Base folder for every data file. With the default empty string, Path.Combine("",
		/// "Cities.xml") yields just "Cities.xml", which the file APIs resolve against the
		/// process's current directory.
		/// </summary>
		public static string assemblyPath = "";
		/// <summary>
		/// On-disk file names, combined with assemblyPath when used. Changing a literal makes the
		/// code look for a different file, so data saved under the old name is no longer found.
		/// </summary>
		static string GlobalEntityXmlName = "GlobalEntity.xml";
		static string CitiesXmlName = "Cities.xml";
		static string AirlinesXmlName = "Airlines.xml";
		static string RecentFlightStatusQueriesXmlName = "RecentFlightStatusQueries.xml";
		static string LastFlightStatusXmlName = "LastFlightStatus.xml";
		static string CurrenciesXmlName = "Currencies.xml";
		static string SelectedCurrenciesXmlName = "SelectedCurrencies.xml";
		static string WeatherXmlName = "Weather.xml";
		static string CountriesXmlName = "Countries.xml";
		static string StatesXmlName = "States.xml";
		static string WeatherMoreInfoName = "WeatherMoreInfo.xml";
		static string MeasurementsXMLName = "Mesurements.xml";

		public static bool mIsChangesCityRequestBeforeFullList = false;
		public static System.Threading.Mutex mutex = new System.Threading.Mutex();


		#region Constructors
		public GlobalXmlFunctions()
		{
		}
		#endregion
		#region Methods

		/// <summary>
		/// Builds the full path of a data file by joining assemblyPath and the given name. Used for
		/// cities, currencies, countries, states and measurements.
		/// </summary>
		public static string GetLocalizedPath(string inFileName)
		{
			return System.IO.Path.Combine(assemblyPath, inFileName);
		}

		/// <summary>
		/// Same combination as GetLocalizedPath, so both currently point into the same folder. Used
		/// for the global entity, airlines, recent queries, last flight status, weather and weather
		/// settings.
		/// </summary>
		public static string GetCommonPath(string inFileName)
		{
			return System.IO.Path.Combine(assemblyPath, inFileName);
		}
        #region Cities

        /// <summary>
        /// Rewrites SelectedCities.xml from GlobalFunctions state: first every city in the
        /// selected-cities array tagged with tab Clocks, then the world map city tagged WorldMap.
        /// GetSelectedCities reads the file back and splits the entries on that tag. Exceptions are
        /// swallowed, so the caller never learns whether the save succeeded.
        /// </summary>
        public static void UpdateSelectedCitiesXml()
        {
            try
            {
                string localizedPath = GetLocalizedPath(SelectedCityXmlName);
                // Opening the writer truncates any existing file immediately, so if a later step
                // fails, the file holds only what was written before the failure.
                System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());

                DateTime lastUserUpdate = System.DateTime.UtcNow;
                tw.Formatting = System.Xml.Formatting.Indented;
                tw.Indentation = 4;

                tw.WriteStartDocument();
                tw.WriteStartElement("SelectedCities");
                try
                {
                    //write clocks cites
                    cityEntity currentCity;
                    // Cities are written in array order, and GetSelectedCities appends them to
                    // clocksCities in that same order, which keeps the clock order across
                    // sessions.
                    ArrayList selectedCities = GlobalFunctions.GetSelectedCitiesArray();
                    for (int citiesIndex = 0; citiesIndex < selectedCities.Count; citiesIndex++)
                    {
                        currentCity = (cityEntity)selectedCities[citiesIndex];
                        // The tab value is set on each city just before it is written, because
                        // GetSelectedCities uses it to route the city to clocksCities.
                        currentCity.PrTab = eTabs.Clocks.ToString();
                        WriteCityData(tw, currentCity);
                    }

                    //write world map city
                    currentCity = GlobalFunctions.worldMapCity;
                    // Written after the clock cities. On reading, any City tagged WorldMap
                    // replaces worldMapCity, so only the last such entry would count.
                    currentCity.PrTab = eTabs.WorldMap.ToString();
                    WriteCityData(tw, currentCity);
                    
                    // Closes the root element. It sits inside the inner try, so it runs only if
                    // every city was written without an exception escaping.
                    tw.WriteEndElement();
                }
                catch { }

                // Flushes and closes the file. This runs even when the inner block failed, because
                // that block's catch swallows the exception.
                tw.Close();
            }
            catch { }
        }

        /// <summary>
        /// Writes one self-closing City element holding the entity's fields as attributes. An
        /// exception here is caught so the caller's loop moves on to the next city.
        /// </summary>
        static private void WriteCityData(XmlTextWriter tw, cityEntity currentCity)
        {
            try
            {
                tw.WriteStartElement("City");

                // These attribute names must match the ones read by ReadCities and
                // GetSelectedCities; renaming one side loses that field on load.
                tw.WriteAttributeString("tab", currentCity.PrTab);
                tw.WriteAttributeString("id", currentCity.PrID);
                tw.WriteAttributeString("code", currentCity.PrCode);
                tw.WriteAttributeString("name", currentCity.PrName);
                tw.WriteAttributeString("IsDst", currentCity.PrIsDst);
                tw.WriteAttributeString("GMT", currentCity.PrGMT);
                tw.WriteAttributeString("SDN", currentCity.PrSDN);
                tw.WriteAttributeString("SWN", currentCity.PrSWN);
                tw.WriteAttributeString("SMN", currentCity.PrSMN);
                tw.WriteAttributeString("EDN", currentCity.PrEDN);
                tw.WriteAttributeString("EWN", currentCity.PrEWN);
                tw.WriteAttributeString("EMN", currentCity.PrEMN);
                tw.WriteAttributeString("longitude", currentCity.PrLongitude);
                tw.WriteAttributeString("latitude", currentCity.PrLatitude);

                tw.WriteEndElement();
            }
            catch { }
        }

        /// <summary>
        /// Loads the master city list from Cities.xml and appends each entry to
        /// GlobalFunctions.Cities without clearing it first, so calling it twice duplicates the
        /// list. It returns nothing, and failures are swallowed.
        /// </summary>
        public static void ReadCities()
        {
            try
            {
                string localizedPath = GetLocalizedPath(CitiesXmlName);
                // Uses the shared mTextReader field rather than a local, so ReadConversionItems
                // must not run at the same time.
                mTextReader = new XmlTextReader(localizedPath);
                mTextReader.WhitespaceHandling = WhitespaceHandling.Significant;
                while (mTextReader.Read())
                {
                    // Every node, including whitespace and end tags, passes through this switch,
                    // and only nodes named City are handled.
                    switch (mTextReader.Name)
                    {
                        case "City":
                            cityEntity currentCity = new cityEntity();
                            if (mTextReader.IsStartElement())
                            {
                                currentCity.PrTab = mTextReader.GetAttribute("tab");
                                currentCity.PrID = mTextReader.GetAttribute("id");
                                currentCity.PrCode = mTextReader.GetAttribute("code");
                                currentCity.PrName = mTextReader.GetAttribute("name");
                                currentCity.PrIsDst = mTextReader.GetAttribute("IsDst");
                                currentCity.PrGMT = mTextReader.GetAttribute("GMT");
                                currentCity.PrSDN = mTextReader.GetAttribute("SDN");
                                currentCity.PrSWN = mTextReader.GetAttribute("SWN");
                                currentCity.PrSMN = mTextReader.GetAttribute("SMN");
                                currentCity.PrEDN = mTextReader.GetAttribute("EDN");
                                currentCity.PrEWN = mTextReader.GetAttribute("EWN");
                                currentCity.PrEMN = mTextReader.GetAttribute("EMN");
                                currentCity.PrLongitude = mTextReader.GetAttribute("longitude");
                                currentCity.PrLatitude = mTextReader.GetAttribute("latitude");
                            }
                            // The entity is added whether or not the node is a start element, so
                            // each node named City yields one entry; a self-closing City element
                            // is a single node.
                            GlobalFunctions.Cities.Add(currentCity);
                            break;
                    }
                }
                mTextReader.Close();
            }
            catch { }
        }

        /// <summary>
        /// Reads SelectedCities.xml and sorts each City by its tab attribute: Clocks entries are
        /// appended to clocksCities, and a WorldMap entry replaces worldMapCity. Entries with any
        /// other tab are read and dropped. clocksCities is not cleared here, so a second call
        /// appends the clock cities again.
        /// </summary>
        public static void GetSelectedCities()
        {
            string localizedPath;
            XmlTextReader textReader = null;
            cityEntity currentCity;

            try
            {
                localizedPath = GetLocalizedPath(SelectedCityXmlName);
                textReader = new XmlTextReader(localizedPath);
                textReader.WhitespaceHandling = WhitespaceHandling.Significant;
                while (textReader.Read())
                {
                    switch (textReader.Name)
                    {
                        case "City":
                            currentCity = new cityEntity();
                            // Unlike ReadCities, nothing is stored unless the node is a start
                            // element.
                            if (textReader.IsStartElement())
                            {
                                currentCity.PrTab = textReader.GetAttribute("tab");
                                currentCity.PrID = textReader.GetAttribute("id");
                                currentCity.PrCode = textReader.GetAttribute("code");
                                currentCity.PrName = textReader.GetAttribute("name");
                                currentCity.PrIsDst = textReader.GetAttribute("IsDst");
                                currentCity.PrGMT = textReader.GetAttribute("GMT");
                                currentCity.PrSDN = textReader.GetAttribute("SDN");
                                currentCity.PrSWN = textReader.GetAttribute("SWN");
                                currentCity.PrSMN = textReader.GetAttribute("SMN");
                                currentCity.PrEDN = textReader.GetAttribute("EDN");
                                currentCity.PrEWN = textReader.GetAttribute("EWN");
                                currentCity.PrEMN = textReader.GetAttribute("EMN");
                                currentCity.PrLongitude = textReader.GetAttribute("longitude");
                                currentCity.PrLatitude = textReader.GetAttribute("latitude");

                                // Exact, case-sensitive string comparison with the enum names. For
                                // example, "Clocks" matches and "clocks" does not.
                                if (currentCity.PrTab == eTabs.Clocks.ToString())
                                {
                                    GlobalFunctions.clocksCities.Add(currentCity);
                                }
                                else if (currentCity.PrTab == eTabs.WorldMap.ToString())
                                {
                                    GlobalFunctions.worldMapCity = currentCity;
                                }
                            }
                            break;
                    }
                }
                textReader.Close();
            }
            catch(Exception e) 
            {
                // The reader is closed before the message is shown, so the file is not left open
                // while the dialog waits.
                if (textReader != null)
                {
                    textReader.Close();
                }
                // Any failure, including a missing file on first run, is reported to the user
                // through a dialog rather than silently ignored.
                MessageBox.Show(e.Message);
            }
        }      
        #endregion

        #region GlobalEntity
        /// <summary>
        /// Fills GlobalFunctions.Globals from the Globals element of GlobalEntity.xml. The fields
        /// are set one by one in order, so an exception stops at the failing field and leaves the
        /// later fields with their earlier values; the outer catch hides it.
        /// </summary>
        public static void ReadGlobalEntity()
		{
			try
			{
				// Uses the common path, the same one WriteGlobalEntity writes to.
				string localizedPath = GetCommonPath(GlobalEntityXmlName);
				XmlTextReader textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;
                while (textReader.Read())
                {
                    switch (textReader.Name)
                    {
                        // Only the Globals child is read; the GlobalEntity root written by
                        // WriteGlobalEntity passes through the switch unused.
                        case "Globals":
                            if (textReader.IsStartElement())
                            {
                                // Convert turns a missing attribute (null) into 0, false or
                                // DateTime.MinValue rather than throwing, but a present and
                                // malformed value throws a FormatException.
                                GlobalFunctions.Globals.PrNkey = Convert.ToInt32(textReader.GetAttribute("nKey"));
                                GlobalFunctions.Globals.PrAgent = textReader.GetAttribute("Agent");
                                GlobalFunctions.Globals.PrUserEmail = textReader.GetAttribute("UserEmail");
                                GlobalFunctions.Globals.PrUserPassword = textReader.GetAttribute("UserPassword");
                                GlobalFunctions.Globals.PrActivationCode = textReader.GetAttribute("ActivationCode");
                                GlobalFunctions.Globals.PrDeviceId = textReader.GetAttribute("DeviceId");
                                GlobalFunctions.Globals.PrCLtoken = textReader.GetAttribute("CLToken");
                                // Read with Convert.ToDateTime in the current culture, matching
                                // the culture-dependent ToString used when writing. A file saved
                                // under one culture may fail to parse under another.
                                GlobalFunctions.Globals.PrTrialEndDate = Convert.ToDateTime(textReader.GetAttribute("TrialEndDate"));
                                GlobalFunctions.Globals.PrTrialEndUsedNumber = Convert.ToInt32(textReader.GetAttribute("TrialEndUsedNumber"));
                                GlobalFunctions.Globals.PrApplicationNumOfUses = Convert.ToInt32(textReader.GetAttribute("ApplicationNumOfUses"));
                                GlobalFunctions.Globals.PrShowExtendTrialMenu = Convert.ToBoolean(textReader.GetAttribute("ShowExtendTrial"));
                                // AutoUpdate has its own try, so a bad value here is skipped and
                                // leaves PrAutoUpdate as it was, while the fields after it are
                                // still read.
                                try
                                {
                                    string strAutoUpdate = textReader.GetAttribute("AutoUpdate");
                                    GlobalFunctions.Globals.PrAutoUpdate = Convert.ToInt32(strAutoUpdate);
                                }
                                catch { }
                                GlobalFunctions.Globals.PrAutoWeatherDownload = textReader.GetAttribute("AutoWeatherDownload");
                                GlobalFunctions.Globals.PrDataUnits = textReader.GetAttribute("DataUnits");
                                // Imagery data
                                GlobalFunctions.Globals.PrImageryCountry = textReader.GetAttribute("ImageryCountry");
                                GlobalFunctions.Globals.PrImageryMapName = textReader.GetAttribute("ImageryMapName");
                                GlobalFunctions.Globals.PrImageryLastUpdateDate = Convert.ToDateTime(textReader.GetAttribute("ImageryLastUpdateDate"));
                                GlobalFunctions.Globals.PrImageryMapType = textReader.GetAttribute("ImageryMapType");
                                GlobalFunctions.Globals.PrImageryFirstZoom = Convert.ToBoolean(textReader.GetAttribute("ImageryFirstZoom"));
                                GlobalFunctions.Globals.PrImageryIsAnimated = Convert.ToBoolean(textReader.GetAttribute("ImageryIsAnimated"));
                                GlobalFunctions.Globals.PrImageryState = textReader.GetAttribute("ImageryState");
                                GlobalFunctions.Globals.PrImageryMapX = Convert.ToInt32(textReader.GetAttribute("ImageryMapX"));
                                GlobalFunctions.Globals.PrImageryMapY = Convert.ToInt32(textReader.GetAttribute("ImageryMapY"));
                                GlobalFunctions.Globals.PrImageryFirstIn = Convert.ToBoolean(textReader.GetAttribute("ImageryFirstIn"));
                                // Conversion
                                GlobalFunctions.Globals.PrConversionCategory = textReader.GetAttribute("ConversionType");
                                GlobalFunctions.Globals.PrComboFromIndex = Convert.ToInt32(textReader.GetAttribute("ConversionFrom"));
                                GlobalFunctions.Globals.PrComboToIndex = Convert.ToInt32(textReader.GetAttribute("ConversionTo"));
                                // Cloting
                                GlobalFunctions.Globals.PrClothingCategory = textReader.GetAttribute("ClothingType");
                                GlobalFunctions.Globals.PrComboClothingIndex = Convert.ToInt32(textReader.GetAttribute("ClothingIndex"));
                                //Plugin position
                                GlobalFunctions.Globals.PrPluginPosition = Convert.ToInt16(textReader.GetAttribute("PluginPosition"));
                            }
                            break;
                    }
                }
				textReader.Close();
			}
			catch { }
		}

		/// <summary>
		/// Writes the current global settings as attributes of a single Globals element inside a
		/// GlobalEntity root, overwriting GlobalEntity.xml. ReadGlobalEntity reads the same
		/// attribute names back.
		/// </summary>
		public static void WriteGlobalEntity()
		{
			try
			{
				string localizedPath = GetCommonPath(GlobalEntityXmlName);
				// Reads from the object returned by GetGlobals, whereas ReadGlobalEntity writes
				// straight into GlobalFunctions.Globals.
				GlobalEntity globals = GlobalFunctions.GetGlobals();

				System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());

				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				// Two nested elements are opened here and closed by the two WriteEndElement calls
				// at the end.
				tw.WriteStartElement("GlobalEntity");
				tw.WriteStartElement("Globals");

				tw.WriteAttributeString("nKey", globals.PrNkey.ToString());
				tw.WriteAttributeString("Agent", globals.PrAgent);
				tw.WriteAttributeString("UserEmail", globals.PrUserEmail);
				tw.WriteAttributeString("UserPassword", globals.PrUserPassword);
				tw.WriteAttributeString("ActivationCode", globals.PrActivationCode);
				tw.WriteAttributeString("DeviceId", globals.PrDeviceId);
				tw.WriteAttributeString("CLToken", globals.PrCLtoken);
				// DateTime.ToString with no format uses the current culture, so ReadGlobalEntity
				// must parse it under the same culture.
				tw.WriteAttributeString("TrialEndDate", globals.PrTrialEndDate.ToString());
				tw.WriteAttributeString("TrialEndUsedNumber", globals.PrTrialEndUsedNumber.ToString());
				tw.WriteAttributeString("ApplicationNumOfUses", globals.PrApplicationNumOfUses.ToString());
				// bool.ToString gives "True" or "False", which Convert.ToBoolean accepts when the
				// value is read back.
				tw.WriteAttributeString("ShowExtendTrial", globals.PrShowExtendTrialMenu.ToString());
				tw.WriteAttributeString("AutoUpdate", globals.PrAutoUpdate.ToString());
				tw.WriteAttributeString("AutoWeatherDownload", globals.PrAutoWeatherDownload);
				tw.WriteAttributeString("DataUnits", globals.PrDataUnits);
				// Imagery data
				tw.WriteAttributeString("ImageryCountry", globals.PrImageryCountry);
				tw.WriteAttributeString("ImageryMapName", globals.PrImageryMapName);
				tw.WriteAttributeString("ImageryLastUpdateDate", globals.PrImageryLastUpdateDate.ToString());
				tw.WriteAttributeString("ImageryMapType", globals.PrImageryMapType);
				tw.WriteAttributeString("ImageryFirstZoom", globals.PrImageryFirstZoom.ToString());
				tw.WriteAttributeString("ImageryIsAnimated", globals.PrImageryIsAnimated.ToString());
				tw.WriteAttributeString("ImageryState", globals.PrImageryState);
				tw.WriteAttributeString("ImageryMapX", globals.PrImageryMapX.ToString());
				tw.WriteAttributeString("ImageryMapY", globals.PrImageryMapY.ToString());
				tw.WriteAttributeString("ImageryFirstIn", globals.PrImageryFirstIn.ToString());

				////Converion
				tw.WriteAttributeString("ConversionType", globals.PrConversionCategory);
				tw.WriteAttributeString("ConversionFrom", globals.PrComboFromIndex.ToString());
				tw.WriteAttributeString("ConversionTo", globals.PrComboToIndex.ToString());

				////Clothing 
				tw.WriteAttributeString("ClothingType", globals.PrClothingCategory);
				tw.WriteAttributeString("ClothingIndex", globals.PrComboClothingIndex.ToString());

                //Plugin position
                tw.WriteAttributeString("PluginPosition", globals.PrPluginPosition.ToString());

				// Closes Globals, then the GlobalEntity root, in reverse order of opening.
				tw.WriteEndElement();
				tw.WriteEndElement();

				tw.Close();
			}
			catch (Exception ex)
			{
				// The exception is turned into a string and discarded, so a failed save is
				// invisible to callers.
				ex.ToString();
			}
		}

		#endregion

		#region RecentAirlines

		/// <summary>
		/// Returns one AirlineEntity per Airline start element in Airlines.xml, in file order. It
		/// returns an empty list when the file has no Airline elements, and null when opening or
		/// reading fails.
		/// </summary>
		public static ArrayList ReadAirlines()
		{
			XmlTextReader textReader = null;
			ArrayList airlinesList = new ArrayList();
			try
			{
				string localizedPath = GetCommonPath(AirlinesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;



				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "Airline":
							// The check on start elements keeps end tags from producing empty
							// entries.
							if (textReader.IsStartElement())
							{
								AirlineEntity currentAirLine = new AirlineEntity();
								currentAirLine.PrAirlineCode = textReader.GetAttribute("Code");
								currentAirLine.PrAirlineName = textReader.GetAttribute("Name");

								airlinesList.Add(currentAirLine);
							}
							break;
					}
				}
				textReader.Close();

				// The list is returned only after a full read; any exception goes to the catch and
				// the method ends with null.
				return airlinesList;
			}
			catch (Exception)
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}

			// Reached only through the catch, so callers must treat null as "could not read" and
			// not as "no airlines".
			return null;

		}

		/// <summary>
		/// Turns carrier strings of the form code^name into AirlineEntity objects, sorts them and
		/// rewrites Airlines.xml as one Airline element per carrier. The list is parsed and sorted
		/// before the file is opened, so bad input leaves the existing file untouched.
		/// </summary>
		public static void WriteAirlines(String[] CarrierList)
		{
			ArrayList airlinesList = new ArrayList(50);
			System.Xml.XmlTextWriter tw = null;

			try
			{

				for (int i = 0; i < CarrierList.Length; i++)
				{
					// For example, "AB^Alpha Air" splits into ["AB", "Alpha Air"]. Any parts after
					// the second are ignored, and a string with no '^' gives one element, so
					// reading index 1 throws and the catch ends the method before anything is
					// written.
					string[] tempCarrier = CarrierList[i].Split('^');
					AirlineEntity newAirline = new AirlineEntity();
					// The enum values 0 and 1 index the split array, so reordering the enum
					// members would swap code and name.
					newAirline.PrAirlineCode = tempCarrier[(int)eCarrierFormat.Code];
					newAirline.PrAirlineName = tempCarrier[(int)eCarrierFormat.Name];
					airlinesList.Add(newAirline);
				}

				// ArrayList.Sort uses AirlineEntity's own comparison; if the entities do not
				// implement IComparable, Sort throws and nothing is written.
				airlinesList.Sort();
				string localizedPath = GetCommonPath(AirlinesXmlName);
				// The file is opened only now, after parsing and sorting have succeeded.
				tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				tw.WriteStartElement("Airlines");

				foreach (AirlineEntity airLine in airlinesList)
				{
					tw.WriteStartElement("Airline");
					tw.WriteAttributeString("Code", airLine.PrAirlineCode);
					tw.WriteAttributeString("Name", airLine.PrAirlineName);
					tw.WriteEndElement();
				}

				tw.WriteEndElement();

				tw.Close();
			}
			catch (Exception)
			{
				// tw is non-null only if the failure happened after the file was opened; closing
				// it releases the file handle.
				if (tw != null)
				{

					tw.Close();
				}
			}
		}





		#endregion

		#region Recent Queries

		/// <summary>
		/// Reads RecentFlightStatusQueries.xml into a list of RecentQueryEntity in file order. It
		/// returns null if the file cannot be opened or read.
		/// </summary>
		public static ArrayList ReadRecentQueries()
		{
			XmlTextReader textReader = null;
			ArrayList queriesList = new ArrayList();
			try
			{

				string localizedPath = GetCommonPath(RecentFlightStatusQueriesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;



				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "Query":
							// A new entity is added for every node named Query, whether or not it
							// is a start element; attributes are read only from the start element.
							RecentQueryEntity queryEntity = new RecentQueryEntity();
							if (textReader.IsStartElement())
							{
								queryEntity.PrAirlineCode = textReader.GetAttribute("AirlineCode");
								queryEntity.PrAirlineName = textReader.GetAttribute("AirlineName");
								queryEntity.PrFlightNumber = textReader.GetAttribute("FlightNumber");
							}

							queriesList.Add(queryEntity);
							break;
					}
				}
				textReader.Close();

				// An empty list means the file was read but held no Query entries.
				return queriesList;
			}
			catch
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}

			// Reached only after an exception, which distinguishes a read failure from an empty
			// history.
			return null;

		}

		/// <summary>
		/// Overwrites RecentFlightStatusQueries.xml with one Query element per entry, in list
		/// order. Entries are cast to RecentQueryEntity, so another type in the list throws and
		/// ends the write at that point, and the exception is swallowed.
		/// </summary>
		public static void WriteRecentQueries(ArrayList inRecentQueries)
		{


			try
			{

				string localizedPath = GetCommonPath(RecentFlightStatusQueriesXmlName);
				System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				tw.WriteStartElement("RecentFlightStatusQueries");
				try
				{
					// A null list throws here, and the inner catch leaves a document holding only
					// the root start tag.
					for (int i = 0; i < inRecentQueries.Count; i++)
					{
						tw.WriteStartElement("Query");
						RecentQueryEntity currentQuery = (RecentQueryEntity)inRecentQueries[i];
						tw.WriteAttributeString("AirlineCode", currentQuery.PrAirlineCode);
						tw.WriteAttributeString("AirlineName", currentQuery.PrAirlineName);
						tw.WriteAttributeString("FlightNumber", currentQuery.PrFlightNumber);
						tw.WriteEndElement();
					}

					tw.WriteEndElement();

				}
				catch { }
				tw.Close();
			}
			catch { }
		}




		#endregion

		#region LastFlightStatus
		/// <summary>
		/// Saves a slice of flight legs to LastFlightStatus.xml, one Leg element each, overwriting
		/// any earlier file. ReadLastFlightStatus reads the same attribute names back into
		/// FlightLeg objects.
		/// </summary>
		public static void WriteLastFlightStatus(ArrayList LastFSLegsArray, int startIndex, int endIndex)
		{
			try
			{
                string localizedPath = GetCommonPath(LastFlightStatusXmlName);
                System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
                tw.Formatting = System.Xml.Formatting.Indented;
                tw.Indentation = 4;
                tw.WriteStartDocument();
                tw.WriteStartElement("LastFlightStatus");
                try
                {
                    // Both ends are inclusive: startIndex 2 and endIndex 4 write legs 2, 3 and 4.
                    // An endIndex below startIndex writes no legs, and an index outside the list
                    // throws and is caught by the inner catch.
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        tw.WriteStartElement("Leg");
                        // Cast to FlightLeg; any other element type throws and stops the write.
                        FlightLeg currentLeg = (FlightLeg)LastFSLegsArray[i];

                        // Attribute names here must stay in step with the GetAttribute names in
                        // ReadLastFlightStatus, or the field comes back null.
                        tw.WriteAttributeString("CarrierCode", currentLeg.CarrierCode);
                        tw.WriteAttributeString("CarrierName", currentLeg.CarrierName);
                        tw.WriteAttributeString("FlightDesignation1", currentLeg.FlightDesignation1);
                        tw.WriteAttributeString("FlightNum", currentLeg.FlightNum);
                        tw.WriteAttributeString("Equipment", currentLeg.Equipment);
                        tw.WriteAttributeString("EquipmentChanged", currentLeg.EquipmentChanged);
                        tw.WriteAttributeString("DepartureCityCode", currentLeg.DepartureCityCode);
                        tw.WriteAttributeString("DepartureCityName", currentLeg.DepartureCityName);
                        tw.WriteAttributeString("DepartureAirportCode", currentLeg.DepartureAirportCode);
                        tw.WriteAttributeString("DepartureAirportName", currentLeg.DepartureAirportName);
                        tw.WriteAttributeString("DepartureDelayStatusCode", currentLeg.DepartureDelayStatusCode);
                        tw.WriteAttributeString("DepartureDelayStatusDescription", currentLeg.DepartureDelayStatusDescription);
                        tw.WriteAttributeString("DepartureDelayStatusDetailsCode", currentLeg.DepartureDelayStatusDetailsCode);
                        tw.WriteAttributeString("DepartureDelayStatusDetailsDescription", currentLeg.DepartureDelayStatusDetailsDescription);
                        tw.WriteAttributeString("DepartureDelayReasonCode", currentLeg.DepartureDelayReasonCode);
                        tw.WriteAttributeString("DepartureDelayReasonDescription", currentLeg.DepartureDelayReasonDescription);
                        tw.WriteAttributeString("DepartureDateScheduled", currentLeg.DepartureDateScheduled);
                        tw.WriteAttributeString("DepartureDateEstimated", currentLeg.DepartureDateEstimated);
                        tw.WriteAttributeString("DepartureDateActual", currentLeg.DepartureDateActual);
                        tw.WriteAttributeString("DepartureDateChanged", currentLeg.DepartureDateChanged);
                        tw.WriteAttributeString("DepartureTerminal", currentLeg.DepartureTerminal);
                        tw.WriteAttributeString("DepartureTerminalChanged", currentLeg.DepartureTerminalChanged);
                        tw.WriteAttributeString("DepartureGate", currentLeg.DepartureGate);
                        tw.WriteAttributeString("DepartureGateChanged", currentLeg.DepartureGateChanged);
                        tw.WriteAttributeString("ArrivalCityCode", currentLeg.ArrivalCityCode);
                        tw.WriteAttributeString("ArrivalCityName", currentLeg.ArrivalCityName);
                        tw.WriteAttributeString("ArrivalAirportCode", currentLeg.ArrivalAirportCode);
                        tw.WriteAttributeString("ArrivalAirportName", currentLeg.ArrivalAirportName);
                        tw.WriteAttributeString("ArrivalDelayStatusCode", currentLeg.ArrivalDelayStatusCode);
                        tw.WriteAttributeString("ArrivalDelayStatusDescription", currentLeg.ArrivalDelayStatusDescription);
                        tw.WriteAttributeString("ArrivalDelayStatusDetailsCode", currentLeg.ArrivalDelayStatusDetailsCode);
                        tw.WriteAttributeString("ArrivalDelayStatusDetailsDescription", currentLeg.ArrivalDelayStatusDetailsDescription);
                        tw.WriteAttributeString("ArrivalDelayReasonCode", currentLeg.ArrivalDelayReasonCode);
                        tw.WriteAttributeString("ArrivalDelayReasonDescription", currentLeg.ArrivalDelayReasonDescription);
                        tw.WriteAttributeString("ArrivalDateScheduled", currentLeg.ArrivalDateScheduled);
                        tw.WriteAttributeString("ArrivalDateEstimated", currentLeg.ArrivalDateEstimated);
                        tw.WriteAttributeString("ArrivalDateActual", currentLeg.ArrivalDateActual);
                        tw.WriteAttributeString("ArrivalDateChanged", currentLeg.ArrivalDateChanged);
                        tw.WriteAttributeString("ArrivalTerminalActualOrScheduled", currentLeg.ArrivalTerminalActualOrScheduled);
                        tw.WriteAttributeString("ArrivalTerminalChanged", currentLeg.ArrivalTerminalChanged);
                        tw.WriteAttributeString("ArrivalGateActualOrScheduled", currentLeg.ArrivalGateActualOrScheduled);
                        tw.WriteAttributeString("ArrivalGateChanged", currentLeg.ArrivalGateChanged);
                        tw.WriteAttributeString("BaggageClaim", currentLeg.BaggageClaim);
                        tw.WriteAttributeString("BaggageClaimChanged", currentLeg.BaggageClaimChanged);
                        tw.WriteAttributeString("LastFlightStatusUpdate", currentLeg.LastFlightStatusUpdate);

                        tw.WriteEndElement();
                    }
                    tw.WriteEndElement();
                }
                catch { }
                tw.Close();
			}
			catch { }
		}

		/// <summary>
		/// Lets callers check for a saved flight status before calling ReadLastFlightStatus, which
		/// returns null when the file cannot be read.
		/// </summary>
		public static bool IsLastFlightStatusExist()
		{
			return File.Exists(GetCommonPath(LastFlightStatusXmlName));
		}

		/// <summary>
		/// Rebuilds the FlightLeg list from LastFlightStatus.xml in file order. It returns null on
		/// any exception, including a missing file.
		/// </summary>
		public static ArrayList ReadLastFlightStatus()
		{
			XmlTextReader textReader = null;
			ArrayList LastFSLegsArray = new ArrayList();
			try
			{

				string localizedPath = GetCommonPath(LastFlightStatusXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;

				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "Leg":
							// A leg is added for every node named Leg; WriteLastFlightStatus
							// writes each Leg as a single self-closing node.
							FlightLeg currentLeg = new FlightLeg();
							if (textReader.IsStartElement())
							{
								currentLeg.CarrierCode = textReader.GetAttribute("CarrierCode");
								currentLeg.CarrierName = textReader.GetAttribute("CarrierName");
								currentLeg.FlightDesignation1 = textReader.GetAttribute("FlightDesignation1");
								currentLeg.FlightNum = textReader.GetAttribute("FlightNum");
								currentLeg.Equipment = textReader.GetAttribute("Equipment");
								currentLeg.EquipmentChanged = textReader.GetAttribute("EquipmentChanged");
								currentLeg.DepartureCityCode = textReader.GetAttribute("DepartureCityCode");
								currentLeg.DepartureCityName = textReader.GetAttribute("DepartureCityName");
								currentLeg.DepartureAirportCode = textReader.GetAttribute("DepartureAirportCode");
								currentLeg.DepartureAirportName = textReader.GetAttribute("DepartureAirportName");
								currentLeg.DepartureDelayStatusCode = textReader.GetAttribute("DepartureDelayStatusCode");
								currentLeg.DepartureDelayStatusDescription = textReader.GetAttribute("DepartureDelayStatusDescription");
								currentLeg.DepartureDelayStatusDetailsCode = textReader.GetAttribute("DepartureDelayStatusDetailsCode");
								currentLeg.DepartureDelayStatusDetailsDescription = textReader.GetAttribute("DepartureDelayStatusDetailsDescription");
								currentLeg.DepartureDelayReasonCode = textReader.GetAttribute("DepartureDelayReasonCode");
								currentLeg.DepartureDelayReasonDescription = textReader.GetAttribute("DepartureDelayReasonDescription");
								currentLeg.DepartureDateScheduled = textReader.GetAttribute("DepartureDateScheduled");
								currentLeg.DepartureDateEstimated = textReader.GetAttribute("DepartureDateEstimated");
								currentLeg.DepartureDateActual = textReader.GetAttribute("DepartureDateActual");
								currentLeg.DepartureDateChanged = textReader.GetAttribute("DepartureDateChanged");
								currentLeg.DepartureTerminal = textReader.GetAttribute("DepartureTerminal");
								currentLeg.DepartureTerminalChanged = textReader.GetAttribute("DepartureTerminalChanged");
								currentLeg.DepartureGate = textReader.GetAttribute("DepartureGate");
								currentLeg.DepartureGateChanged = textReader.GetAttribute("DepartureGateChanged");

								currentLeg.ArrivalCityCode = textReader.GetAttribute("ArrivalCityCode");
								currentLeg.ArrivalCityName = textReader.GetAttribute("ArrivalCityName");
								currentLeg.ArrivalAirportCode = textReader.GetAttribute("ArrivalAirportCode");
								currentLeg.ArrivalAirportName = textReader.GetAttribute("ArrivalAirportName");
								currentLeg.ArrivalDelayStatusCode = textReader.GetAttribute("ArrivalDelayStatusCode");
								currentLeg.ArrivalDelayStatusDescription = textReader.GetAttribute("ArrivalDelayStatusDescription");
								currentLeg.ArrivalDelayStatusDetailsCode = textReader.GetAttribute("ArrivalDelayStatusDetailsCode");
								currentLeg.ArrivalDelayStatusDetailsDescription = textReader.GetAttribute("ArrivalDelayStatusDetailsDescription");
								currentLeg.ArrivalDelayReasonCode = textReader.GetAttribute("ArrivalDelayReasonCode");
								currentLeg.ArrivalDelayReasonDescription = textReader.GetAttribute("ArrivalDelayReasonDescription");
								currentLeg.ArrivalDateScheduled = textReader.GetAttribute("ArrivalDateScheduled");
								currentLeg.ArrivalDateEstimated = textReader.GetAttribute("ArrivalDateEstimated");
								currentLeg.ArrivalDateActual = textReader.GetAttribute("ArrivalDateActual");
								currentLeg.ArrivalDateChanged = textReader.GetAttribute("ArrivalDateChanged");
								currentLeg.ArrivalTerminalActualOrScheduled = textReader.GetAttribute("ArrivalTerminalActualOrScheduled");
								currentLeg.ArrivalTerminalChanged = textReader.GetAttribute("ArrivalTerminalChanged");
								currentLeg.ArrivalGateActualOrScheduled = textReader.GetAttribute("ArrivalGateActualOrScheduled");
								currentLeg.ArrivalGateChanged = textReader.GetAttribute("ArrivalGateChanged");

								currentLeg.BaggageClaim = textReader.GetAttribute("BaggageClaim");
								currentLeg.BaggageClaimChanged = textReader.GetAttribute("BaggageClaimChanged");
								currentLeg.LastFlightStatusUpdate = textReader.GetAttribute("LastFlightStatusUpdate");
							}
							LastFSLegsArray.Add(currentLeg);
							break;
					}
				}
				textReader.Close();

				// The legs come back in the order they were written, which is the startIndex to
				// endIndex order of the saved slice.
				return LastFSLegsArray;
			}
			catch
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}

			// Reached only after an exception.
			return null;
		}
		#endregion

		#region Currencies
		/// <summary>
		/// Reads SelectedCurrencies.xml: the LastUpdate date and MainCurrency value go into the ref
		/// parameters, and each Currency becomes a CurrencyEntity in the returned list. A ref
		/// parameter keeps the caller's value when its element is absent. It returns null on
		/// failure.
		/// </summary>
		public static ArrayList ReadSelectedCurrencies(ref string LastUpdate, ref string MainCurrencyValue)
		{

			XmlTextReader textReader = null;
			ArrayList selectedCurrenciesList = new ArrayList();
			try
			{
				string localizedPath = GetLocalizedPath(SelectedCurrenciesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;
				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						// Header elements are matched by name wherever they appear, so their
						// position in the file does not matter to this reader.
						case "LastUpdate":
							if (textReader.IsStartElement())
							{
								LastUpdate = textReader.GetAttribute("date");
							}

							break;

						// The value is passed through as a string; no parsing or checking happens
						// here.
						case "MainCurrency":
							if (textReader.IsStartElement())
							{
								MainCurrencyValue = textReader.GetAttribute("value");
							}

							break;

						case "Currency":
							CurrencyEntity currentCurrency = new CurrencyEntity();
							if (textReader.IsStartElement())
							{
								currentCurrency.PrCountryName = textReader.GetAttribute("countryName");
								currentCurrency.PrName = textReader.GetAttribute("name");
								currentCurrency.PrISOcode = textReader.GetAttribute("ISOcode");
								currentCurrency.PrCountryCode = textReader.GetAttribute("CountryCode"); try
								{
									// Parsed with the invariant culture, so "1.25" means one and a
									// quarter on any machine. A missing or malformed rate falls
									// back to 1 instead of dropping the currency.
									currentCurrency.PrRate = Double.Parse(textReader.GetAttribute("Rate"), NumberFormatInfo.InvariantInfo);
								}
								catch
								{
									currentCurrency.PrRate = 1;
								}
								// Only start elements produce an entry, so end tags add nothing.
								selectedCurrenciesList.Add(currentCurrency);
							}
							break;
					}
				}
				textReader.Close();

				return selectedCurrenciesList;
			}
			catch (Exception)
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}

			return null;
		}

		/// <summary>
		/// Overwrites SelectedCurrencies.xml with the LastUpdate and MainCurrency header elements
		/// followed by one Currency element per entry. ReadSelectedCurrencies reads it back.
		/// </summary>
		public static void WriteSelctedCurrencies(ArrayList inCurrencies, string inLastUpdate, string inMainCurrencyValue)
		{
			try
			{
				string localizedPath = GetLocalizedPath(SelectedCurrenciesXmlName);
				System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				// The reader never checks the root name, so only the child element names must stay
				// as they are.
				tw.WriteStartElement("SelctedCurrencies");
				// Header elements are written first and outside the inner try, so they are saved
				// even if the currency loop fails.
				tw.WriteStartElement("LastUpdate");
				tw.WriteAttributeString("date", inLastUpdate);
				tw.WriteEndElement();
				tw.WriteStartElement("MainCurrency");
				tw.WriteAttributeString("value", inMainCurrencyValue);
				tw.WriteEndElement();
				try
				{
					for (int i = 0; i < inCurrencies.Count; i++)
					{
						tw.WriteStartElement("Currency");
						CurrencyEntity currentCurrency = (CurrencyEntity)inCurrencies[i];
						tw.WriteAttributeString("countryName", currentCurrency.PrCountryName);
						tw.WriteAttributeString("name", currentCurrency.PrName);
						tw.WriteAttributeString("ISOcode", currentCurrency.PrISOcode);
						tw.WriteAttributeString("CountryCode", currentCurrency.PrCountryCode);
						// Formatting with the invariant culture gives a '.' decimal separator,
						// which matches the invariant parse on reading.
						tw.WriteAttributeString("Rate", currentCurrency.PrRate.ToString(NumberFormatInfo.InvariantInfo));
						tw.WriteEndElement();
					}

					tw.WriteEndElement();
				}
				catch (Exception ex)
				{
					// The message is stored in a local and dropped, so a failed currency list is
					// not reported.
					string st = ex.Message;
				}

				tw.Close();
			}
			catch (Exception exep)
			{
				string st = exep.Message;
			}
		}

		/// <summary>
		/// Loads the full currency table from Currencies.xml into a list of CurrencyEntity. Rates
		/// that fail to parse become 1, and the method returns null when the file cannot be read.
		/// </summary>
		public static ArrayList ReadCurrencies()
		{
			XmlTextReader textReader = null;
			ArrayList currenciesList = new ArrayList();
			try
			{
				string localizedPath = GetLocalizedPath(CurrenciesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;

				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "Currency":
							CurrencyEntity currentCurrency = new CurrencyEntity();
							if (textReader.IsStartElement())
							{
								currentCurrency.PrCountryName = textReader.GetAttribute("countryName");
								currentCurrency.PrName = textReader.GetAttribute("name");
								currentCurrency.PrISOcode = textReader.GetAttribute("ISOcode");
								currentCurrency.PrCountryCode = textReader.GetAttribute("CountryCode");
								try
								{
									// Same parsing as in ReadSelectedCurrencies: invariant
									// culture, with a fallback of 1 on a missing or malformed
									// value.
									currentCurrency.PrRate = Double.Parse(textReader.GetAttribute("Rate"), NumberFormatInfo.InvariantInfo);
								}
								catch
								{
									currentCurrency.PrRate = 1;
								}
								currenciesList.Add(currentCurrency);
							}
							break;
					}
				}
				textReader.Close();

				return currenciesList;
			}
			catch (Exception)
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}

			return null;
		}

		/// <summary>
		/// Overwrites Currencies.xml with one Currency element per entry. Errors are swallowed both
		/// inside the loop and when opening the file.
		/// </summary>
		public static void WriteCurrencies(ArrayList inCurrencies)
		{
			try
			{
				string localizedPath = GetLocalizedPath(CurrenciesXmlName);
				System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				tw.WriteStartElement("Currencies");
				try
				{
					for (int i = 0; i < inCurrencies.Count; i++)
					{
						tw.WriteStartElement("Currency");
						CurrencyEntity currentCurrency = (CurrencyEntity)inCurrencies[i];
						tw.WriteAttributeString("countryName", currentCurrency.PrCountryName);
						// The attribute order differs from WriteSelctedCurrencies; readers look
						// attributes up by name, so the order has no effect.
						tw.WriteAttributeString("CountryCode", currentCurrency.PrCountryCode);
						tw.WriteAttributeString("name", currentCurrency.PrName);
						tw.WriteAttributeString("ISOcode", currentCurrency.PrISOcode);
						tw.WriteAttributeString("Rate", currentCurrency.PrRate.ToString(NumberFormatInfo.InvariantInfo));
						tw.WriteEndElement();
					}

					tw.WriteEndElement();
				}
				catch
				{
				}
				tw.Close();
			}
			catch
			{
			}
		}
		#endregion

        #region Weather
        /// <summary>
        /// Saves GlobalFunctions' weather list to Weather.xml as a flat sequence: for each city,
        /// one Current element followed by its Forecast elements as siblings rather than children.
        /// ReadWeatherXml depends on this order to attach each forecast to the Current element
        /// before it.
        /// </summary>
        public static void WriteWeatherXml()
        {
            try
            {
                string localizedPath = GetCommonPath(WeatherXmlName);
                System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
                tw.Formatting = System.Xml.Formatting.Indented;
                tw.Indentation = 4;

                tw.WriteStartDocument();
                tw.WriteStartElement("Weather");

                //open for safety
                try
                {
                    // A null list or an element of the wrong type throws inside the inner try, and
                    // the document is closed with whatever was written so far.
                    ArrayList weatherList = GlobalFunctions.GetWeatherList();
                    for (int i = 0; i < weatherList.Count; i++)
                    {
                        WeatherEntity tmpWeather = (WeatherEntity)weatherList[i];
                        CurrentConditionEntity tmpCurrentCondition = tmpWeather.PrCurrentCondition;
                        // A missing current condition is replaced by a new default entity so the
                        // Current element is still written and the city keeps its place in the
                        // sequence.
                        if (tmpCurrentCondition == null)
                            tmpCurrentCondition = new CurrentConditionEntity();
                        // Also stores per-city fields of the weather entity (time offset, updated
                        // flag, last user update) alongside the condition fields.
                        tw.WriteStartElement("Current");
                        tw.WriteAttributeString("CityTimeOffset", tmpWeather.PrCityTimeOffset.ToString());
                        tw.WriteAttributeString("weatherCode", tmpCurrentCondition.PrWeatherCode);
                        tw.WriteAttributeString("temperature", tmpCurrentCondition.PrTemperature);
                        // Culture-dependent ToString; ReadWeatherXml parses it back with
                        // Convert.ToDateTime under the current culture.
                        tw.WriteAttributeString("lastLocalUpdateDate", tmpCurrentCondition.PrLastLocalUpdateDate.ToString());
                        tw.WriteAttributeString("cityName", tmpCurrentCondition.PrCityName);
                        tw.WriteAttributeString("countryCode", tmpCurrentCondition.PrCountryCode);
                        tw.WriteAttributeString("feelsLike", tmpCurrentCondition.PrFeelsLike);
                        tw.WriteAttributeString("skyCode", tmpCurrentCondition.PrSkyCode);
                        tw.WriteAttributeString("dayNightIndicator", tmpCurrentCondition.PrDayNight);
                        tw.WriteAttributeString("weatherDescription", tmpCurrentCondition.PrWeatherDescription);
                        tw.WriteAttributeString("windDirection", tmpCurrentCondition.PrWindDirection);
                        tw.WriteAttributeString("windSpeed", tmpCurrentCondition.PrWindSpeed);
                        tw.WriteAttributeString("relativeHumidity", tmpCurrentCondition.PrRelativeHumidity);
                        tw.WriteAttributeString("uVindex", tmpCurrentCondition.PrUVindex);
                        tw.WriteAttributeString("uVDescription", tmpCurrentCondition.PrUVDescription);
                        tw.WriteAttributeString("barometricPressure", tmpCurrentCondition.PrBaromatricPressure);
                        tw.WriteAttributeString("altimeterPressure", tmpCurrentCondition.PrAlrimeterPressure);
                        tw.WriteAttributeString("pressureTrend", tmpCurrentCondition.PrPressureTrend);
                        tw.WriteAttributeString("sunriseTime", tmpCurrentCondition.PrSunrizeTime);
                        tw.WriteAttributeString("sunsetTime", tmpCurrentCondition.PrSunsetTime);
                        tw.WriteAttributeString("dewPoint", tmpCurrentCondition.PrDewPoint);
                        tw.WriteAttributeString("clouds", tmpCurrentCondition.PrClouds);
                        tw.WriteAttributeString("IsWeatherUpdated", tmpWeather.PrIsWeatherUpdated.ToString());
                        tw.WriteAttributeString("UserLastUpdate", tmpWeather.PrUserLastUpdate.ToString());                        
                        tw.WriteEndElement();
                        //has forecast info
                        if (tmpWeather.PrForecast != null)
                        {
                            // Forecasts are written right after their city's Current element;
                            // moving them elsewhere would attach them to a different city when
                            // read back.
                            for (int j = 0; j < tmpWeather.PrForecast.Count; j++)
                            {
                                ForecastInformationEntity tmpForecastInformation = (ForecastInformationEntity)tmpWeather.PrForecast[j];
                                tw.WriteStartElement("Forecast");
                                tw.WriteAttributeString("weatherCode", tmpForecastInformation.PrWeatherCode);                                
                                // XmlConvert gives a culture-independent date format, which
                                // ReadWeatherXml parses with XmlConvert.ToDateTime.
                                tw.WriteAttributeString("CurrentLocalDayDate", XmlConvert.ToString(tmpForecastInformation.PrCurrentLocalDayDate));                                
                                tw.WriteAttributeString("DayHighTemp", tmpForecastInformation.PrDayHighTemp);
                                tw.WriteAttributeString("DaySkyCode", tmpForecastInformation.PrDaySkyCode);
                                tw.WriteAttributeString("DayWeatherDescription", tmpForecastInformation.PrDayWeatherDescription);
                                tw.WriteAttributeString("DayProbabilityOfPrecipitation", tmpForecastInformation.PrDayProbabilityOfPrecipitation);
                                tw.WriteAttributeString("DayWindDirecrion", tmpForecastInformation.PrDayWindDirecrion);
                                tw.WriteAttributeString("DayWindSpeed", tmpForecastInformation.PrDayWindSpeed);
                                tw.WriteAttributeString("DayRelativeHumidity", tmpForecastInformation.PrDayRelativeHumidity);
                                tw.WriteAttributeString("DayUVindex", tmpForecastInformation.PrDayUVindex);
                                tw.WriteAttributeString("DayUVdescription", tmpForecastInformation.PrDayUVdescription);
                                tw.WriteAttributeString("DaySunrizeTime", tmpForecastInformation.PrDaySunrizeTime);
                                tw.WriteAttributeString("NightLowTemp", tmpForecastInformation.PrNightLowTemp);
                                tw.WriteAttributeString("NightSkyCode", tmpForecastInformation.PrNightSkyCode);
                                tw.WriteAttributeString("NightWeatherDescription", tmpForecastInformation.PrNightWeatherDescription);
                                tw.WriteAttributeString("NightProbabilityOfPreception", tmpForecastInformation.PrNightProbabilityOfPreception);
                                tw.WriteAttributeString("NightWindDirection", tmpForecastInformation.PrNightWindDirection);
                                tw.WriteAttributeString("NightWindSpeed", tmpForecastInformation.PrNightWindSpeed);
                                tw.WriteAttributeString("NightRelativeHumidity", tmpForecastInformation.PrNightRelativeHumidity);
                                tw.WriteAttributeString("NightSunsetTime", tmpForecastInformation.PrNightSunsetTime);
                                tw.WriteEndElement();
                            }
                        }
                    }
                    // Closes the Weather root once every city and forecast has been written.
                    tw.WriteEndElement();
                }
                catch { }
                tw.Close();
            }
            catch (Exception exep)
            {
                exep.ToString();
            }
        }

        /// <summary>
        /// Rebuilds the weather list from the flat Current/Forecast sequence in Weather.xml. Each
        /// Current starts a new WeatherEntity and pushes the previous one onto the list, and each
        /// Forecast is added to the entity most recently started. It returns null when the file is
        /// missing or reading fails.
        /// </summary>
        public static ArrayList ReadWeatherXml()
        {
            XmlTextReader textReader = null;
            ArrayList weatherList = null;
            try
            {
                weatherList = new ArrayList();
                string localizedPath = GetCommonPath(WeatherXmlName);
                WeatherEntity tmpWeather = null;
                // A missing file skips the block and falls through to return null, the same result
                // as a read error.
                if (File.Exists(localizedPath))
                {
                    textReader = new XmlTextReader(localizedPath);
                    textReader.WhitespaceHandling = WhitespaceHandling.Significant;

                    while (textReader.Read())
                    {
                        switch (textReader.Name)
                        {
                            case "Current":
                                //add tmpWeather to list
                                if (tmpWeather != null)
                                    weatherList.Add(tmpWeather);
                                //open new tmp
                                tmpWeather = new WeatherEntity();
                                // A new condition is created for every Current node, but it is
                                // attached to tmpWeather only when the node is a start element.
                                CurrentConditionEntity tmpCurrentCondition = new CurrentConditionEntity();

                                if (textReader.IsStartElement())
                                {
                                    // Parsed with the current culture, matching the
                                    // double.ToString used on writing; a bad value becomes an
                                    // offset of 0.
                                    try
                                    { tmpWeather.PrCityTimeOffset = Convert.ToDouble(textReader.GetAttribute("CityTimeOffset")); }
                                    catch { tmpWeather.PrCityTimeOffset = 0; }

                                    tmpCurrentCondition.PrWeatherCode = textReader.GetAttribute("weatherCode");
                                    tmpCurrentCondition.PrTemperature = textReader.GetAttribute("temperature");
                                    try
                                    { tmpCurrentCondition.PrLastLocalUpdateDate = Convert.ToDateTime(textReader.GetAttribute("lastLocalUpdateDate")); }
                                    catch { }
                                    tmpCurrentCondition.PrCityName= textReader.GetAttribute("cityName");
                                    tmpCurrentCondition.PrCountryCode = textReader.GetAttribute("countryCode");
                                    tmpCurrentCondition.PrFeelsLike = textReader.GetAttribute("feelsLike");
                                    tmpCurrentCondition.PrSkyCode = textReader.GetAttribute("skyCode");
                                    tmpCurrentCondition.PrDayNight = textReader.GetAttribute("dayNightIndicator");
                                    tmpCurrentCondition.PrWeatherDescription = textReader.GetAttribute("weatherDescription");
                                    tmpCurrentCondition.PrWindDirection = textReader.GetAttribute("windDirection");
                                    tmpCurrentCondition.PrWindSpeed = textReader.GetAttribute("windSpeed");
                                    tmpCurrentCondition.PrRelativeHumidity = textReader.GetAttribute("relativeHumidity");
                                    tmpCurrentCondition.PrUVindex = textReader.GetAttribute("uVindex");
                                    tmpCurrentCondition.PrUVDescription = textReader.GetAttribute("uVDescription");
                                    tmpCurrentCondition.PrBaromatricPressure = textReader.GetAttribute("barometricPressure");
                                    tmpCurrentCondition.PrAlrimeterPressure = textReader.GetAttribute("altimeterPressure");
                                    tmpCurrentCondition.PrPressureTrend = textReader.GetAttribute("pressureTrend");
                                    tmpCurrentCondition.PrSunrizeTime = textReader.GetAttribute("sunriseTime");
                                    tmpCurrentCondition.PrSunsetTime = textReader.GetAttribute("sunsetTime");
                                    tmpCurrentCondition.PrDewPoint = textReader.GetAttribute("dewPoint");
                                    tmpCurrentCondition.PrClouds = textReader.GetAttribute("clouds");
                                    // The weather code is copied from the condition onto the
                                    // weather entity itself.
                                    tmpWeather.PrWeatherCode = tmpCurrentCondition.PrWeatherCode;
                                    // Defaults to false so a missing or malformed flag reads as
                                    // not updated.
                                    tmpWeather.PrIsWeatherUpdated = false;
                                    try
                                    {
                                        tmpWeather.PrIsWeatherUpdated = Convert.ToBoolean(textReader.GetAttribute("IsWeatherUpdated"));
                                    }
                                    catch 
                                    {
                                    }
                                    try
                                    {                                        
                                        tmpWeather.PrUserLastUpdate = Convert.ToDateTime(textReader.GetAttribute("UserLastUpdate"));
                                    }
                                    catch
                                    {
                                    }
                                    tmpWeather.PrCurrentCondition = tmpCurrentCondition;
                                }
                                break;

                            // Attached to tmpWeather, the entity from the latest Current. A
                            // Forecast before any Current finds tmpWeather null, so the method
                            // ends in the catch and returns null.
                            case "Forecast":
                                ForecastInformationEntity forecast = new ForecastInformationEntity();
                                forecast.PrWeatherCode = textReader.GetAttribute("weatherCode");
                                // An unparseable date is skipped and the forecast is kept with its
                                // default date.
                                try
                                { forecast.PrCurrentLocalDayDate = XmlConvert.ToDateTime(textReader.GetAttribute("CurrentLocalDayDate"));}
                                catch{}
                                forecast.PrDayHighTemp = textReader.GetAttribute("DayHighTemp");
                                forecast.PrDaySkyCode = textReader.GetAttribute("DaySkyCode");
                                forecast.PrDayWeatherDescription = textReader.GetAttribute("DayWeatherDescription");
                                forecast.PrDayProbabilityOfPrecipitation = textReader.GetAttribute("DayProbabilityOfPrecipitation");
                                forecast.PrDayWindDirecrion = textReader.GetAttribute("DayWindDirecrion");
                                forecast.PrDayWindSpeed = textReader.GetAttribute("DayWindSpeed");
                                forecast.PrDayRelativeHumidity = textReader.GetAttribute("DayRelativeHumidity");
                                forecast.PrDayUVindex = textReader.GetAttribute("DayUVindex");
                                forecast.PrDayUVdescription = textReader.GetAttribute("DayUVdescription");
                                forecast.PrDaySunrizeTime = textReader.GetAttribute("DaySunrizeTime");
                                forecast.PrNightLowTemp = textReader.GetAttribute("NightLowTemp");
                                forecast.PrNightSkyCode = textReader.GetAttribute("NightSkyCode");
                                forecast.PrNightWeatherDescription = textReader.GetAttribute("NightWeatherDescription");
                                forecast.PrNightProbabilityOfPreception = textReader.GetAttribute("NightProbabilityOfPreception");
                                forecast.PrNightWindDirection = textReader.GetAttribute("NightWindDirection");
                                forecast.PrNightWindSpeed = textReader.GetAttribute("NightWindSpeed");
                                forecast.PrNightRelativeHumidity = textReader.GetAttribute("NightRelativeHumidity");
                                forecast.PrNightSunsetTime = textReader.GetAttribute("NightSunsetTime");
                                // Relies on a new WeatherEntity already having a non-null
                                // PrForecast list.
                                tmpWeather.PrForecast.Add(forecast);
                                break;
                        }
                    }
                    // The loop only adds an entity when the next Current starts, so the last city
                    // is added here.
                    if (tmpWeather != null)
                        weatherList.Add(tmpWeather);
                    textReader.Close();
                    return weatherList;
                }
            }
            catch (Exception)
            {
                if (textReader != null)
                    textReader.Close();
            }

            // Reached when the file is missing or an exception occurred.
            return null;
        }
        #endregion
        #region Weather MoreInfo
        /// <summary>
        /// Replaces GlobalFunctions.CountriesArray with the Country start elements from
        /// Countries.xml. The array is reset before reading, so on failure it holds the countries
        /// parsed so far. Errors are shown in a dialog.
        /// </summary>
        public static void ReadCountries()
		{
			XmlTextReader textReader = null;
			try
			{
				// Reset first, so repeated calls do not duplicate entries.
				GlobalFunctions.CountriesArray = new ArrayList();
				string localizedPath = GetLocalizedPath(CountriesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;
				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "Country":
							CountryEntity country = new CountryEntity();
							if (textReader.IsStartElement())
							{
								country.PrName = textReader.GetAttribute("Name");
								country.PrISOCode = textReader.GetAttribute("ISOCode");
								country.PrWeatherCode = textReader.GetAttribute("WeatherCode");
								GlobalFunctions.CountriesArray.Add(country);
							}
							break;
					}
				}
			}
			catch (Exception exep)
			{
				// Any error, including a missing file, is shown to the user.
				System.Windows.Forms.MessageBox.Show(exep.Message);
			}
			// The reader is closed after the try on both the success and the failure path.
			if (textReader != null)
				textReader.Close();
		}

		/// <summary>
		/// Replaces GlobalFunctions.StatesArray with the State start elements from States.xml. Like
		/// ReadCountries it resets the array first, but it fails silently.
		/// </summary>
		public static void ReadStates()
		{
			XmlTextReader textReader = null;
			try
			{
				// Reset before opening the file, so a missing file leaves an empty array instead
				// of the previous contents.
				GlobalFunctions.StatesArray = new ArrayList();
				string localizedPath = GetLocalizedPath(StatesXmlName);
				textReader = new XmlTextReader(localizedPath);
				textReader.WhitespaceHandling = WhitespaceHandling.Significant;
				while (textReader.Read())
				{
					switch (textReader.Name)
					{
						case "State":
							StateEntity state = new StateEntity();
							if (textReader.IsStartElement())
							{
								state.PrName = textReader.GetAttribute("Name");
								state.PrISOCode = textReader.GetAttribute("ISOCode");
								state.PrCountryCode = textReader.GetAttribute("CountryCode");
								GlobalFunctions.StatesArray.Add(state);
							}
							break;
					}
				}
				textReader.Close();

			}
			catch (Exception)
			{
				if (textReader != null)
				{
					textReader.Close();
				}
			}
		}
		#endregion
		#region Weather MoreInfo

		/// <summary>
		/// Loads the weather screen's selection from the MoreInfo element of WeatherMoreInfo.xml
		/// into the ref parameters. If the file is missing or reading throws, every parameter is
		/// set to fixed defaults. If the file exists but holds no MoreInfo element, the parameters
		/// keep the caller's values.
		/// </summary>
		public static void ReadWeatherMoreInfo(ref int selectByIndex, ref int listIndex, ref string CountryWeatherCode, ref string USZip,
					ref string CityWeatherCode, ref string CityName, ref int CountryIndex)
		{
			XmlTextReader textReader = null;
			bool isWeatherMoreInfoRead = false;
			try
			{
				String localizedPath = GetCommonPath(WeatherMoreInfoName);
				// The flag is raised as soon as the file exists, before parsing, and the catch
				// lowers it again on failure.
				if (File.Exists(localizedPath))
				{

					isWeatherMoreInfoRead = true;
					textReader = new XmlTextReader(localizedPath);
					textReader.WhitespaceHandling = WhitespaceHandling.Significant;
					while (textReader.Read())
					{
						switch (textReader.Name)
						{
							case "MoreInfo":
								if (textReader.IsStartElement())
								{
									try
									{
										// A malformed index falls back to 0 without abandoning the
										// rest of the element.
										selectByIndex = Convert.ToInt32(textReader.GetAttribute("SelectedByIndex"));
									}
									catch
									{
										selectByIndex = 0;
									}
									// A missing attribute gives null, which is not "" and so goes
									// to Convert.ToInt32(null), which returns 0. A malformed value
									// throws to the outer catch, and all parameters then get the
									// defaults.
									string strListIndex = textReader.GetAttribute("ListIndex");
									if (strListIndex != "")
									{
										listIndex = Convert.ToInt32(strListIndex);
									}
									else
										listIndex = 0;

									// Strings are passed through unchanged and may be null when
									// the attribute is absent.
									CountryWeatherCode = textReader.GetAttribute("CountryWeatherCode");
									USZip = textReader.GetAttribute("USZip");
									CityWeatherCode = textReader.GetAttribute("CityWeatherCode");
									CityName = textReader.GetAttribute("CityName");
									try
									{
										CountryIndex = Convert.ToInt32(textReader.GetAttribute("CountryIndex"));
									}
									catch
									{
										CountryIndex = 0;
									}

								}
								break;
						}
					}
					textReader.Close();
				}

			}
			catch
			{
				// Marks the read as failed so the defaults below overwrite any values assigned
				// before the exception.
				isWeatherMoreInfoRead = false;
				if (textReader != null)
				{
					textReader.Close();
				}
			}
			// Applies the defaults when the file is missing or reading failed.
			if (!isWeatherMoreInfoRead)
			{
				selectByIndex = 0;
				listIndex = 0;
				CountryWeatherCode = "";
				CountryIndex = 0;
				USZip = "";
				// The default city selection is a fixed weather code paired with the display name
				// set on the next line.
				CityWeatherCode = "USNY0996";
				CityName = "New York, NY";
			}


		}

		/// <summary>
		/// Overwrites WeatherMoreInfo.xml with a single MoreInfo element holding the given
		/// selection. The attribute names match those ReadWeatherMoreInfo looks up; errors are
		/// swallowed.
		/// </summary>
		public static void WriteWeatherMoreInfo(int inSelectByIndex, int inListIndex, string inCountryWeatherCode, string inUSZip,
												string inCityWeatherCode, string inCityName, int inCountryIndex)
		{
			try
			{

				string localizedPath = GetCommonPath(WeatherMoreInfoName);
				System.Xml.XmlTextWriter tw = new System.Xml.XmlTextWriter(localizedPath, new System.Text.UTF8Encoding());
				tw.Formatting = System.Xml.Formatting.Indented;
				tw.Indentation = 4;

				tw.WriteStartDocument();
				tw.WriteStartElement("WeatherMoreInfo");
				tw.WriteStartElement("MoreInfo");

				tw.WriteAttributeString("SelectedByIndex", inSelectByIndex.ToString());
				tw.WriteAttributeString("ListIndex", inListIndex.ToString());
				tw.WriteAttributeString("CountryWeatherCode", inCountryWeatherCode);
				tw.WriteAttributeString("USZip", inUSZip);
				tw.WriteAttributeString("CityWeatherCode", inCityWeatherCode);
				tw.WriteAttributeString("CityName", inCityName);
				tw.WriteAttributeString("CountryIndex", inCountryIndex.ToString());
				tw.WriteEndElement();
				tw.WriteEndElement();

				tw.Close();
			}
			catch
			{ }
		}
		#endregion

		#region Conversion
		/// <summary>
		/// Reads the unit conversion table from the measurements file: each Measurements start
		/// element becomes a ConversionEntity with a category, a unit name and a numeric ratio. The
		/// list is created before reading, so a failure partway returns the items parsed so far; a
		/// failure before that returns null.
		/// </summary>
		public static ArrayList ReadConversionItems()
		{
			ArrayList conversionList = null;
			try
			{
				string localizedPath = GetLocalizedPath(MeasurementsXMLName);
				// Uses the shared mTextReader field, so this must not run at the same time as
				// ReadCities.
				mTextReader = new XmlTextReader(localizedPath);
				mTextReader.WhitespaceHandling = WhitespaceHandling.Significant;
				// 50 is only the initial capacity; the list grows as needed.
				conversionList = new ArrayList(50);
				while (mTextReader.Read())
				{
					switch (mTextReader.Name)
					{
						// Each conversion item is itself an element named Measurements; nodes with
						// any other name, including the root, are ignored.
						case "Measurements":
							if (mTextReader.IsStartElement())
							{
								ConversionEntity newConversionItem = new ConversionEntity();
								newConversionItem.PrCategory = mTextReader.GetAttribute("Type");
								newConversionItem.PrConcreetType = mTextReader.GetAttribute("Name");
								String ratio = mTextReader.GetAttribute("Ratio");
								// Invariant parse, so "0.3048" reads the same under any culture.
								// Unlike the currency readers there is no fallback: a missing or
								// bad ratio throws and ends the read at that item.
								newConversionItem.PrRate = Double.Parse(ratio, NumberFormatInfo.InvariantInfo);
								conversionList.Add(newConversionItem);
							}
							break;
					}
				}
			}
			catch (Exception)
			{ }
			// Closed outside the try, so it runs after both success and failure.
			if (mTextReader != null)
			{
				mTextReader.Close();
			}
			// Callers get null, an empty list or a partial list, depending on where reading
			// stopped.
			return conversionList;
		}
		#endregion
	}
	#endregion
}
