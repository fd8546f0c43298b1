using System;
using System.Windows.Forms;

namespace SearchComboBoxControl
{
	public class SearchComboBox : System.Windows.Forms.ComboBox
	{
		public SearchComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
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

		// The keypad keys 2..9 pick the item starting with the key's letter; the same key again moves to its next letter.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			int arrIndex = e.KeyCode - Keys.D2;
			if (arrIndex >= 0 && arrIndex < ArrayMaxIndexAllowd.Length)
			{
				if (MyLast_e.KeyCode != e.KeyCode)
				{
					DefaultArrayValues();
					char firstChar = 'a';
					for (int i = 0; i < arrIndex; i++)
					{
						firstChar += (char)ArrayMaxIndexAllowd[i];
					}
					ChosenChar = ((char)(firstChar - 1)).ToString();
				}
				ChosenChar = GetNextChar(ChosenChar[0], ArrayMaxIndexAllowd[arrIndex], arrIndex);
				ArrayLocalIndexChar[arrIndex]++;
				FoundRelevantItem(ChosenChar);
				e.SuppressKeyPress = true;
			}
			MyLast_e = e;
			base.OnKeyDown(e);
		}

		// Typed letters pick the first item starting with what was typed within a second, as a pick-only list does on Windows.
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			mTyped = (DateTime.Now - mLastTyped).TotalSeconds < 1 ? mTyped + e.KeyChar : e.KeyChar.ToString();
			mLastTyped = DateTime.Now;
			int index = this.FindString(mTyped);
			if (index >= 0)
			{
				this.SelectedIndex = index;
			}
			e.Handled = true;
		}

		private string mTyped = "";
		private DateTime mLastTyped = DateTime.MinValue;

		private KeyEventArgs MyLast_e = new KeyEventArgs(Keys.Return);
		private string ChosenChar = "";

		private int[] ArrayLocalIndexChar = new int[8];

		private int[] ArrayMaxIndexAllowd = new int[8] {3, 3, 3, 3, 3, 4, 3, 4}; //{a, b, c, d, e, f, g, h} - default T9
	}
}
