using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BriroLixLogic.Classes
{
	/// <summary>
	/// Shows an HTML page as readable text, with its line breaks, and scrolls to its named anchors.
	/// </summary>
	public class HTMLViewer : Control
	{
		private TextBox mText = new TextBox();
		private Hashtable mAnchors = new Hashtable();
		private string mSource = "";
		private int mNumOfAnchors = 0;

		public HTMLViewer()
		{
			mText.Multiline = true;
			mText.ReadOnly = true;
			mText.ScrollBars = ScrollBars.Vertical;
			mText.Dock = DockStyle.Fill;
			mText.KeyDown += new KeyEventHandler(mText_KeyDown);
			Controls.Add(mText);
		}

		#region Properties
		public string Source
		{
			get { return mSource; }
			set
			{
				mSource = value;
				mText.Text = ToText(value);
			}
		}

		/// <summary>
		/// Changed only by AddAncor and this setter. Setting Source does not change it.
		/// </summary>
		public int PrNumOfAnchors
		{
			get { return mNumOfAnchors; }
			set { mNumOfAnchors = value; }
		}
		#endregion

		public void AddAncor()
		{
			mNumOfAnchors++;
		}

		public void JumpToAnchor(string inName)
		{
			if (mAnchors.ContainsKey(inName))
			{
				// Scrolling to the end first makes the next ScrollToCaret move upward, so the
				// anchor lands at the top of the view.
				mText.SelectionStart = mText.Text.Length;
				mText.ScrollToCaret();
				mText.SelectionStart = (int)mAnchors[inName];
				mText.SelectionLength = 0;
				mText.ScrollToCaret();
			}
		}

		// The text of the page: tags out, breaks and paragraphs as new lines, anchors kept by their place.
		private string ToText(string inHtml)
		{
			StringBuilder text = new StringBuilder();
			// Anchors are rebuilt each time Source is set.
			mAnchors.Clear();
			int last = 0;
			foreach (Match tag in Regex.Matches(inHtml, @"<\s*(/?)\s*(\w*)([^>]*)>"))
			{
				text.Append(Decode(inHtml.Substring(last, tag.Index - last)));
				last = tag.Index + tag.Length;
				// Closing tags are not told apart from opening ones, so "<p>a</p>" gives
				// "\r\na\r\n".
				string name = tag.Groups[2].Value.ToLower();
				Match anchor = Regex.Match(tag.Groups[3].Value, @"name\s*=\s*['""]?([^'"" ]*)", RegexOptions.IgnoreCase);
				if (name == "a" && anchor.Success)
				{
					// This is an offset in the shown text, not in the source. A repeated name
					// keeps its last place.
					mAnchors[anchor.Groups[1].Value] = text.Length;
				}
				else if (name == "br" || name == "p" || name == "tr" || name == "li" || name == "div" || (name.Length == 2 && name[0] == 'h' && Char.IsDigit(name[1])))
				{
					text.Append("\r\n");
				}
			}
			text.Append(Decode(inHtml.Substring(last)));
			return text.ToString();
		}

		private static string Decode(string inText)
		{
			// Whitespace runs collapse before decoding, so "a \n b" shows as "a b", while an
			// encoded "&#10;" still becomes a line break.
			return System.Net.WebUtility.HtmlDecode(Regex.Replace(inText, @"\s+", " "));
		}

		// On this host the inner TextBox takes back a one-line height when its window is made: dock it again.
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			PerformLayout();
		}

		// The page's text takes the keys when the viewer is focused.
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			mText.Focus();
		}

		private void mText_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}
	}
}
