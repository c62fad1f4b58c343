/*
 * Rewrites a URL's host to the address that getIPv6 reports, caching each result and recording its
 * address family in shared static state. GetURLByIPType splits off the scheme and any port or
 * path, then rebuilds the URL around the resolved host. GetAddressFamily returns the family from
 * the last uncached lookup. ClearIPDic empties the cache.
 */
using System;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Collections.Generic;

public class URLConvert {

  static Dictionary<string, string> m_DicIP = new Dictionary<string, string>();
  static AddressFamily m_AddressFamily = AddressFamily.InterNetwork;

  public static string GetURLByIPType(string url) {
    Singleton<LogManager>.instance.DebugLog("IPConvert: url input = " + url);
    string prefix = string.Empty;
    string subfix = string.Empty;
    string[] datas;
    if (url.Contains(@"//"))
    {
      datas = Regex.Split(url, "//");
      prefix = datas[0] + "//";
      url = datas[1];
    }
    if (url.Contains(":"))
    {
      datas = url.Split(':');
      subfix = ":" + datas[1];
      url = datas[0];
    }else if(url.Contains("/"))
    {
      int i = url.IndexOf('/');
      subfix = url.Substring(i, url.Length - i);
      url = url.Substring(0, i);
    }
    // On a cache hit, m_AddressFamily keeps its previous value.
    if (m_DicIP.ContainsKey(url))
    {
      url = m_DicIP[url];
    }else
    {
      string domain = url;
      string ipstr = getIPv6(url);
      // The result has the form "address&tag". A tag of "ipv6" brackets the address so a port can
      // follow it.
      string[] ipstrData = ipstr.Split('&');
      url = ipstrData[0];
      if ("ipv6".Equals(ipstrData[1]))
      {
        url = "[" + url + "]";
        m_AddressFamily = AddressFamily.InterNetworkV6;
      }
      else
      {
        m_AddressFamily = AddressFamily.InterNetwork;
      }

      m_DicIP.Add(domain, url);
    }
    Singleton<LogManager>.instance.DebugLog("URLConvert: url output = " + prefix + url + subfix);
    return prefix + url + subfix;
  }

  public static AddressFamily GetAddressFamily(string url = "")
  {
    if (!string.IsNullOrEmpty(url))
    {
      GetURLByIPType(url);
    }
      return m_AddressFamily;
  }

  public static void ClearIPDic()
  {
    m_DicIP.Clear();
  }

  /// <summary>
  /// 获取指定域名的ipv6地址。
  /// 由于ipv6IP获取需要安卓调用，则在通常获取ip地址的方法后加"&ipv4"，以便各平台区分
  /// </summary>
  /// <returns>domain&ipv4</returns>
  public static string getIPv6(string url)
  {
    // The tag is always "ipv4", so the host comes back unchanged.
    return url + "&ipv4";
  }
}
