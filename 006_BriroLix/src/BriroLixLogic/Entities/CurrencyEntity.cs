/*
 * Holds a currency's country name, name, ISO code, country code and rate, with ToString giving a
 * combined label.
 */
namespace BriroLixLogic.Entities
{
	#region class CurrencyEntity

	public class CurrencyEntity
	{
		private string mCountryName;
		private string mName;
		private string mISOcode;
		private double mRate;
		private string mCountryCode;

		public string PrCountryCode 
		{ 
			set {mCountryCode	 = value;}
			get {return mCountryCode;} 
		}
		public string PrCountryName 
		{ 
			set {mCountryName = value;}
			get {return mCountryName;} 
		}
		public string PrName 
		{ 
			set {mName = value;}
			get {return mName;} 
		}
		public string PrISOcode 
		{ 
			set {mISOcode = value;}
			get {return mISOcode;} 
		}
		public double PrRate 
		{ 
			set {mRate = value;}
			get {return mRate;} 
		}
		
		#region overrides methods

		/// <summary>
		/// Joins country, name and ISO code, so "France", "Euro" and "EUR" give "France, Euro
		/// (EUR)". Parts never set appear as empty text.
		/// </summary>
		public override string ToString()
		{
			return this.PrCountryName + ", " + this.PrName + " (" + this.PrISOcode + ")";
		}

		#endregion
		
		public CurrencyEntity()
		{
		}
	}
	#endregion
}
