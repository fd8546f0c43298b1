namespace BriroLixLogic.General
{
	/// <summary>
	/// GlobalEntity describes key names inside system global entity.
	/// </summary>
	public enum eGlobalEntity
	{
		nkey											= 0,
		Agent											= 1,
		/// <summary>
		/// Value 2 is unused; numbering jumps from Agent at 1 to UserEmail at 3.
		/// </summary>
		UserEmail										= 3,
		UserPassword									= 4,
		ActivationCode									= 5,
		DeviceId										= 6,
		/// <summary>
		/// will store the access code for a prepaid user, which was not yet activated. after activation, if activated, will move to activation code and delete by SAm - 10.08.05
		/// </summary>
		NotApprovedActivationCode						= 7,
	}
}
