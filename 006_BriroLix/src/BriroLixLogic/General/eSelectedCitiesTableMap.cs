namespace BriroLixLogic.General
{
	/// <summary>
	/// Used to map the different clocks from the database as we do not know where the user chose to display which clock
	/// </summary>
	public enum eSelectedCitiesTableMap
	{
		/// <summary>
		/// Mirrors eControlsIndex member for member; converting between the two needs a cast.
		/// </summary>
		MainClockControlIndex				= 0,
		UpLeftClockControlIndex				= 1,
		UpRightClockControlIndex			= 2,
		DownLeftClockControlIndex			= 3,
		DownRightClockControlIndex			= 4,
	}
}
