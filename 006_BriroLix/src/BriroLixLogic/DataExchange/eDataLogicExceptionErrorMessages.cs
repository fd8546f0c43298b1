/*
 * Numbered error codes for the data logic layer: 0 means success, and each other value names one
 * failure, such as an empty weather list, an out-of-range control index, a missing city code, a
 * database update failure or no network connection.
 */
namespace BriroLixLogic.DataExchange
{
	// Defines
	public enum eDataLogicExceptionErrorMessages:int
	{
		OK											= 0,
		Weathers_Array_List_empty					= 1,
		City_Control_Index_Exceeded_bounderies		= 2,
		Weather_City_Code_Not_Found					= 3,
		Today_Not_Found_In_DB						= 4,
		ForeCast_Control_Index_Exceeded_bounderies	= 5,
		City_Code_Never_NULL						= 6,
		Country_Table_Error							= 7,
		CITY_CODES_NOT_IN_LIMITS					= 8,
		SAM_ANSWER_NEVER_NULL						= 9,
		SAM_FREE_TEXT_CITY_COULDNOT_FIND_CITY		= 10,
		DEGREES_MUST_CONVERT_TO_C_OR_F_ONLY			= 11,
		COULD_NOT_UPDATE_DB							= 12,
		COMPUTER_NOT_CONNECTED_TO_NETWORK			= 13,
		CLOCK_CONTROLS_INDEX_EXCEEDED_ARRAY			= 14,
	}
}
