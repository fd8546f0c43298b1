/*
 * Holds one clothing category and subcategory parsed from a comma-separated line. Table rows are
 * added later as comma-split string arrays and read back by index.
 */
using System;
using System.Collections;

using BriroLixLogic.General;


namespace BriroLixLogic.Entities
{
	public class ClothingEntity
	{
		string mCategory;
		string mSubCategory;
		/// <summary>
		/// Exposed through PrCountries for callers to fill; nothing in this class adds to it.
		/// </summary>
		ArrayList mCountries = new ArrayList(4);


		// rows data is stored as an array of strings
		ArrayList mRows = new ArrayList(4);
	
		/// <summary>
		/// Runs FromString, so a line with no comma leaves both names null without raising an
		/// error.
		/// </summary>
		public ClothingEntity(string strEntity)
		{
			FromString(strEntity);
		}
	
		public string PrCategory
		{
			get
			{
				return mCategory;
			}
			set
			{
				mCategory = value;
			}
		}
	
		public string PrSubCategory
		{
			get
			{
				return mSubCategory;
			}
			set
			{
				mSubCategory = value;
			}
		}

		public ArrayList PrCountries
		{
			get
			{
				return mCountries;
			}
		}

		/// <summary>
		/// A row is stored only if it contains a comma. "a,b" is kept as {"a","b"} and returns
		/// true, while "a" returns false and adds nothing.
		/// </summary>
		public bool AddClothingRow(string s)
		{
			string strEntity = s;
			string[] strEntityArray = strEntity.Split(',');

			if (strEntityArray.Length > 1)
			{
				mRows.Add(strEntityArray);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Indexes follow the order in which rows were accepted. An index out of range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string[] GetClothingRow(int i)
		{
			return (string[])mRows[i];
		}
		
		/// <summary>
		/// Takes the first two comma fields and ignores the rest, so "Men,Shirts,x" sets Men and
		/// Shirts.
		/// </summary>
		public bool FromString(string s)
		{
			string strEntity = s;
			string[] strEntityArray = strEntity.Split(',');

			if (strEntityArray.Length >= 2)
			{
				PrCategory = strEntityArray[0];
				PrSubCategory = strEntityArray[1];
				return true;
			}
			return false;
		}
	}
}
