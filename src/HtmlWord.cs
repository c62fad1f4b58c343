using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Turns chat and blog text into the HTML that NGUIHTML shows: each "/shortcut" of the emoji
/// table becomes its picture (at its pack's size), web addresses become links when asked, and a
/// colour, when given, wraps the whole text.
/// </summary>
public class HtmlWord
{
	private const int MaxShortcutLength = 16;
	private static readonly Regex s_Url = new Regex(@"https?://[^\s<>'""]+");

	public static string ProcessText(string text)
	{
		return ProcessText(text, string.Empty, true);
	}

	public static string ProcessText(string text, bool withLinks)
	{
		return ProcessText(text, string.Empty, withLinks);
	}

	public static string ProcessText(string text, string color)
	{
		return ProcessText(text, color, true);
	}

	public static string ProcessText(string text, string color, bool withLinks)
	{
		return ProcessText(text, (byte)0, color, withLinks, 0);
	}

	/// <summary>
	/// svip is the sender's membership level; imageSpace is the room in pixels left on each side
	/// of a picture.
	/// </summary>
	public static string ProcessText(string text, byte svip, string color, bool withLinks, int imageSpace)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		string html = withLinks ? s_Url.Replace(text, m => "<a href='" + m.Value + "'>" + m.Value + "</a>") : text;
		html = ReplaceEmoji(html, imageSpace);
		if (!string.IsNullOrEmpty(color))
		{
			html = "<font color=" + color + ">" + html + "</font>";
		}
		return html;
	}

	/// <summary>
	/// System notes in a chat bubble (voice, loading, error), whose icons are rows of the emoji
	/// table too.
	/// </summary>
	public static string ProcessSystemText(string text, byte svip, bool withLinks, int imageSpace)
	{
		return ProcessText(text, svip, string.Empty, withLinks, imageSpace);
	}

	private static string ReplaceEmoji(string text, int imageSpace)
	{
		StringBuilder sb = new StringBuilder();
		int i = 0;
		while (i < text.Length)
		{
			ChatEmojiInfo info = null;
			int length = 0;
			if (text[i] == '/')
			{
				// The longest shortcut that follows the slash wins, so "/vor" is not read as "/vo".
				for (length = System.Math.Min(MaxShortcutLength, text.Length - i - 1); length > 0; length--)
				{
					info = Singleton<ChatEmojiModel>.instance.GetEmojiInfo(text.Substring(i + 1, length));
					if (info != null)
					{
						break;
					}
				}
			}
			if (info == null)
			{
				sb.Append(text[i]);
				i++;
				continue;
			}
			ChatEmojiPackInfo pack = Singleton<ChatEmojiPackModel>.instance[info.packCode];
			int size = pack != null ? pack.size : 0;
			sb.Append("<img src='").Append(info.icon).Append('/').Append(info.icon).Append(info.stopFrame).Append('\'');
			if (size > 0)
			{
				sb.Append(" width=").Append(size).Append(" height=").Append(size);
			}
			if (imageSpace > 0)
			{
				sb.Append(" hspace=").Append(imageSpace);
			}
			sb.Append('>');
			i += 1 + length;
		}
		return sb.ToString();
	}
}
