/*
 * Declares an empty class with a constructor that does nothing.
 */
namespace BriroLix
{
    
    
    public class frmMeasurementsX
    {
        public frmMeasurementsX()
        {
        }
    }
}
