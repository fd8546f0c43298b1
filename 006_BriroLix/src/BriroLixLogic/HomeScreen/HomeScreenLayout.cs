using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BriroLixLogic.HomeScreen {
	/// <summary>
	/// Holds the layout file text in memory and edits it with regular expressions.
	/// </summary>
	public class HomeScreenLayout
	{
		string mLayout;

		public HomeScreenLayout()
		{
		}

		public bool LoadLayout( string fileName )
		{
			try
			{
				StreamReader reader		= new StreamReader( fileName );
				mLayout					= reader.ReadToEnd();
				reader.Close();
				return true;
			}
			catch // Exception handling
			{}
			return false;
		}

		public bool SaveLayout(string fileName)
		{
			try
			{
				StreamWriter writer		= new StreamWriter(fileName);
				writer.Write(mLayout);
				writer.Close();
				return true;
			}
			catch // Exception handling
			{}
			return false;
		}

		//Replace the Test title in the next layout
		public void ReplaceTitle(string inTitle)
		{
			// Create a regular expression for the current title.
			Regex r					= new Regex("<title.*(.|\n)*?/title>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// $ is doubled so Regex.Replace treats it literally. (.|\n) is used because . alone
			// does not match newlines. Every title element is replaced.
			mLayout					= r.Replace( mLayout, "<title lang =\"0x0409\">" + inTitle.Replace("$", "$$") + "</title>" );
		}

		public void ReplaceBadTitle( string inTitle )
		{
			// Create a regular expression for the current title.
			Regex r					= new Regex("<title.*(.|\n)*?/title>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
			mLayout					= r.Replace( mLayout, "<title lang =\"0x0409\">" + inTitle.Replace("$", "$$") + "<//title>" );
		}

		public string FindPlugin( Guid inPluginID )
		{
			// Guid.ToString gives lowercase with no braces, and IgnoreCase lets it match the
			// uppercase braced form in the file. Returns "" when nothing matches.
			string p				= @"<plugin.*"+inPluginID+"(.|\n)*?/plugin>";
			Regex r					= new Regex(p, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			return r.Match(mLayout).ToString();
		}

		public void RemovePlugin( Guid inPluginID )
		{
			string p				= "<plugin.*"+inPluginID+"(.|\n)*?/plugin>";
			Regex r					= new Regex(p, RegexOptions.IgnoreCase | RegexOptions.Compiled);
			// Removes every matching plugin block.
			mLayout					= r.Replace(mLayout,"");
		}

		public bool InsertPlugin( Guid inPluginID, int position, string plugin )
		{

			// Positions are 1-based. Negative values, like values beyond the plugin count, insert
			// after the last plugin.
			if( position	== 0)
			{
				return false;
			}

            // Create a regular expression for the plugin.
            Regex r         = new Regex("<plugin.*(.|\n)*?/plugin>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            Match m         = r.Match(mLayout);
            int count       = 1;
	        int index       = mLayout.LastIndexOf("</");	// no plugin: before the layout's closing tag

            // Get the index where to insert the plugin information.
            while(m.Success) 
            {
                // Inserting at the match start puts the new block before the position-th plugin,
                // so it takes that position. For example, position 2 of 3 lands before the current
                // second plugin.
                index       = m.Index;
                if(count == position) 
                {
                    break;
                }
                index       = m.Index + m.Length;	// past the last plugin when position is beyond them
                m           = m.NextMatch();
                count++;
            }

			// Insert the plugin string.
            StringBuilder sb         = new StringBuilder(mLayout.Length + plugin.Length);
            sb.Append(mLayout.Substring(0, index));
            sb.Append(plugin);
            sb.Append(mLayout.Substring(index));
            mLayout		= sb.ToString();

    		return true;
		}
	}
}
