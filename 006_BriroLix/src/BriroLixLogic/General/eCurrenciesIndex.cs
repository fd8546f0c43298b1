namespace BriroLixLogic.General
{
	/// <summary>
	/// Used to map the different currencies
	/// </summary>
	public enum eCurrenciesIndex
	{
		/// <summary>
		/// MainCurrency is 0, which is also the default value of this enum.
		/// </summary>
		MainCurrency				= 0,
		OtherCurrency1				= 1,
		OtherCurrency2				= 2,
	}
}
