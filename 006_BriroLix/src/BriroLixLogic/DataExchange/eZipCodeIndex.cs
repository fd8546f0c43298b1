/*
 * Field positions of the city code (1) and city name (3).
 */
namespace BriroLixLogic.DataExchange
{
	// Defines
	public enum eZipCodeIndex
	{
		CityCode										= 1,
		CityName										= 3,
	}
}
