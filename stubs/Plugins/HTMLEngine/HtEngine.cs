// Stand-in for the HTMLEngine library (HTMLEngine.HtEngine): where a click on a link of shown HTML is announced.
using System;

namespace HTMLEngine
{
    public static class HtEngine
    {
        /// <summary>Raised with the link's href when a link of an NGUIHTML is clicked.</summary>
        public static event Action<string> LinkClicked;

        internal static void OnLinkClicked(string href)
        {
            if (LinkClicked != null) LinkClicked(href);
        }
    }
}
