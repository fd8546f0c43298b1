/*
 * Integer constants named as the clock panel's default size and text row positions.
 */
namespace ClockControl
{
    enum CLOCK_PANEL_FACTORY_DEFAULTS
    {
        CONTROL_WIDTH = 88,
        CONTROL_HIGHT = 52,
        TIME_LABEL_Y_LOCATION = 2,
        CITY_Y_LOCATION = 35,
        DATE_Y_LOCATION = 20
    }
}
