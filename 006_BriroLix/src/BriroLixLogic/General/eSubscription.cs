namespace BriroLixLogic.General
{
	/// <summary>
	/// eSubscription describes the number of PIN digits
	/// </summary>
	public enum eSubscription : int
	{
		/// <summary>
		/// A length, not an index; an int cast reads it as 4.
		/// </summary>
		PasswordLength = 4,
	}
}
