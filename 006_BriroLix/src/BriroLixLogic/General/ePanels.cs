namespace BriroLixLogic.General
{
	/// <summary>
	/// Describe panels which compose the whole application
	/// </summary>
	public enum ePanels
	{
		/// <summary>
		/// Each panel has an explicit value, so reordering members keeps their numbers.
		/// </summary>
		pnlMelteRexAbout								= 0,
		pnlFlightStatusAbout							= 1,
		pnlWeatherAbout									= 2,
	}
}
