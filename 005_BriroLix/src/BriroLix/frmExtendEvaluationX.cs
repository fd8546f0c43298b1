/*
 * Empty class holding only a parameterless constructor, without fields or methods.
 */
using System.Windows.Forms; 

namespace BriroLix
{
	public class frmExtendEvaluationX
	{
		public frmExtendEvaluationX()
		{
		}
	}
}
