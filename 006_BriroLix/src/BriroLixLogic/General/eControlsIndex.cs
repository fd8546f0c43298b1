namespace BriroLixLogic.General
{
	/// <summary>
	/// Used to map the different clocks from the database as we do not know where the user chose to display which clock
	/// </summary>
	public enum eControlsIndex
	{
		/// <summary>
		/// Same numbers 0 to 4 as eSelectedCitiesTableMap, but a distinct type.
		/// </summary>
		MainClock					= 0,
		UpLeftClock					= 1,
		UpRightClock				= 2,
		DownLeftClock				= 3,
		DownRightClock				= 4,
	}
}
