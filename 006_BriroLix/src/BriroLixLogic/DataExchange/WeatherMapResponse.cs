using System;
using System.Collections;
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Summary description for WeatherMapResponse.
	/// </summary>
	/// 
	public class WeatherMapResponse : BaseResponse
	{
		/// <summary>
		/// Segment layout split by '~': 0 sub-header, 1 map header, 2 onward URLs.
		/// </summary>
		private enum eMainTokens 
		{
			SubHeader=0,
			Header=1,
			UrlStart=2
		};

		/// <summary>
		/// Token 0 is never read; eight tokens are required before any field is taken.
		/// </summary>
		private enum eWeatherMapResponseSubHeaderVars 
		{
			INIT=0,
			VERSION=1,
			CODE=2,
			KEY=3,
			ACKTOKEN=4,
			DAYS=5,
			CREDITS=6,
			MESSAGES=7,
			NUM_OF_VARS=8
		};
			
		private enum eWeatherMapResponseHeaderVars
		{
			VERSION=0,
			MAP_TYPE=1,
			MAP_NAME=2,
			LOCALIZED_NAME=3,
			NUM_OF_IMAGES=4,
			MAP_X=5,
			MAP_Y=6,
			NUM_OF_VARS=7};
		
		private string _InResponse="";
		private string _version="";
		private eSamServerErrorCodes _code = eSamServerErrorCodes.GENERR_REQUEST_PARSING;
		private string _key="";
		private string _ackToken="";
		private string _days="";
		private string _credits="";
		private string _messages="";
		private new string _headerParsedMessage="";
		private string _MapType;
		private string _MapName;
		private string _LocalizationName;
		private string _NumberOfImages="";
		/// <summary>
		/// Defaults of "0" let PrMapX and PrMapY return 0 before a header is parsed.
		/// </summary>
		private string _MapX="0";
		private string _MapY="0";

		public string ErrorMessages="";

		private ArrayList _UrlList = new ArrayList();
		
		public WeatherMapResponse()
		{
		}

		/// <summary>
		/// Non-numeric text gives 0.
		/// </summary>
		public int PrMapX
		{
			get
			{
				int res=0;
				try
				{
					res=Convert.ToInt32(this._MapX);
				}
				catch{}
				return res;
			}
		}
		public int PrMapY
		{
			get
			{
				int res=0;
				try
				{
					res=Convert.ToInt32(this._MapY);
				}
				catch{}
				return res;
			}
		}

		/*
		 *  Property Type:  String
		 *  This Property is a readonly Property.
		 *  The returned value is of the requested Map name
		 */
		public string PrMapName
		{
			get {return this._MapName;}
		}

		/// <summary>
		/// Returns the live list; it is never cleared, so repeated Parse calls add to it.
		/// </summary>
		public ArrayList PrUrlList
		{
			get
			{
				return _UrlList;
			}
		}
		public eSamServerErrorCodes PrErrorCode
		{
			get
			{
				return _code;	
			}
		}
		/// <summary>
		/// Every exception is swallowed, including a non-numeric code, so fields parsed before the
		/// failure keep their values and _code keeps its last assignment.
		/// </summary>
		public void Parse(string inString)
		{
			try
			{
				/*
				 * First parse the SAM header. the Header is comprised of 2 Legs.
				 * First Leg is made of tokens seperated by "|"  (1 until 8 tokens).
				 * Second Leg is Made of tokens separated by "~" then each Leg is
				 * separated by "|"
				 */
				this._headerParsedMessage=this.ParseHeader(inString);

				// save string for parsing later..
				this._InResponse = inString;

				char[] separatorToken = {'~'};
				string[] sParsedFirstLegInStringArray;
				string inLine = inString;
				string[] parsedSamHeaderArray = inLine.Split(separatorToken);

				string afterSubHeaderParsedMessage = parsedSamHeaderArray[0];
				// At first parsedSamHeaderArray[0] will hold the first Leg of the message
				// This section is the SAM version etc..
				// After this step parsedSamHeaderArray[0] will hold the second leg
				// which in our case is the Map protocol version and value..
				separatorToken[0] = '|';
				char[] separatorToken1 = {'|'};
				sParsedFirstLegInStringArray = afterSubHeaderParsedMessage.Split(separatorToken1);
				// if version is at least 8, we move forward..
				if (sParsedFirstLegInStringArray.Length >= (int)eWeatherMapResponseSubHeaderVars.NUM_OF_VARS)
				{
					_version = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.VERSION];
					_code = (eSamServerErrorCodes) Convert.ToInt32(sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.CODE]);
					_key = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.KEY];
					_ackToken = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.ACKTOKEN];
					_days = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.DAYS];
					_credits = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.CREDITS];
					_messages = sParsedFirstLegInStringArray[(int)eWeatherMapResponseSubHeaderVars.MESSAGES];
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

				// IF Protocol version is at least 7 token fits the weather map,
				//   then let's load the Data to the object...
				if(sParsedFirstLegInStringArray.Length >= (int)eWeatherMapResponseHeaderVars.NUM_OF_VARS)
				{
					// Overwrites the sub-header version with the map header's version.
					_version = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.VERSION];
					_MapType = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.MAP_TYPE];
					_MapName = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.MAP_NAME];
					_LocalizationName = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.LOCALIZED_NAME];
					_NumberOfImages = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.NUM_OF_IMAGES];
					_MapX = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.MAP_X];
					_MapY = sParsedFirstLegInStringArray[(int)eWeatherMapResponseHeaderVars.MAP_Y];
					try
					{
						// Check if there is a second error within the structure
						if (sParsedFirstLegInStringArray.Length>7)
						{
							char[] errorSeparator = {'^'};
							for (int i=6; i<sParsedFirstLegInStringArray.Length; i++)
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
				// Fewer than three segments means no URL segments.
				if (parsedSamHeaderArray.Length < 3)
				{
					return;
				}
			
			

				// Get The url Section Token Parsed
				for (int i=2; i<parsedSamHeaderArray.Length-1; i++)
				{
					//in line is: Protocol ~ MPV ~ Map|Loc||~URL|URL|URL~line2~line3
					_UrlList.Add(parsedSamHeaderArray[i]);
				}
			}
			catch
			{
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
			// Inclusive range, so codes between the listed ones are rejected too.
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
			// An empty or "#" message falls back to the header text. With no '^', the whole
			// message is returned.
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
			// Returns empty, not the header text, when there is no message.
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
