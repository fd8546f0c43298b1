/*
 * Holds a start and an end leg index as two public integer fields that callers read and set
 * directly.
 */
namespace BriroLix
{
	/// <summary>
	/// 
	/// Class Name: 	LegsStartEndIndexes
	/// 
	/// </summary>
	public class 	LegsStartEndIndexes
	{
		/// <summary>
		/// Both indexes start at zero until a caller assigns them.
		/// </summary>
		public 	int 							StartLegIndex					= 0;
		public 	int 							EndLegIndex						= 0;

		#region SYS:	Constructor and dispose
		//--------------------------------------------------------------------------------------------
		//--------------------------------------------------------------------------------------------
		public LegsStartEndIndexes()
		{
		}
		#endregion SYS:	Constructor and dispose


	}
}
