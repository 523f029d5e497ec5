using System;
using System.Globalization;

namespace GalmeLio
{
	/// <summary>
	/// Text widths for column-aligned text output.
	/// </summary>
	public class STRING
	{
		/// <summary>
		/// The number of columns the text takes in a fixed-pitch layout: ideographs and other
		/// letters of scripts such as Chinese (UnicodeCategory OtherLetter) and full-width forms
		/// take two columns, every other character one.
		/// </summary>
		public static int GetLength_UnicodeCategory(string text)
		{
			int length = 0;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c >= '\u1100' && (char.GetUnicodeCategory(c) == UnicodeCategory.OtherLetter || (c >= '\uFF01' && c <= '\uFF60')))
				{
					length += 2;
				}
				else
				{
					length += 1;
				}
			}
			return length;
		}
	}

	public class StringHelper
	{
		/// <summary>
		/// Pads the text with leading spaces to at least the given column width; a longer text is
		/// returned whole.
		/// </summary>
		public static string GetLeftPaddedString(string text, int width)
		{
			int length = STRING.GetLength_UnicodeCategory(text);
			if (length >= width)
			{
				return text;
			}
			return new string(' ', width - length) + text;
		}
	}
}
