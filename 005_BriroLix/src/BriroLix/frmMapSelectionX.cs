/*
 * Declares empty classes with only a parameterless constructor and no members.
 */
namespace BriroLix
{


    public class frmMapSelectionX
    {
        public frmMapSelectionX()
        {
        }
    }
}
