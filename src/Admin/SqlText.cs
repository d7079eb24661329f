/*
 * Doubles single quotes so a value fits inside a quoted SQL literal.
 */
using System;

namespace BraneLio.Admin
{
	/// <summary>
	/// 拼接SQL时转义字符串中的单引号
	/// </summary>
	internal static class SqlText
	{
		public static string Escape(string value)
		{
			// A null result concatenated into SQL gives an empty literal.
			if (value == null)
			{
				return null;
			}
			return value.Replace("'", "''");
		}
	}
}
