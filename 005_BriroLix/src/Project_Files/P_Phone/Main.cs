using System.Resources;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using BriroLixLogic.General;

namespace BriroLix
{
    public enum FST_FORM_FACTORY_DEFAULTS
    {
        TEXT_RECT_WIDTH = 58,
        TEXT_RECT_HIGHT = 16,
        TEXT_X_LOCATION = 2,
        AIRLINE_TEXT_Y_LOCATION = 48,
        FLIGHT_TEXT_Y_LOCATION  = 70,
        DATE_TEXT_Y_LOCATION    = 92
    }
}
