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
		
		private string _InResponse="";
        private string _version="";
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
				if (sParsedFirstLegInStringArray.Length >= 8)
				{
					_version = sParsedFirstLegInStringArray[1];
					_code = (eSamServerErrorCodes) Convert.ToInt32(sParsedFirstLegInStringArray[2]);
					_key = sParsedFirstLegInStringArray[3];
					_ackToken = sParsedFirstLegInStringArray[4];
					_days = sParsedFirstLegInStringArray[5];
					_credits = sParsedFirstLegInStringArray[6];
					_messages = sParsedFirstLegInStringArray[7];
				}
				else
				{
					_code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
					return;
				}
				
				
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
				if(sParsedFirstLegInStringArray.Length >=6)
				{
					_mapProtocolVersion = sParsedFirstLegInStringArray[0];
					_mapName = sParsedFirstLegInStringArray[1];
					_mapVersion = sParsedFirstLegInStringArray[2];
					_NumberOfFlightRecords = sParsedFirstLegInStringArray[3];
					_CLToken = sParsedFirstLegInStringArray[4];
					_FlightStatusMessage = sParsedFirstLegInStringArray[5];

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

				if(PrNumberOfFlightRecords==0)
				{
					return;
				}

				for(int i = 3; i < parsedSamHeaderArray.Length - 1; i++ )
				{						
					FlightLeg flightLeg = new FlightLeg();
					inLine = parsedSamHeaderArray[i];
					
					// Parse by '|' and load the individual flight status object
					separatorToken[0] = '|';
					string[] parsedFirstLegArray = inLine.Split(separatorToken);

					flightLeg.CarrierCode = parsedFirstLegArray[0];
					flightLeg.CarrierName = parsedFirstLegArray[1];
					flightLeg.FlightDesignation1 = parsedFirstLegArray[2];
					flightLeg.FlightNum = parsedFirstLegArray[3];
					flightLeg.Equipment = parsedFirstLegArray[4];
					flightLeg.EquipmentChanged = parsedFirstLegArray[5];
					flightLeg.DepartureCityCode = parsedFirstLegArray[6];
					flightLeg.DepartureCityName = parsedFirstLegArray[7];
					flightLeg.DepartureAirportCode = parsedFirstLegArray[8];
					flightLeg.DepartureAirportName = parsedFirstLegArray[9];
					flightLeg.DepartureDelayStatusCode = parsedFirstLegArray[10];
					flightLeg.DepartureDelayStatusDescription = parsedFirstLegArray[11];
					flightLeg.DepartureDelayStatusDetailsCode = parsedFirstLegArray[12];
					flightLeg.DepartureDelayStatusDetailsDescription = parsedFirstLegArray[13];
					flightLeg.DepartureDelayReasonCode = parsedFirstLegArray[14];
					flightLeg.DepartureDelayReasonDescription = parsedFirstLegArray[15];
					flightLeg.DepartureDateScheduled = parsedFirstLegArray[16];
					flightLeg.DepartureDateEstimated = parsedFirstLegArray[17];
					flightLeg.DepartureDateActual = parsedFirstLegArray[18];
					flightLeg.DepartureDateChanged = parsedFirstLegArray[19];
					flightLeg.DepartureTerminal = parsedFirstLegArray[20];
					flightLeg.DepartureTerminalChanged = parsedFirstLegArray[21];
					flightLeg.DepartureGate = parsedFirstLegArray[22];
					flightLeg.DepartureGateChanged = parsedFirstLegArray[23];
					flightLeg.ArrivalCityCode = parsedFirstLegArray[24];
					flightLeg.ArrivalCityName = parsedFirstLegArray[25];
					flightLeg.ArrivalAirportCode = parsedFirstLegArray[26];
					flightLeg.ArrivalAirportName = parsedFirstLegArray[27];
					flightLeg.ArrivalDelayStatusCode = parsedFirstLegArray[28];
					flightLeg.ArrivalDelayStatusDescription = parsedFirstLegArray[29];
					flightLeg.ArrivalDelayStatusDetailsCode = parsedFirstLegArray[30];
					flightLeg.ArrivalDelayStatusDetailsDescription = parsedFirstLegArray[31];
					flightLeg.ArrivalDelayReasonCode = parsedFirstLegArray[32];
					flightLeg.ArrivalDelayReasonDescription = parsedFirstLegArray[33];
					flightLeg.ArrivalDateScheduled = parsedFirstLegArray[34];
					flightLeg.ArrivalDateEstimated = parsedFirstLegArray[35];
					flightLeg.ArrivalDateActual = parsedFirstLegArray[36];
					flightLeg.ArrivalDateChanged = parsedFirstLegArray[37];
					flightLeg.ArrivalTerminalActualOrScheduled = parsedFirstLegArray[38];
					flightLeg.ArrivalTerminalChanged = parsedFirstLegArray[39];
					flightLeg.ArrivalGateActualOrScheduled = parsedFirstLegArray[40];
					flightLeg.ArrivalGateChanged = parsedFirstLegArray[41];
					flightLeg.BaggageClaim = parsedFirstLegArray[42];
					flightLeg.BaggageClaimChanged = parsedFirstLegArray[43];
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
			if (_code >= (eSamServerErrorCodes)524289 && _code <=(eSamServerErrorCodes)524304)
			{
				return false;
			}
			return true;
		}

		public bool IsConnectionOK()
		{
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
