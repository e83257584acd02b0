using System.Text;

/// <summary>
/// Finds and removes emoji in typed text: characters outside the basic plane (surrogate pairs) and
/// the symbol and dingbat block U+2600-U+27BF, with the joiners that combine them.
/// </summary>
public class EmojiFilter
{
	static bool IsEmoji(char c)
	{
		return char.IsSurrogate(c) || (c >= '\u2600' && c <= '\u27BF') || c == '\u200D' || c == '\uFE0F';
	}

	// True when the text holds no emoji and may be used (callers check it after filterEmoji).
	public static bool isEmojiFree(string text)
	{
		foreach(char c in text)
		{
			if(IsEmoji(c))
				return false;
		}
		return true;
	}

	public static string filterEmoji(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		foreach(char c in text)
		{
			if(!IsEmoji(c))
				sb.Append(c);
		}
		return sb.ToString();
	}
}
