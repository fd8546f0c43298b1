using System;
using System.Windows.Forms;

namespace SearchComboBoxControl
{
	public class SearchComboBox : System.Windows.Forms.ComboBox
	{
		public SearchComboBox()
		{
		}

		#region Utilities

		string GetNextChar(char TheChar, int MaxIndexAllowd, int ArrIndex)
		{
			char newChar = System.Convert.ToChar(TheChar);
			int newValue = System.Convert.ToInt32(newChar);
		
			//If we've exceeded the defined maximum chars from the num lock array then start from the begining
			if(ArrayLocalIndexChar[ArrIndex] >= MaxIndexAllowd)
			{
				newValue = newValue - MaxIndexAllowd + 1;
				ArrayLocalIndexChar[ArrIndex] = 0;
			}
			else
			{
				newValue++;
			}
			
			newChar = System.Convert.ToChar(newValue);
			
		
			return newChar.ToString();
		}

		#endregion

		#region Utilities for internal use only

		private void DefaultArrayValues()
		{
			for (int i = 0; i < ArrayLocalIndexChar.Length; i++)
			{
				ArrayLocalIndexChar[i] = 0;
			}
		}

		private void FoundRelevantItem(string lChosenChar)
		{
			for (int i=0 ; i < this.Items.Count ; i++) 
			{
				if (this.Items[i].ToString().Substring(0, 1).ToLower() == lChosenChar)
				{
					this.SelectedIndex = i;
					break;
				}
			}
		}

		#endregion

		private KeyEventArgs MyLast_e = new KeyEventArgs(Keys.Return);
		private string ChosenChar = "";

		private int[] ArrayLocalIndexChar = new int[8];

		private int[] ArrayMaxIndexAllowd = new int[8] {3, 3, 3, 3, 3, 4, 3, 4}; //{a, b, c, d, e, f, g, h} - default T9
	}
}
