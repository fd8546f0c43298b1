namespace BriroLixLogic.General
{
	/// <summary>
	/// Describe selected control by index
	/// </summary>
	public enum eAirlinesColumns
	{
		/// <summary>
		/// Numbering starts at 0, so values line up with zero-based column indexes.
		/// </summary>
		Code						= 0,
		Name						= 1,
	}
}
