/*
 * Maps numeric sky codes from weather data to icon numbers and loads the matching GIF icons,
 * caching them per size in static arrays. It also converts Fahrenheit text to the chosen unit
 * system, finds a date's slot in a forecast list, and downloads a map image to a file next to the
 * assembly. The two sky-code entry points parse the string code, pass it through
 * GetGifNumFromSkyCode and then getIconImage, and fall back to the NO_WEATHER_ICON image when no
 * image comes back. getIconImage and the download method both set GlobalFunctions.AssemblyPath
 * first if it is empty, since every file path here is built from it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;

using System.Drawing;

using BriroLixLogic.Entities;

namespace BriroLixLogic.General
{
	/// <summary>
	/// Every member is static, so the icon caches and the public settings fields are shared by
	/// every caller in the process.
	/// </summary>
	public class GlobalWeatherFunctions
	{
		//The weather icons available from TWC are lumped together into 50 catagories (as far as I can tell).
		//Here we list the number of those weather catagories available.
		public static int NUM_OF_WEATHER_ICONS = 50;
		/// <summary>
		/// Lazy cache of full-size icons indexed by icon number; a null slot means the icon has not
		/// been loaded yet or its last load gave nothing. Its length is fixed from
		/// NUM_OF_WEATHER_ICONS when the type initializes, and getIconImage's bounds check reads
		/// the same field, so the two agree only while that field keeps its initial value.
		/// </summary>
		private static System.Drawing.Image[] IconImageList = new System.Drawing.Image[NUM_OF_WEATHER_ICONS];
		/// <summary>
		/// Same lazy cache as IconImageList, but for the "small" variants; the two arrays are
		/// filled independently, so loading one size never loads the other.
		/// </summary>
		private static System.Drawing.Image[] SmallIconImageList = new System.Drawing.Image[NUM_OF_WEATHER_ICONS];
		//The weather icon used when the weather icon is unknown or no weather icon is available.
		public static int NO_WEATHER_ICON = 44;
		public static int NUM_OF_CURRENT_CONDITION_HOURS = 4;


		/// <summary>
		/// Translates a sky code into an icon number by testing exact values in order and stopping
		/// at the first match. Ranges are not used, so codes between listed values, negative codes
		/// and zero all get NO_WEATHER_ICON. For example, 402 matches the second branch and gives
		/// 4, while 403 matches nothing and gives 44.
		/// </summary>
		public static int GetGifNumFromSkyCode(int skyCode)
		{
			// Start at the fallback so every unmatched code returns it without a final else.
			// Because 44 is itself not a listed code, passing NO_WEATHER_ICON back in as a sky
			// code also returns 44; the string-based callers rely on this when parsing fails.
			int retNum = NO_WEATHER_ICON;
			// Many codes share one icon, so several results repeat; the result is an index into
			// the icon arrays and must stay within 0 to NUM_OF_WEATHER_ICONS - 1, or getIconImage
			// swaps it for the fallback.
			if(skyCode == 300 || skyCode == 310)
			{
				retNum = 3;
			}
			else if((skyCode == 400)||(skyCode == 402) || (skyCode == 410) || (skyCode == 412) )
			{
				retNum = 4;
			}
			else if(skyCode == 500 || skyCode == 510 )
			{
				retNum = 5;
			}
			else if((skyCode == 600) || (skyCode == 601) || (skyCode == 610) || (skyCode == 611) )
			{
				retNum = 6;
			}
			else if((skyCode == 700) || (skyCode == 701) || (skyCode == 710) || (skyCode == 711) )
			{
				retNum = 7;
			}
			else if(skyCode == 800)
			{
				retNum = 8;
			}
			else if(skyCode == 810)
			{
				// 810 and several other codes ending in 10 (910, 2610, 2710 and so on up to 4510)
				// all land on icon 24, while their partner codes ending in 00 usually get their
				// own icon.
				retNum = 24;
			}
			else if(skyCode == 850)
			{
				retNum = 20;
			}
			else if(skyCode == 900)
			{
				retNum = 9;
			}
			else if(skyCode == 910)
			{
				retNum = 24;
			}
			else if(skyCode == 950)
			{
				retNum = 20;
			}
			else if((skyCode == 1000) || (skyCode == 1001) || (skyCode == 1002) || (skyCode == 1010) || (skyCode == 1011) || (skyCode == 1012) || (skyCode == 1051) )
			{
				retNum = 10;
			}
			else if((skyCode == 1100) || (skyCode == 1110) || (skyCode == 1140) || (skyCode == 1170) )
			{
				retNum = 11;
			}
			else if((skyCode == 1200) || (skyCode == 1210) || (skyCode == 1240) || (skyCode == 1270) )
			{
				retNum = 12;
			}
			else if(skyCode == 1201)
			{
				retNum = 11;
			}
			else if(skyCode == 1211)
			{
				retNum = 11;
			}
			else if(skyCode == 1251)
			{
				retNum = 11;
			}
			else if(skyCode == 1300)
			{
				retNum = 13;
			}
			else if(skyCode == 1310)
			{
				retNum = 13;
			}
			else if(skyCode == 1400)
			{
				retNum = 14;
			}
			else if(skyCode == 1410)
			{
				retNum = 14;
			}
			else if(skyCode == 1600)
			{
				retNum = 16;
			}
			else if( (skyCode == 1601) )
			{
				retNum = 14;
			}
			else if( (skyCode == 1610) )
			{
				retNum = 16;
			}
			else if((skyCode == 1611) || (skyCode == 1651))
			{
				retNum = 14;
			}
			else if((skyCode == 1800) || (skyCode == 1801))
			{
				retNum = 18;
			}
			else if((skyCode == 1810) || (skyCode == 1811))
			{
				retNum = 18;
			}
			else if(skyCode == 2000)
			{
				retNum = 20;
			}
			else if(skyCode == 2010)
			{
				retNum = 20;
			}
			else if(skyCode == 2600)
			{
				retNum = 26;
			}
			else if(skyCode == 2610)
			{
				retNum = 24;
			}
			else if(skyCode == 2700)
			{
				retNum = 27;
			}
			else if(skyCode == 2710)
			{
				retNum = 24;
			}
			else if(skyCode == 2800)
			{
				retNum = 28;
			}
			else if(skyCode == 2810)
			{
				retNum = 24;
			}
			else if(skyCode == 2900)
			{
				retNum = 29;
			}
			else if(skyCode == 2910)
			{
				retNum = 24;
			}
			else if(skyCode == 3000)
			{
				retNum = 30;
			}
			else if(skyCode == 3010)
			{
				retNum = 24;
			}
			else if(skyCode == 3100)
			{
				retNum = 31;
			}
			else if(skyCode == 3110)
			{
				retNum = 24;
			}
			else if(skyCode == 3200)
			{
				retNum = 32;
			}
			else if(skyCode == 3210)
			{
				retNum = 24;
			}
			else if(skyCode == 3300)
			{
				retNum = 33;
			}
			else if(skyCode == 3310)
			{
				retNum = 24;
			}
			else if(skyCode == 3400)
			{
				retNum = 34;
			}
			else if(skyCode == 3410)
			{
				retNum = 24;
			}
			else if((skyCode == 3700) || (skyCode == 3710))
			{
				retNum = 37;
			}
			else if((skyCode == 3709) || (skyCode == 3719))
			{
				// Codes ending in 9 get separate icons from their partners ending in 0 here (3709
				// gives 47 while 3700 gives 37), so adding a code to an existing branch can change
				// which icon it shows.
				retNum = 47;
			}
			else if((skyCode == 3800) || (skyCode == 3810))
			{
				retNum = 38;
			}
			else if((skyCode == 3809) || (skyCode == 3819))
			{
				retNum = 47;
			}
			else if((skyCode == 3900) || (skyCode == 3910))
			{
				retNum = 39;
			}
			else if((skyCode == 3909) || (skyCode == 3919))
			{
				retNum = 45;
			}
			else if((skyCode == 4000))
			{
				retNum = 40;
			}
			else if((skyCode == 4010))
			{
				retNum = 40;
			}
			else if((skyCode == 4100))
			{
				retNum = 41;
			}
			else if((skyCode == 4109))
			{
				retNum = 46;
			}
			else if((skyCode == 4110))
			{
				retNum = 41;
			}
			else if((skyCode == 4119))
			{
				retNum = 46;
			}
			else if((skyCode == 4200))
			{
				retNum = 42;
			}
			else if((skyCode == 4210))
			{
				retNum = 42;
			}
			else if((skyCode == 4300))
			{
				retNum = 43;
			}
			else if((skyCode == 4400))
			{
				// 4400 maps to 44, the same number as NO_WEATHER_ICON, so a caller cannot tell
				// this code's icon from the unknown-code fallback.
				retNum = 44;
			}
			else if((skyCode == 4500))
			{
				retNum = 26;
			}
			else if((skyCode == 4510))
			{
				retNum = 24;
			}
			else if((skyCode == 4600))
			{
				retNum = 11;
			}
			else if((skyCode == 4610))
			{
				retNum = 11;
			}
			else if((skyCode == 4700))
			{
				retNum = 14;
			}
			else if((skyCode == 4710))
			{
				retNum = 14;
			}
			else if((skyCode == 4800))
			{
				retNum = 13;
			}
			else if((skyCode == 4809))
			{
				retNum = 13;
			}
			else if((skyCode == 4810))
			{
				retNum = 13;
			}
			else if((skyCode == 4819))
			{
				retNum = 13;
			}
			else if((skyCode == 4900))
			{
				retNum = 5;
			}
			else if((skyCode == 4910))
			{
				retNum = 5;
			}
			else if((skyCode == 5000))
			{
				retNum = 16;
			}
			else if((skyCode == 5100))
			{
				retNum = 10;
			}
			else if((skyCode == 5101))
			{
				retNum = 10;
			}
			else if((skyCode == 5110))
			{
				retNum = 10;
			}
			else if((skyCode == 5111))
			{
				retNum = 10;
			}
			else if((skyCode == 5200))
			{
				retNum = 7;
			}
			else if((skyCode == 5210))
			{
				retNum = 7;
			}
			else if((skyCode == 5300) || (skyCode == 5301) || (skyCode == 5302))
			{
				retNum = 10;
			}
			else if((skyCode == 5310))
			{
				retNum = 10;
			}
			else if((skyCode == 5311))
			{
				retNum = 10;
			}
			else if((skyCode == 5312))
			{
				retNum = 10;
			}
			else if((skyCode == 5351))
			{
				retNum = 10;
			}
			else if((skyCode == 5400))
			{
				retNum = 16;
			}
			else if((skyCode == 5409))
			{
				retNum = 16;
			}
			else if((skyCode == 5500))
			{
				retNum = 39;
			}
			else if((skyCode == 5509))
			{
				retNum = 45;
			}
			else if((skyCode == 5600))
			{
				retNum = 16;
			}
			else if((skyCode == 5610))
			{
				retNum = 16;
			}
			else if((skyCode == 5700))
			{
				retNum = 3;
			}
			else if((skyCode == 5709))
			{
				retNum = 3;
			}
			else if((skyCode == 5710))
			{
				retNum = 3;
			}
			else if((skyCode == 5719))
			{
				retNum = 3;
			}
			else if((skyCode == 6000))
			{
				retNum = 9;
			}
			else if((skyCode == 6003))
			{
				retNum = 9;
			}
			else if((skyCode == 6010))
			{
				retNum = 9;
			}
			else if((skyCode == 6013))
			{
				retNum = 9;
			}
			else if((skyCode == 6100))
			{
				retNum = 45;
			}
			else if((skyCode == 6103))
			{
				retNum = 39;
			}
			else if((skyCode == 6110))
			{
				retNum = 45;
			}
			else if((skyCode == 6113))
			{
				retNum = 39;
			}
			else if((skyCode == 6140))
			{
				retNum = 45;
			}
			else if((skyCode == 6143))
			{
				retNum = 39;
			}
			else if((skyCode == 6170))
			{
				retNum = 45;
			}
			else if((skyCode == 6173))
			{
				retNum = 39;
			}
			else if((skyCode == 6200))
			{
				retNum = 47;
			}
			else if((skyCode == 6203))
			{
				retNum = 38;
			}
			else if((skyCode == 6210))
			{
				retNum = 47;
			}
			else if((skyCode == 6213))
			{
				retNum = 38;
			}
			else if((skyCode == 6300))
			{
				retNum = 12;
			}
			else if((skyCode == 6301))
			{
				retNum = 11;
			}
			else if((skyCode == 6303))
			{
				retNum = 12;
			}
			else if((skyCode == 6304))
			{
				retNum = 11;
			}
			else if((skyCode == 6310))
			{
				retNum = 12;
			}
			else if((skyCode == 6311))
			{
				retNum = 11;
			}
			else if((skyCode == 6313))
			{
				retNum = 12;
			}
			else if((skyCode == 6314))
			{
				retNum = 11;
			}
			else if((skyCode == 6400))
			{
				retNum = 5;
			}
			else if((skyCode == 6401))
			{
				retNum = 5;
			}
			else if((skyCode == 6403))
			{
				retNum = 5;
			}
			else if((skyCode == 6404))
			{
				retNum = 5;
			}
			else if((skyCode == 6410))
			{
				retNum = 5;
			}
			else if((skyCode == 6411))
			{
				retNum = 5;
			}
			else if((skyCode == 6413))
			{
				retNum = 5;
			}
			else if((skyCode == 6414))
			{
				retNum = 5;
			}
			else if((skyCode == 6500))
			{
				retNum = 10;
			}
			else if((skyCode == 6501))
			{
				retNum = 10;
			}
			else if((skyCode == 6503))
			{
				retNum = 10;
			}
			else if((skyCode == 6504))
			{
				retNum = 10;
			}
			else if((skyCode == 6510))
			{
				retNum = 10;
			}
			else if((skyCode == 6511))
			{
				retNum = 10;
			}
			else if((skyCode == 6513))
			{
				retNum = 10;
			}
			else if((skyCode == 6514))
			{
				retNum = 10;
			}
			else if((skyCode == 6600))
			{
				retNum = 10;
			}
			else if((skyCode == 6603))
			{
				retNum = 10;
			}
			else if((skyCode == 6610))
			{
				retNum = 10;
			}
			else if((skyCode == 6613))
			{
				retNum = 10;
			}
			else if((skyCode == 6700))
			{
				retNum = 7;
			}
			else if((skyCode == 6701))
			{
				retNum = 7;
			}
			else if((skyCode == 6703))
			{
				retNum = 7;
			}
			else if((skyCode == 6704))
			{
				retNum = 7;
			}
			else if((skyCode == 6710))
			{
				retNum = 7;
			}
			else if((skyCode == 6711))
			{
				retNum = 7;
			}
			else if((skyCode == 6713))
			{
				retNum = 7;
			}
			else if((skyCode == 6714))
			{
				retNum = 7;
			}
			else if((skyCode == 6800))
			{
				retNum = 46;
			}
			else if((skyCode == 6803))
			{
				retNum = 14;
			}
			else if((skyCode == 6810))
			{
				retNum = 46;
			}
			else if((skyCode == 6813))
			{
				retNum = 14;
			}
			else if((skyCode == 6900))
			{
				retNum = 16;
			}
			else if((skyCode == 6901))
			{
				retNum = 14;
			}
			else if((skyCode == 6903))
			{
				retNum = 16;
			}
			else if((skyCode == 6904))
			{
				retNum = 14;
			}
			else if((skyCode == 6910))
			{
				retNum = 16;
			}
			else if((skyCode == 6911))
			{
				retNum = 14;
			}
			else if((skyCode == 6913))
			{
				retNum = 16;
			}
			else if((skyCode == 6914))
			{
				retNum = 14;
			}
			else if((skyCode == 7000))
			{
				retNum = 9;
			}
			else if((skyCode == 7003))
			{
				retNum = 9;
			}
			else if((skyCode == 7010))
			{
				retNum = 9;
			}
			else if((skyCode == 7013))
			{
				retNum = 9;
			}
			else if((skyCode == 7100))
			{
				retNum = 45;
			}
			else if((skyCode == 7103))
			{
				retNum = 39;
			}
			else if((skyCode == 7110))
			{
				retNum = 45;
			}
			else if((skyCode == 7113))
			{
				retNum = 39;
			}
			else if((skyCode == 7140))
			{
				retNum = 45;
			}
			else if((skyCode == 7143))
			{
				retNum = 39;
			}
			else if((skyCode == 7170))
			{
				retNum = 45;
			}
			else if((skyCode == 7173))
			{
				retNum = 39;
			}
			else if((skyCode == 7200))
			{
				retNum = 4;
			}
			else if((skyCode == 7203))
			{
				retNum = 38;
			}
			else if((skyCode == 7210))
			{
				retNum = 4;
			}
			else if((skyCode == 7213))
			{
				retNum = 38;
			}
			else if((skyCode == 7300))
			{
				retNum = 12;
			}
			else if((skyCode == 7301))
			{
				retNum = 11;
			}
			else if((skyCode == 7303))
			{
				retNum = 12;
			}
			else if((skyCode == 7304))
			{
				retNum = 11;
			}
			else if((skyCode == 7310))
			{
				retNum = 12;
			}
			else if((skyCode == 7311))
			{
				retNum = 11;
			}
			else if((skyCode == 7313))
			{
				retNum = 12;
			}
			else if((skyCode == 7314))
			{
				retNum = 11;
			}
			else if((skyCode == 7400))
			{
				retNum = 5;
			}
			else if((skyCode == 7401))
			{
				retNum = 5;
			}
			else if((skyCode == 7403))
			{
				retNum = 5;
			}
			else if((skyCode == 7404))
			{
				retNum = 5;
			}
			else if((skyCode == 7410))
			{
				retNum = 5;
			}
			else if((skyCode == 7411))
			{
				retNum = 5;
			}
			else if((skyCode == 7413))
			{
				retNum = 5;
			}
			else if((skyCode == 7414))
			{
				retNum = 5;
			}
			else if((skyCode == 7500))
			{
				retNum = 10;
			}
			else if((skyCode == 7501))
			{
				retNum = 10;
			}
			else if((skyCode == 7503))
			{
				retNum = 10;
			}
			else if((skyCode == 7504))
			{
				retNum = 10;
			}
			else if((skyCode == 7510))
			{
				retNum = 10;
			}
			else if((skyCode == 7511))
			{
				retNum = 10;
			}
			else if((skyCode == 7513))
			{
				retNum = 10;
			}
			else if((skyCode == 7514))
			{
				retNum = 10;
			}
			else if((skyCode == 7600))
			{
				retNum = 10;
			}
			else if((skyCode == 7603))
			{
				retNum = 10;
			}
			else if((skyCode == 7610))
			{
				retNum = 10;
			}
			else if((skyCode == 7613))
			{
				retNum = 10;
			}
			else if((skyCode == 7700))
			{
				retNum = 7;
			}
			else if((skyCode == 7701))
			{
				retNum = 7;
			}
			else if((skyCode == 7703))
			{
				retNum = 7;
			}
			else if((skyCode == 7704))
			{
				retNum = 7;
			}
			else if((skyCode == 7710))
			{
				retNum = 7;
			}
			else if((skyCode == 7711))
			{
				retNum = 7;
			}
			else if((skyCode == 7713))
			{
				retNum = 7;
			}
			else if((skyCode == 7714))
			{
				retNum = 7;
			}
			else if((skyCode == 7800))
			{
				retNum = 46;
			}
			else if((skyCode == 7803))
			{
				retNum = 14;
			}
			else if((skyCode == 7810))
			{
				retNum = 46;
			}
			else if((skyCode == 7813))
			{
				retNum = 14;
			}
			else if((skyCode == 7900))
			{
				retNum = 16;
			}
			else if((skyCode == 7901))
			{
				retNum = 14;
			}
			else if((skyCode == 7903))
			{
				retNum = 16;
			}
			else if((skyCode == 7904))
			{
				retNum = 14;
			}
			else if((skyCode == 7910))
			{
				retNum = 16;
			}
			else if((skyCode == 7911))
			{
				retNum = 14;
			}
			else if((skyCode == 7913))
			{
				retNum = 16;
			}
			else if((skyCode == 7914))
			{
				retNum = 14;
			}
			else if((skyCode == 8000))
			{
				retNum = 5;
			}
			else if((skyCode == 8010))
			{
				retNum = 5;
			}
			else if((skyCode == 8100))
			{
				retNum = 10;
			}
			else if((skyCode == 8110))
			{
				retNum = 10;
			}
			else if((skyCode == 8200))
			{
				retNum = 5;
			}
			else if((skyCode == 8210))
			{
				retNum = 5;
			}
			else if((skyCode == 8300))
			{
				retNum = 7;
			}
			else if((skyCode == 8310))
			{
				retNum = 7;
			}
			else if((skyCode == 8400))
			{
				retNum = 7;
			}
			else if((skyCode == 8410))
			{
				retNum = 7;
			}
			else if((skyCode == 8500))
			{
				retNum = 10;
			}
			else if((skyCode == 8510))
			{
				retNum = 10;
			}
			else if((skyCode == 8600))
			{
				retNum = 7;
			}
			else if((skyCode == 8610))
			{
				retNum = 7;
			}
			else if((skyCode == 8700))
			{
				retNum = 7;
			}
			else if((skyCode == 8710))
			{
				retNum = 7;
			}
			else if((skyCode == 8800))
			{
				retNum = 7;
			}
			else if((skyCode == 8810))
			{
				retNum = 7;
			}
			else if((skyCode == 8900))
			{
				retNum = 7;
			}
			else if((skyCode == 8910))
			{
				retNum = 7;
			}
			else if((skyCode == 9000))
			{
				retNum = 29;
			}
			else if((skyCode == 9003))
			{
				retNum = 30;
			}
			else if((skyCode == 9010))
			{
				retNum = 29;
			}
			else if((skyCode == 9013))
			{
				retNum = 30;
			}
			else if((skyCode == 9100))
			{
				retNum = 20;
			}
			else if((skyCode == 9103))
			{
				retNum = 20;
			}
			else if((skyCode == 9110))
			{
				retNum = 20;
			}
			else if((skyCode == 9113))
			{
				retNum = 20;
			}
			else if((skyCode == 9200))
			{
				retNum = 26;
			}
			else if((skyCode == 9203))
			{
				retNum = 26;
			}
			else if((skyCode == 9210))
			{
				retNum = 26;
			}
			else if((skyCode == 9213))
			{
				retNum = 26;
			}
			else if((skyCode == 9300))
			{
				retNum = 20;
			}
			else if((skyCode == 9303))
			{
				retNum = 20;
			}
			else if((skyCode == 9310))
			{
				retNum = 20;
			}
			else if((skyCode == 9313))
			{
				retNum = 20;
			}
			else if((skyCode == 9500))
			{
				retNum = 7;
			}
			else if((skyCode == 9510))
			{
				retNum = 7;
			}
			// A single exit point; the value is either the last branch's assignment or the
			// fallback set at the start.
			return retNum;

        }


		/// <summary>
		/// The weather icons available from TWC are lumped together into 50 catagories (as far as I can tell).
		/// Here we convert those lumped together catagory numbers into the image numbers inside each of the 50
		/// weather catagory icons.
		/// </summary>
		/// <param name="iconNum">weather catagory number (0 <= iconNum <= 49)</param>
		/// <returns>Image loaded from file.</returns>
		public static System.Drawing.Image getIconImage(int iconNum, bool IsSmall)
		{
			// An out-of-range number is swapped for the fallback before it is used as an index, so
			// an invalid number never throws here; 50 or -1 both load "44.gif".
			if((iconNum >= NUM_OF_WEATHER_ICONS) || (iconNum < 0))
			{
				iconNum = NO_WEATHER_ICON;
			}
			// Paths below are built from AssemblyPath, so it must be filled before the first load.
			if(GlobalFunctions.AssemblyPath == "")
			{
				GlobalFunctions.getAssemblyPath();
			}
			// Any exception from path building or CreateBmp is swallowed; the slot stays as it was
			// and the method returns that value, which may be null.
			try
			{
						if(IsSmall==false)
						{
							// Load only on a miss; a slot that stays null is tried again on the
							// next call, so a missing file is looked for on each request.
							if(IconImageList[iconNum]==null)
							{
								string path = GlobalFunctions.AssemblyPath;
								// Full-size icons are named by number alone, e.g. icon 12 is
								// "12.gif" in the assembly's folder.
								path = System.IO.Path.Combine(path, iconNum.ToString() + ".gif");
								IconImageList[iconNum] = GlobalFunctions.CreateBmp(path);
							}
						}
						else
						{
							if(SmallIconImageList[iconNum]==null)
							{
								string path = GlobalFunctions.AssemblyPath;
								// Small icons add the "small" suffix, e.g. icon 12 is
								// "12small.gif".
								path = System.IO.Path.Combine(path, iconNum.ToString() + "small.gif");
								SmallIconImageList[iconNum] = GlobalFunctions.CreateBmp(path);
							}
						}
			}
			catch
			{
			}

			// Returns the cached image object itself, so every caller gets the same Image for a
			// given number and size.
			if(IsSmall==false)
			{
				return IconImageList[iconNum];
			}
			else
			{
				return SmallIconImageList[iconNum];
			}
		}

		/// <summary>
		/// Given the skyCode specified in the weather.com XML Web Service Handshake outlined in the Weather.com
		/// LOCAL ON THE 8s Implementation Specification (http://www.weather.com/services/tdotcom/localon8_spec.html)
		/// the appropriate Weather Icon is returned.
		/// </summary>
		/// <param name="skyCode">Integer (passed in as string )between 0 and 9999 that indicates sky condition.</param>
		/// <returns></returns>
		public static System.Drawing.Image GetSmallWeatherIconFromSkyCode(string skyCode)
		{
			// Initial value is only used if the assignment below succeeds.
			int val = NO_WEATHER_ICON;
			try
			{
				// A null string converts to 0, which GetGifNumFromSkyCode maps to the fallback
				// icon; non-numeric text throws and is caught below.
				val = Convert.ToInt32(skyCode);
			}
			catch
			{
				// Unparseable codes skip the lookup and return the small fallback icon directly.
				// "NON" ends up here too, giving the same result as the explicit check in
				// GetWeatherIconFromSkyCode.
				return getIconImage(NO_WEATHER_ICON, true);
			}
			int gifNum = GetGifNumFromSkyCode(val);
			System.Drawing.Image retImage = getIconImage(gifNum, true);
			// If the mapped icon file could not be loaded, try the fallback icon instead; that can
			// still be null if its file is missing too.
			if (retImage == null)
			{
				return getIconImage(NO_WEATHER_ICON, true);
			}
			return retImage;
		}

		/// <summary>
		/// Given the skyCode specified in the weather.com XML Web Service Handshake outlined in the Weather.com
		/// LOCAL ON THE 8s Implementation Specification (http://www.weather.com/services/tdotcom/localon8_spec.html)
		/// the appropriate Weather Icon is returned.
		/// </summary>
		/// <param name="skyCode">Integer (passed in as string )between 0 and 9999 that indicates sky condition.</param>
		/// <returns></returns>
		public static System.Drawing.Image GetWeatherIconFromSkyCode(string skyCode)
		{
			int val = NO_WEATHER_ICON;
			// "NON" skips parsing and keeps NO_WEATHER_ICON, which GetGifNumFromSkyCode passes
			// through unchanged since 44 is not a listed code.
			if(skyCode != "NON")
			{
				try
				{
					val = Convert.ToInt32(skyCode);
				}
				catch
				{
					// Parse failures reuse the same fallback path as "NON".
					val = NO_WEATHER_ICON;
				}
			}
			int gifNum = GetGifNumFromSkyCode(val);
			System.Drawing.Image retImage = getIconImage(gifNum, false);
			// Second chance with the fallback icon when the mapped icon failed to load; the result
			// can still be null.
			if(retImage == null)
			{
				return getIconImage(NO_WEATHER_ICON, false);
			}
			return retImage;
		}



		/// <summary>
		/// Determine what index of the forecast weather data array corresponds to the currently presented date.
		/// </summary>
		/// <param name="currentlyPresentedDate">Date to be considered the "current" date.</param>
		/// <returns>Index of the array corresponding to the "current" date.</returns>
		public static int calculateDayIndex(System.DateTime currentlyPresentedDate, WeatherEntity inWeather)
		{
			// Returns -1 both for a null weather object and for no matching day, so callers must
			// check for -1 before indexing.
			if(inWeather == null)
			{
				return -1;
			}

			// Linear scan that returns the first entry whose local date has the same year, month
			// and day; the time of day on either value is ignored, so 23:59 and 00:01 on the same
			// date match.
			for(int i=0; i<inWeather.PrForecast.Count; i++)
			{
				// The cast assumes every element of PrForecast is a ForecastInformationEntity.
				ForecastInformationEntity tempforcast = (ForecastInformationEntity)inWeather.PrForecast[i];
				System.DateTime forcastDayTime = tempforcast.PrCurrentLocalDayDate;
				if((currentlyPresentedDate.Day == forcastDayTime.Day)&&(currentlyPresentedDate.Month == forcastDayTime.Month)
					&&(currentlyPresentedDate.Year == forcastDayTime.Year))
				{
					return i;
				}
			}

			return -1;
		}

		public static string GetTemperatureText(string inFahrenheitValue, Boolean ShowNA, Boolean SHowUnits)
		{
			// A null value or the "*" marker means no reading; this returns early, before any
			// number parsing.
			if((inFahrenheitValue == null) || (inFahrenheitValue == "*"))
			{
				string retValue = "*";
				if (ShowNA == true) 
				{ 
					// With ShowNA the placeholder comes from the resource table instead of "*".
					retValue = GlobalFunctions.GetResourceString("strNotAvailable");
				}
				return retValue;
			}

			// The Fahrenheit text is kept exactly as passed in, so "72.5" becomes "72.5°F" and is
			// not rounded.
			string retValue1 = inFahrenheitValue + "°";

			if(SHowUnits == true) { retValue1 += "F"; }

			// Parsing happens even when Fahrenheit is shown, so non-numeric text other than "*"
			// throws here in both unit modes; parsing follows the current culture's number format.
			double fah = Convert.ToDouble(inFahrenheitValue);

			// Metric is chosen by comparing the global setting with the localized "strMetricUnits"
			// resource string, so both must come from the same resource set.
			if(GlobalFunctions.GetGlobals().PrDataUnits == GlobalFunctions.GetResourceString("strMetricUnits"))
			{
				double cel = (fah - 32.0) * 5.0 / 9.0;
				// Celsius is rounded to a whole number, e.g. "72" gives 22.22 and shows "22°C";
				// "98.6" gives 37. Convert.ToInt32 rounds halves to the nearest even number, so
				// 0.5 becomes 0.
				retValue1 = Convert.ToInt32(cel).ToString();
				retValue1 += "°";
				if(SHowUnits == true) { retValue1 += "C"; }
			}
			return retValue1;
		}


		/// <summary>
		/// Downloads the image at url into "Imagery&lt;index&gt;.jpg" beside the assembly, then
		/// loads it with CreateBmp. When keepOldImage is set, the previous file is copied to
		/// "TempImagery&lt;index&gt;.jpg" first and copied back if the download or load fails. Each
		/// exit, normal or thrown, turns the wait cursor back off.
		/// </summary>
		public static System.Drawing.Image GetWeatherMapImageFromNet(string url, int PictureIndex, bool keepOldImage)
		{
			GlobalFunctions.WaitCursorOn();
			System.Net.WebResponse resp = null;
			System.Net.WebRequest req = null;
			System.Drawing.Bitmap bmp = null;
			Stream stm= null;
			if(GlobalFunctions.AssemblyPath == "")
			{
				GlobalFunctions.getAssemblyPath();
			}
			// One file per PictureIndex, so calls for different indexes do not overwrite each
			// other, while repeat calls for the same index replace the earlier file.
			string filename = System.IO.Path.Combine(GlobalFunctions.AssemblyPath, "Imagery" + PictureIndex.ToString() + ".jpg");
			string deletename = System.IO.Path.Combine(GlobalFunctions.AssemblyPath, "TempImagery" + PictureIndex.ToString() + ".jpg");
			try
			{
				req = System.Net.WebRequest.Create(url);
				resp = req.GetResponse();
				stm = resp.GetResponseStream();
			} 
			catch(System.Exception) 
			{
				GlobalFunctions.WaitCursorOff();
				throw;
			}

			System.IO.FileStream fs = null;

			//Create a new file or overwrite an existing file.
			System.IO.FileInfo fi = new System.IO.FileInfo(filename);
			try
			{
				// The old file is deleted before writing because FileMode.CreateNew throws if the
				// file already exists.
				if(fi.Exists)
				{
					if(keepOldImage)
					{
						// The backup is taken before the delete so it can be restored in the catch
						// block or after a failed load; an older backup is overwritten.
						fi.CopyTo(deletename, true);
					}
					fi.Delete();
					System.Threading.Thread.Sleep(1);
					fs = new System.IO.FileStream(filename, System.IO.FileMode.CreateNew);
				}
				else
				{
					fs = new System.IO.FileStream(filename, System.IO.FileMode.CreateNew);
				}

				// Copies in 256-byte chunks until Read returns 0; the final write of 0 bytes does
				// nothing.
				Byte[] byteBuf = new Byte [256];

				int curCnt = stm.Read(byteBuf, 0, 256);
				fs.Write( byteBuf, 0, curCnt );
				
				int totalBytesRead = curCnt;
				while (curCnt > 0)
				{
					byteBuf = new Byte [256];
					curCnt = stm.Read(byteBuf, 0, 256);
					totalBytesRead += curCnt;
					fs.Write( byteBuf, 0, curCnt );
				}
				// The file is closed before CreateBmp reads it, so the loader sees the complete
				// data.
				fs.Close();
				System.Threading.Thread.Sleep(500);
				resp.Close();
				stm.Close();

				bmp = GlobalFunctions.CreateBmp(filename);

				// One retry after half a second if the first load returned null; there is no
				// further retry after that.
				if(bmp == null)
				{
					System.Threading.Thread.Sleep(500);
					bmp = GlobalFunctions.CreateBmp(filename);
				}
			} 
			catch(System.Exception e)
			{
				// fs can be null when the failure happened before or while the file was opened.
				if(fs != null)
				{
					fs.Close();
				}
				resp.Close();
				// Restoring copies the backup over the partial or missing file and removes the
				// backup, so the previous image is back in place.
				if(keepOldImage)
				{
					System.IO.FileInfo dfi = new System.IO.FileInfo(deletename);
					if(dfi.Exists)
					{
						dfi.CopyTo(filename, true);
						dfi.Delete();
					}
				}
				GlobalFunctions.WaitCursorOff();
				throw e;
			}


			// A download that wrote a file CreateBmp could not load is treated as a failure:
			// restore the backup if one was kept, then throw. On success the backup file is left
			// on disk until the next call with keepOldImage replaces it.
			if(bmp == null) 
			{
				GlobalFunctions.WaitCursorOff();
				if(keepOldImage)
				{
					System.IO.FileInfo dfi = new System.IO.FileInfo(deletename);
					if(dfi.Exists)
					{
						dfi.CopyTo(filename, true);
						dfi.Delete();
					}
				}
				throw new System.Exception("COULD NOT DOWNLOAD IMAGE");
			}
			// The Bitmap is returned to the caller, and the file it was loaded from stays on disk
			// under the fixed name.
			GlobalFunctions.WaitCursorOff();
			return bmp;
		}
	}
}
