/*
 * Auto-update frequencies from most to least often; the default value zero means TWICE_A_DAY.
 */
namespace BriroLixLogic.General
{
	public enum eAutoUpdateIndex
	{
		TWICE_A_DAY,
		ONCE_A_DAY,
		EVERY_OTHER_DAY,
		Never
	}
}
