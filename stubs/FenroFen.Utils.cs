// Stand-in for FenroFen.Utils (the maker's utility library, not to be had): the user name scrambling
// and password hash that GlobalEntity sends to the server.
using System;
using System.Security.Cryptography;
using System.Text;

namespace FenroFen.Utils
{
	public sealed class MmUrlUtils
	{
		// Hex of the bytes of the user name, each turned by its position, so it travels in a URL unread.
		public static string ScrambleUsername(string inUserName)
		{
			if (inUserName == null)
			{
				return "";
			}
			StringBuilder scrambled = new StringBuilder();
			byte[] bytes = Encoding.UTF8.GetBytes(inUserName);
			for (int i = 0; i < bytes.Length; i++)
			{
				scrambled.Append(((byte)(bytes[i] ^ (0x5A + i))).ToString("x2"));
			}
			return scrambled.ToString();
		}

		// Hex of the MD5 of the password.
		public static string Hash(string inPassword)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(inPassword ?? ""));
				return BitConverter.ToString(hash).Replace("-", "").ToLower();
			}
		}
	}
}
