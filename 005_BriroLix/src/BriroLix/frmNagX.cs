/*
 * Declares a public class frmNagX whose only member is an empty constructor.
 */
using BriroLixLogic.General;
using System.Windows.Forms;
using ImageLabelControl;

namespace BriroLix
{
    public class frmNagX
    {
        public frmNagX()
        {
        }
    }


}
