/*
 * Names the selectable forms; the default value zero is Services.
 */
namespace BriroLixLogic.General
{
	public enum eBriroLixForms
	{
		Services,
		Clocks,
		Currency,
		FlightStatus,
		WorldMap,
        ImageryWeather,
		Weather
	}
}
