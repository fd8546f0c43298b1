// Part of the SAM server stand-in (see SamServer.cs): loads and checks the plain data files in Data/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BriroLixStubs.Sam
{
	/// <summary>
	/// The plain data files of the stand-in (Data/*.txt): one row a line, columns split on '|',
	/// blank lines and lines starting with '#' skipped. Read once at start, read-only after.
	/// </summary>
	public class SamData
	{
		#region Members
		private Dictionary<string, List<string[]>> m_Tables = new Dictionary<string, List<string[]>>();
		private string m_CarrierList = "";
		private string m_CarrierListToken = "";
		#endregion

		public SamData(string inDataDir)
		{
			Load(inDataDir, "Weather", 15);
			Load(inDataDir, "Skies", 5);
			Load(inDataDir, "Zips", 2);
			Load(inDataDir, "Currencies", 3);
			Load(inDataDir, "MapTypes", 3);
			Load(inDataDir, "Maps", 4);
			Load(inDataDir, "Airlines", 2);
			Load(inDataDir, "Airports", 5);
			Load(inDataDir, "Flights", 16);
			Load(inDataDir, "Licence", 3);

			// The carrier list leg "code^name|code^name..." and its token, which changes when the list does.
			List<string> carriers = new List<string>();
			foreach (string[] airline in Rows("Airlines"))
			{
				carriers.Add(airline[0] + "^" + airline[1]);
			}
			m_CarrierList = string.Join("|", carriers.ToArray());
			uint hash = 2166136261;
			foreach (char c in m_CarrierList)
			{
				hash = (hash ^ c) * 16777619;
			}
			m_CarrierListToken = "CL" + hash.ToString("X8");
		}

		#region Properties
		public string PrCarrierList { get { return m_CarrierList; } }
		public string PrCarrierListToken { get { return m_CarrierListToken; } }
		#endregion

		#region Look-ups
		public List<string[]> Rows(string inTable)
		{
			return m_Tables[inTable];
		}

		// The first row of the table whose first column is inKey (case ignored); null when none.
		public string[] Find(string inTable, string inKey)
		{
			foreach (string[] row in m_Tables[inTable])
			{
				if (string.Equals(row[0], inKey, StringComparison.OrdinalIgnoreCase))
				{
					return row;
				}
			}
			return null;
		}

		public static double Number(string inText)
		{
			return double.Parse(inText, NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		#endregion

		private void Load(string inDataDir, string inTable, int inColumns)
		{
			string path = Path.Combine(inDataDir, inTable + ".txt");
			List<string[]> rows = new List<string[]>();
			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}
				string[] row = line.Split('|');
				if (row.Length != inColumns)
				{
					throw new InvalidDataException(path + ":" + (i + 1) + ": " + row.Length + " columns, " + inColumns + " expected");
				}
				rows.Add(row);
			}
			m_Tables[inTable] = rows;
		}
	}
}
