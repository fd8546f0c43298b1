/*
 * A combo box that steps a character forward within a limited range per slot, and selects the
 * first item whose text starts with a chosen character. GetNextChar checks the ArrayLocalIndexChar
 * counters against the ArrayMaxIndexAllowd limits, and DefaultArrayValues sets those counters back
 * to zero.
 */
using System;
using System.Windows.Forms;

namespace SearchComboBoxControl
{
    public class SearchComboBox : ComboBox
    {
       
        KeyEventArgs MyLast_e = new KeyEventArgs(Keys.Enter);
        string ChosenChar = "";
        /// <summary>
        /// One counter per slot, read and reset by GetNextChar; it must have as many entries as
        /// ArrayMaxIndexAllowd.
        /// </summary>
        int[] ArrayLocalIndexChar = new int[8] ;
        int[] ArrayMaxIndexAllowd = new int[8] { 3, 3, 3, 3, 3, 4, 3, 4 };
 

        private string GetNextChar(char TheChar, int MaxIndexAllowd, int ArrIndex)
        {
            Char NewChar = Convert.ToChar(TheChar);
            int NewCharAscii = Convert.ToInt32(NewChar);
            if (ArrayLocalIndexChar[ArrIndex] >= MaxIndexAllowd)
            {
                // Wraps back to the start of the range: with counter 3 and limit 3, 'c' (99)
                // becomes 99-3+1 = 97, which is 'a', and the counter resets.
                NewCharAscii = NewCharAscii - MaxIndexAllowd + 1;
                ArrayLocalIndexChar[ArrIndex] = 0;

            }
            else
            {
                NewCharAscii += 1;
            }

            NewChar = Convert.ToChar(NewCharAscii);
            return NewChar.ToString();
        }

        private void DefaultArrayValues()
        {
            for (int i = 0; i < ArrayLocalIndexChar.Length; i++)
            {
                ArrayLocalIndexChar[i] = 0;
            }

        }

        private void FoundRelevantItem(string lChosenChar)
        {
             
            for (int ItemsIndex = 0; ItemsIndex < this.Items.Count; ItemsIndex++)
            {
                string ItemText = Items[ItemsIndex].ToString();
                // Item text is lowercased before comparing, so lChosenChar must be lowercase to
                // match; if nothing matches, SelectedIndex stays unchanged.
                if (!string.IsNullOrEmpty(ItemText) && ItemText.Substring(0, 1).ToLower() == lChosenChar)
                {
                    SelectedIndex = ItemsIndex;
                    break;
                }
            }
         }
           
         
    }
}
