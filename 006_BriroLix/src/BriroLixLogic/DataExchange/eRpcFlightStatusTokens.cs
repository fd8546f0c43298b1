/*
 * Holds the positions of the header fields in a server response string, and the data-exchange
 * error codes. eHeaderMinIndex and eHeaderMaxIndex bound positions 0 to 7, and COUNT gives those
 * eight fields. The error codes are separate bits, 1, 2 and 4.
 */
using BriroLixLogic.General;

namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Texts Response RPCs givan by items.
	/// </summary>
	public enum eServerStringPlaceHolders
	{
		eMMT											= 0,
		eVER											= 1,
		eCODE											= 2,
		eKEY											= 3,
		eACKTOKEN										= 4,
		eDAYS											= 5,
		eCREDITS										= 6,

		eMESSAGES										= 7,
		eHeaderMaxIndex									= 7,
		eHeaderMinIndex									= 0,

		COUNT											= 8,
	}

	public enum DataExchangeErrorMessage
	{
		eDataCorrupted									= 0x0001,
		eVersionUnknown									= 0x0002,
		eOpcodeUnknown									= 0x0004,
	}
}
