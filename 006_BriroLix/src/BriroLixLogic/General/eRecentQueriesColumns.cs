namespace BriroLixLogic.General
{
	/// <summary>
	/// Summary description for eRecentQueriesColumns.
	/// </summary>
	public enum eRecentQueriesColumns
	{
		/// <summary>
		/// Starts like eAirlinesColumns, Code 0 and Name 1, then adds FlightNumber at 2.
		/// </summary>
		AirlineCode										= 0,
		AirlineName										= 1,
		FlightNumber									= 2,
	}
}
