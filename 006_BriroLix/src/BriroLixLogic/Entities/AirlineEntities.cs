/*
 * Holds two data classes. Airlines carry a code and a name and sort and display by name. Cities
 * keep every field as a string behind matching properties, with the country code taken from the
 * id.
 */
using System;

namespace BriroLixLogic.Entities
{
	#region class AirlineEntity

	public class AirlineEntity : IComparable
	{
		private string mAirlineCode;
		private string mAirlineName;
		
		public string PrAirlineCode 
		{ 
			set {mAirlineCode = value;}
			get {return mAirlineCode;} 
		}
		public string PrAirlineName 
		{ 
			set {mAirlineName = value;}
			get {return mAirlineName;} 
		}
		
		public AirlineEntity()
		{
		}
		#region overrides methods

		/// <summary>
		/// Returns only the name, or null if none was set.
		/// </summary>
		public override string ToString()
		{
			return mAirlineName ;
		}

		#endregion

		#region implementation of IComparable interface

		/// <summary>
		/// Orders by name, so comparing "B" with "A" gives a positive number. Any argument that is
		/// not an AirlineEntity, null included, throws ArgumentException. If this instance's name
		/// is null the call throws NullReferenceException.
		/// </summary>
		public int CompareTo(object other)
		{
			if (other is AirlineEntity)
			{
				AirlineEntity otherAirlineEntity = (AirlineEntity) other;
				return mAirlineName.CompareTo(otherAirlineEntity.mAirlineName);
			}
			else
			{
				throw new ArgumentException("object is not a AirlineEntity");
			}
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Every field starts null, and ToString returns the name.
	/// </summary>
	public class cityEntity
	{
		private string tab;
		private string id;
		private string code;
		private string countryCode;
		private string name;
		private string GMT;
		private string IsDst; 
		private string SWN; 
		private string SDN; 
		private string SMN; 
		private string EWN; 
		private string EDN; 
		private string EMN; 
		private string longitude; 
		private string latitude;

		public override string ToString()
		{
			return name;
		}
		/// <summary>
		/// The getter takes the first two characters of the id, not the value the setter stores, so
		/// "USNY" gives "US". An empty id gives "", a null id throws NullReferenceException, and a
		/// one-character id throws ArgumentOutOfRangeException.
		/// </summary>
		public string PrCountryCode {get{return(id !=""?id.Substring(0,2):"");} set {countryCode=value;}}
		public string PrTab { get { return tab; } set { tab = value; } } 
		public string PrCode { get { return code; } set { code = value; } } 
		public string PrID { get { return id; } set { id = value; } } 
		public string PrName { get { return name; } set { name = value; } } 
		public string PrGMT { get { return GMT; } set { GMT = value; } } 
		public string PrIsDst { get { return IsDst; } set { IsDst = value; } } 
		public string PrSWN { get { return SWN; } set { SWN = value; } } 
		public string PrSMN { get { return SMN; } set { SMN = value; } } 
		public string PrSDN { get { return SDN; } set { SDN = value; } } 
		public string PrEWN { get { return EWN; } set { EWN = value; } } 
		public string PrEMN { get { return EMN; } set { EMN = value; } } 
		public string PrEDN { get { return EDN; } set { EDN = value; } } 
		public string PrLongitude { get { return longitude; } set { longitude = value; } } 
		public string PrLatitude { get { return latitude; } set { latitude = value; } }

		public cityEntity() {}

	}
}
