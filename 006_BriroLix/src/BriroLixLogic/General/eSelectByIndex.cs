namespace BriroLixLogic.General
{
	/// <summary>
	/// Describe selection type of a city
	/// </summary>
	public enum eSelectByIndexes
	{
		/// <summary>
		/// The type is named eSelectByIndexes, not eSelectByIndex like its file.
		/// </summary>
		FROM_LIST										= 0,
		FROM_SEARCH										= 1,
		FROM_US_ZIP										= 2,
	}
}
