/*
 * Mask that keeps only the low 16 bits of a value.
 */
namespace BriroLixLogic.DataExchange
{
	public enum eMasks : int
	{
		eSamServerOkMask			= 0xFFFF,
	}
}
