using System;
using System.Collections;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for FlightStatusResponse.
	/// </summary>
	public class FlightStatusResponse : BaseResponse
	{
		public FlightStatusResponse()
		{
		}
		
		/// <summary>
		/// Hides the base field of the same name; IsConnectionOK and GetSamError read this copy,
		/// which Parse fills.
		/// </summary>
		private string _InResponse="";
        private string _version="";
        /// <summary>
        /// A response that was never parsed, or whose sub-header is too short, reports a parsing
        /// error.
        /// </summary>
        private eSamServerErrorCodes _code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
        private string _key="";		
        private string _ackToken="";
        private string _days="";
        private string _credits="";
        private string _messages="";		
		// Response to MPG Mapping protocol
		private new string _headerParsedMessage="";
		private string _mapProtocolVersion="";
		private string _mapName="";
		private string _mapVersion="";
		private string _NumberOfFlightRecords="";
		private string _CLToken="";
		private string _FlightStatusMessage="";

		public ArrayList Legs = new ArrayList();

		public string ErrorMessages="";

		public eSamServerErrorCodes PrErrorCode
		{
			get
			{
				return _code;	
			}
		}

		/// <summary>
		/// Empty or non-numeric record text gives 0, because the conversion failure is swallowed.
		/// </summary>
		public int PrNumberOfFlightRecords
		{
			get
			{
				int res=0;
				if (_NumberOfFlightRecords != null)
				{
					try
					{
						res = Convert.ToInt32(_NumberOfFlightRecords);
					}
					catch
					{
					}
				}
				return res;
			}
		}

		public string[] CarrierList;

		/// <summary>
		/// Legs and ErrorMessages are appended to and never cleared, so parsing twice into one
		/// object accumulates both.
		/// </summary>
		public void Parse(string inString)
		{
			try
			{
				_headerParsedMessage=this.ParseHeader(inString);
				_InResponse = inString;

				/*
				 * First parse the SAM header. the Header is comprised of two Legs
				 * First Leg is made of tokens seperated by "|"  (1 until 8 tokens)
				 * Second Leg is Made of token seperated by "~"  then each token is seperated by "|"
				 */
				char[] separatorToken = {'~'};
				string[] sParsedFirstLegInStringArray;
				string inLine = inString;
				string[] parsedSamHeaderArray = inLine.Split(separatorToken);

				// At first parsedSamHeaderArray[0] will hold the first Leg of the message
				// This section is the SAM version etc..
				// After this step parsedSamHeaderArray[0] will hold the second leg
				// which in our case is the Map protocol version and value..
				separatorToken[0] = '|';
				char[] separatorToken1 = {'|'};
				sParsedFirstLegInStringArray = parsedSamHeaderArray[0].Split(separatorToken1);

				// if version is at least x, we move forward..
				if (sParsedFirstLegInStringArray.Length >= (int)eFlightStatusResponseSubHeaderVars.NUM_OF_VARS)
				{
					_version = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.VERSION];
					// A non-numeric code throws, and the catch below rethrows it to the caller;
					// _version is already set by then.
					_code = (eSamServerErrorCodes) Convert.ToInt32(sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.CODE]);
					_key = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.KEY];
					_ackToken = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.ACKTOKEN];
					_days = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.DAYS];
					_credits = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.CREDITS];
					_messages = sParsedFirstLegInStringArray[(int)eFlightStatusResponseSubHeaderVars.MESSAGES];
				}
				else
				{
					// Too few sub-header tokens: mark a parsing error and stop, so the map header,
					// carriers and legs stay empty.
					_code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
					return;
				}
				
				
				// A sub-header with no '~' at all ends parsing here with no legs.
				if (parsedSamHeaderArray.Length < 2)
				{
					return;
				}
				// parsedSamHeaderArray[0] will hold the result of the message Token by token.
				// At this stage the 1st SAM section is parsed,
				// Now get the MAP within the Socket if exists...
				string sSecondLegInString = parsedSamHeaderArray[1];
				separatorToken[0] = '|';
				sParsedFirstLegInStringArray = sSecondLegInString.Split(separatorToken1);

				// IF Protocol version is at least 6 tokens fits the flight status,
				//   then let's load the Data to the object...
				if(sParsedFirstLegInStringArray.Length >= (int)eFlightStatusResponseHeaderVars.NUM_OF_VARS)
				{
					_mapProtocolVersion = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.MAP_PROTOCOL_VER];
					_mapName = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.MAP_NAME];
					_mapVersion = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.MAP_VERSION];
					_NumberOfFlightRecords = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.NUM_OF_RECORDS];
					_CLToken = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.CLT_TOKEN];
					_FlightStatusMessage = sParsedFirstLegInStringArray[(int)eFlightStatusResponseHeaderVars.FLS_MESSAGES];

					// Keep the stored token in step with the server
					if (GlobalFunctions.GetGlobals().PrCLtoken != _CLToken)
					{
						GlobalFunctions.GetGlobals().PrCLtoken = _CLToken;
						GlobalXmlFunctions.WriteGlobalEntity();
					}

					try
					{
						// Check if there is a second error within the structure
						if (sParsedFirstLegInStringArray.Length>5)
						{
							char[] errorSeparator = {'^'};
							for (int i=5; i<sParsedFirstLegInStringArray.Length; i++)
							{
								string[] SamError=sParsedFirstLegInStringArray[i].Split(errorSeparator);
								if (SamError.Length>1)
								{
									ErrorMessages+=SamError[1] + "  ";
								}
							}
						}
					}
					catch{}// Do nothing..
				}

				if (parsedSamHeaderArray.Length < 3)
				{
					return;
				}

				// The third leg holds the carrier list
				CarrierList = parsedSamHeaderArray[2].Split(separatorToken1);

				// A record count of zero, or one that cannot be read, yields no legs even if leg
				// segments follow.
				if(PrNumberOfFlightRecords==0)
				{
					return;
				}

				// With 6 segments, legs come from segments 3 and 4; segment 5 is skipped.
				for(int i = 3; i < parsedSamHeaderArray.Length - 1; i++ )
				{						
					FlightLeg flightLeg = new FlightLeg();
					inLine = parsedSamHeaderArray[i];
					
					// Parse by '|' and load the individual flight status object
					separatorToken[0] = '|';
					// A leg with fewer tokens than eLegResponseVars indexes throws out of Parse,
					// and the legs already added stay in Legs.
					string[] parsedFirstLegArray = inLine.Split(separatorToken);

					flightLeg.CarrierCode = parsedFirstLegArray[(int)eLegResponseVars.CarrierCode];
					flightLeg.CarrierName = parsedFirstLegArray[(int)eLegResponseVars.CarrierName];
					flightLeg.FlightDesignation1 = parsedFirstLegArray[(int)eLegResponseVars.FlightDesignation1];
					flightLeg.FlightNum = parsedFirstLegArray[(int)eLegResponseVars.FlightNum];
					flightLeg.Equipment = parsedFirstLegArray[(int)eLegResponseVars.Equipment];
					flightLeg.EquipmentChanged = parsedFirstLegArray[(int)eLegResponseVars.EquipmentChanged];
					flightLeg.DepartureCityCode = parsedFirstLegArray[(int)eLegResponseVars.DepartureCityCode];
					flightLeg.DepartureCityName = parsedFirstLegArray[(int)eLegResponseVars.DepartureCityName];
					flightLeg.DepartureAirportCode = parsedFirstLegArray[(int)eLegResponseVars.DepartureAirportCode];
					flightLeg.DepartureAirportName = parsedFirstLegArray[(int)eLegResponseVars.DepartureAirportName];
					flightLeg.DepartureDelayStatusCode = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayStatusCode];
					flightLeg.DepartureDelayStatusDescription = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayStatusDescription];
					flightLeg.DepartureDelayStatusDetailsCode = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayStatusDetailsCode];
					flightLeg.DepartureDelayStatusDetailsDescription = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayStatusDetailsDescription];
					flightLeg.DepartureDelayReasonCode = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayReasonCode];
					flightLeg.DepartureDelayReasonDescription = parsedFirstLegArray[(int)eLegResponseVars.DepartureDelayReasonDescription];
					flightLeg.DepartureDateScheduled = parsedFirstLegArray[(int)eLegResponseVars.DepartureDateScheduled];
					flightLeg.DepartureDateEstimated = parsedFirstLegArray[(int)eLegResponseVars.DepartureDateEstimated];
					flightLeg.DepartureDateActual = parsedFirstLegArray[(int)eLegResponseVars.DepartureDateActual];
					flightLeg.DepartureDateChanged = parsedFirstLegArray[(int)eLegResponseVars.DepartureDateChanged];
					flightLeg.DepartureTerminal = parsedFirstLegArray[(int)eLegResponseVars.DepartureTerminal];
					flightLeg.DepartureTerminalChanged = parsedFirstLegArray[(int)eLegResponseVars.DepartureTerminalChanged];
					flightLeg.DepartureGate = parsedFirstLegArray[(int)eLegResponseVars.DepartureGate];
					flightLeg.DepartureGateChanged = parsedFirstLegArray[(int)eLegResponseVars.DepartureGateChanged];
					flightLeg.ArrivalCityCode = parsedFirstLegArray[(int)eLegResponseVars.ArrivalCityCode];
					flightLeg.ArrivalCityName = parsedFirstLegArray[(int)eLegResponseVars.ArrivalCityName];
					flightLeg.ArrivalAirportCode = parsedFirstLegArray[(int)eLegResponseVars.ArrivalAirportCode];
					flightLeg.ArrivalAirportName = parsedFirstLegArray[(int)eLegResponseVars.ArrivalAirportName];
					flightLeg.ArrivalDelayStatusCode = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayStatusCode];
					flightLeg.ArrivalDelayStatusDescription = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayStatusDescription];
					flightLeg.ArrivalDelayStatusDetailsCode = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayStatusDetailsCode];
					flightLeg.ArrivalDelayStatusDetailsDescription = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayStatusDetailsDescription];
					flightLeg.ArrivalDelayReasonCode = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayReasonCode];
					flightLeg.ArrivalDelayReasonDescription = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDelayReasonDescription];
					flightLeg.ArrivalDateScheduled = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDateScheduled];
					flightLeg.ArrivalDateEstimated = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDateEstimated];
					flightLeg.ArrivalDateActual = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDateActual];
					flightLeg.ArrivalDateChanged = parsedFirstLegArray[(int)eLegResponseVars.ArrivalDateChanged];
					flightLeg.ArrivalTerminalActualOrScheduled = parsedFirstLegArray[(int)eLegResponseVars.ArrivalTerminalActualOrScheduled];
					flightLeg.ArrivalTerminalChanged = parsedFirstLegArray[(int)eLegResponseVars.ArrivalTerminalChanged];
					flightLeg.ArrivalGateActualOrScheduled = parsedFirstLegArray[(int)eLegResponseVars.ArrivalGateActualOrScheduled];
					flightLeg.ArrivalGateChanged = parsedFirstLegArray[(int)eLegResponseVars.ArrivalGateChanged];
					flightLeg.BaggageClaim = parsedFirstLegArray[(int)eLegResponseVars.BaggageClaim];
					flightLeg.BaggageClaimChanged = parsedFirstLegArray[(int)eLegResponseVars.BaggageClaimChanged];
					// This is the local time of parsing, not a time sent by the server.
					flightLeg.LastFlightStatusUpdate = DateTime.Now.ToString();
					this.Legs.Add(flightLeg);
				}
			}
			catch(Exception e)
			{
				// We will return an Exception..
				throw e;
			}
		}

		// check if user is legal.
		// check only if error is one of the followings:
		// 524289 illegal code
		// 524290 subscription code not found
		// 524291 subscription list empty
		// 524292 subscription code has unknown status
		// 524295 subscription is expired
		// 524296 wrong code in the message.

		// 524297 server dead
		// 524298 subscription has no credits
		// 524299 to many codes
		// 524304 subscription has no days

		public bool IsUserLegal()
		{
			// The range is inclusive, so codes between the listed ones, such as 524293 or 524300,
			// also count as not legal.
			if (_code >= (eSamServerErrorCodes)524289 && _code <=(eSamServerErrorCodes)524304)
			{
				return false;
			}
			return true;
		}

		public bool IsConnectionOK()
		{
			// Compares against the localized resource text, so it depends on ParseHeader returning
			// that exact string.
			if (_headerParsedMessage == GlobalFunctions.GetResourceString("strConnectionToInternetFailed"))
			{return false;}
			else { return true;}
		}
		/*
		* Extract the messages from the response message.
		* Please check ENUM to see what is the meaning of this message.
		*/

		public string GetSamError()
		{			
			// An empty or "#" message means none, and the header text is returned instead. With no
			// '^', IndexOf gives -1 and the whole message is returned.
			if (_messages == "" || _messages == "#")
			{
				return _headerParsedMessage;
			}
			else
			{
				string errmsg="";

				int begin = _messages.IndexOf("^",0);
				
				errmsg= _messages.Substring(begin+1) ;
				return errmsg;
			}

		}

		public string GetSamSubscriptionMessage()
		{			
			// Same extraction as GetSamError, but with no message the result is empty rather than
			// the header text.
			if (_messages == "" || _messages == "#")
			{
				return "";
			}
			else
			{
				string errmsg="";
				int begin = _messages.IndexOf("^",0);
				
				errmsg= _messages.Substring(begin+1) ;
				return errmsg;
			}
		}
		
	}
}
