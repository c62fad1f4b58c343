// Stand-in for the NGUIHTML library (HTML shown through NGUI): the HTML becomes a child label's text in NGUI's colour markup and a sprite for each picture, laid out in lines; nothing is drawn.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class NGUIHTML : MonoBehaviour
{
    const int FontSize = 20;
    static readonly Regex s_Token = new Regex("<[^>]*>|[^<]+");
    static readonly Regex s_Attribute = new Regex("(\\w+)\\s*=\\s*(?:'([^']*)'|\"([^\"]*)\"|([^\\s>]+))");

    /// <summary>Width in pixels at which lines wrap; 0 never wraps.</summary>
    public int maxLineWidth;

    string m_Html = string.Empty;
    Color m_FontColor = Color.white;
    UILabel m_Label;
    readonly List<UISprite> m_Pictures = new List<UISprite>();
    readonly List<string> m_Links = new List<string>();

    // layout state
    StringBuilder m_Text;
    float m_LineWidth, m_LineHeight, m_Height;

    public string html
    {
        get { return m_Html; }
        set { m_Html = value ?? string.Empty; Layout(); }
    }

    public Color fontColor
    {
        get { return m_FontColor; }
        set { m_FontColor = value; if (m_Label != null) m_Label.color = value; }
    }

    /// <summary>Height in pixels of the laid-out HTML.</summary>
    public float CurrentHigh { get; private set; }

    void Layout()
    {
        if (m_Label == null)
        {
            m_Label = NGUITools.AddChild<UILabel>(gameObject);
            m_Label.color = m_FontColor;
        }
        foreach (UISprite picture in m_Pictures)
            Destroy(picture.gameObject);
        m_Pictures.Clear();
        m_Links.Clear();

        m_Text = new StringBuilder();
        m_LineWidth = 0f;
        m_LineHeight = FontSize;
        m_Height = 0f;
        Stack<bool> fonts = new Stack<bool>();

        foreach (Match token in s_Token.Matches(m_Html))
        {
            string t = token.Value;
            if (!t.StartsWith("<"))
            {
                AddText(WebUtility.HtmlDecode(t));
                continue;
            }
            bool closing = t.StartsWith("</");
            string name = Regex.Match(t, "^</?\\s*(\\w+)").Groups[1].Value.ToLowerInvariant();
            Dictionary<string, string> attributes = Attributes(t);
            switch (name)
            {
                case "font":
                    if (closing)
                    {
                        if (fonts.Count > 0 && fonts.Pop()) m_Text.Append("[-]");
                    }
                    else
                    {
                        string color;
                        bool colored = attributes.TryGetValue("color", out color);
                        if (colored) m_Text.Append('[').Append(color.TrimStart('#')).Append(']');
                        fonts.Push(colored);
                    }
                    break;
                case "p":
                case "br":
                    if (m_LineWidth > 0f || name == "br") NewLine();
                    break;
                case "img":
                    if (!closing) AddPicture(attributes);
                    break;
                case "a":
                    string href;
                    if (!closing && attributes.TryGetValue("href", out href)) m_Links.Add(href);
                    break;
            }
        }
        if (m_LineWidth > 0f) m_Height += m_LineHeight;
        m_Label.text = m_Text.ToString().TrimEnd('\n');
        CurrentHigh = m_Height;
    }

    void AddText(string text)
    {
        foreach (char c in text)
        {
            if (c == '\n')
            {
                NewLine();
                continue;
            }
            float w = c >= 0x2E80 ? FontSize : FontSize / 2f;
            if (maxLineWidth > 0 && m_LineWidth > 0f && m_LineWidth + w > maxLineWidth) NewLine();
            m_Text.Append(c);
            m_LineWidth += w;
        }
    }

    void AddPicture(Dictionary<string, string> attributes)
    {
        string src, value;
        attributes.TryGetValue("src", out src);
        float w = attributes.TryGetValue("width", out value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : FontSize;
        float h = attributes.TryGetValue("height", out value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : FontSize;
        float space = attributes.TryGetValue("hspace", out value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        if (maxLineWidth > 0 && m_LineWidth > 0f && m_LineWidth + w + 2 * space > maxLineWidth) NewLine();

        UISprite sprite = NGUITools.AddChild<UISprite>(gameObject);
        // "pack/sprite": the atlas is the pack, loaded by its user.
        sprite.spriteName = src == null ? string.Empty : src.Substring(src.LastIndexOf('/') + 1);
        sprite.transform.localPosition = new Vector3(m_LineWidth + space, -m_Height, 0f);
        sprite.transform.localScale = new Vector3(w, h, 1f);
        m_Pictures.Add(sprite);

        m_LineWidth += w + 2 * space;
        if (h > m_LineHeight) m_LineHeight = h;
    }

    void NewLine()
    {
        m_Text.Append('\n');
        m_Height += m_LineHeight;
        m_LineWidth = 0f;
        m_LineHeight = FontSize;
    }

    static Dictionary<string, string> Attributes(string tag)
    {
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        foreach (Match m in s_Attribute.Matches(tag))
        {
            string value = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
            attributes[m.Groups[1].Value.ToLowerInvariant()] = value;
        }
        return attributes;
    }

    /// <summary>A click on the HTML opens its link (the first, as nothing is drawn to tell them apart).</summary>
    void OnClick()
    {
        if (m_Links.Count > 0) HTMLEngine.HtEngine.OnLinkClicked(m_Links[0]);
    }
}
