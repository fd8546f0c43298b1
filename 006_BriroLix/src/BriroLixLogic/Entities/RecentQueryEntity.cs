/*
 * Holds one earlier flight lookup: airline name, airline code and flight number.
 */
using BriroLixLogic.General;

namespace BriroLixLogic.Entities
{
	public class RecentQueryEntity
	{
		private string mAirlineName;
		private string mAirlineCode;
		private string mFlightNumber;
		
		
		public string PrAirlineName 
		{ 
			set {mAirlineName = value;}
			get {return mAirlineName;} 
		}

		public string PrAirlineCode 
		{ 
			set {mAirlineCode = value;}
			get {return mAirlineCode;} 
		}

		public string PrFlightNumber 
		{ 
			set {mFlightNumber = value;}
			get {return mFlightNumber;} 
		}

		#region overrides methods

		/// <summary>
		/// Shows the code and flight number joined by a space, not the airline name, so "AB" and
		/// "123" give "AB 123".
		/// </summary>
		public override string ToString()
		{
			return (mAirlineCode + " " + mFlightNumber );
		}

		#endregion
		
		public RecentQueryEntity()
		{
		}
	}
}
