/*
 * Holds one conversion rate with its category and type, filled from a comma-separated line by
 * FromString.
 */
using System;
using BriroLixLogic.General;
using System.Globalization;

namespace BriroLixLogic.Entities
{
    public class ConversionEntity
    {
        string mCategory;
        string mConcreetType;
        double mRate = 0;

        public ConversionEntity()
        {
        }

        public string PrCategory 
        { 
            get { return mCategory; }
            set { mCategory = value; }
        }

        public string PrConcreetType 
        { 
            get { return mConcreetType; }
            set { mConcreetType = value; }
        }

        public double PrRate 
        { 
            get { return mRate;}
            set { mRate = value; }
        }

        /// <summary>
        /// With fewer than three comma fields it returns false and changes nothing. Fields beyond
        /// the third are ignored.
        /// </summary>
        public bool FromString(string s)
        {
            string strEntity = s;
            string[] strEntityArray = strEntity.Split(',');

            if (strEntityArray.Length >= 3)
            {
                PrCategory = strEntityArray[0];
                PrConcreetType = strEntityArray[1];
                // Parses with the invariant culture, so the decimal separator is always '.' and
                // "Length,Meter,1.5" sets the rate to 1.5. A non-numeric rate throws
                // FormatException after category and type have already been set.
                PrRate = double.Parse(strEntityArray[2],NumberFormatInfo.InvariantInfo);
                return true;
            }
            return false;

        }
    }

}
