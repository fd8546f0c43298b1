/*
 * Holds a state's ISO code, name and the code of its country, with ToString giving the name.
 */
namespace BriroLixLogic.Entities
{
	#region class StateEntity

	public class StateEntity
	{
		private string mISOCode;
		private string mName;
		private string mCountryCode;

		public string PrISOCode 
		{ 
			set {mISOCode = value;}
			get {return mISOCode;} 
		}

		public string PrName 
		{ 
			set {mName = value;}
			get {return mName;} 
		}

		public string PrCountryCode 
		{ 
			set {mCountryCode = value;}
			get {return mCountryCode;} 
		}

		#region overrides methods

		/// <summary>
		/// Returns only the name, or null if none was set.
		/// </summary>
		public override string ToString()
		{
			return mName;
		}

		#endregion
		
		public StateEntity()
		{
		}
	}
	#endregion
}
