namespace BriroLixLogic.General
{
	/// <summary>
	/// Summary description for eNavigationPosition.
	/// </summary>
	public enum eNavigationPosition
	{
		/// <summary>
		/// Up is 0, so an unset field of this type reads as Up.
		/// </summary>
		Up												= 0,
		Down											= 1,
	}
}
