using System;
using System.Text;

namespace EduUtils.Common
{
	public static class StringUtils
	{
		public static string Base64Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		// Throws FormatException on text that is not Base64.
		public static string Base64Decode(string base64)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
		}
	}
}
