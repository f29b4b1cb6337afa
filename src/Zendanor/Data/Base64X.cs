/*
 * Encodes text as Base64 over UTF-8 and back; the saved counters are kept in this form.
 */
using System;
using System.Text;

namespace Zendanor.Data
{
	public static class Base64X
	{
		public static string Encode(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
		}

		public static string Decode(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text));
		}
	}
}
