/*
 * Requests image results as JSON. The query is escaped and put into SearchUrl together with the
 * count. SearchUrl is a public field, so it can be replaced.
 */
using System;
using Phone.Framework.Net;

namespace Phone.Framework.Data
{
    public class BingImageSearch
    {
        public static string SearchUrl = "http://api.bing.net/json.aspx?Sources=Image&Version=2.0&Query={0}&Image.Count={1}";

        public static void Search(string query, int count, Action<BingSearchResult> callback)
        {
            // The callback runs on a background thread, as WebUtils gives it.
            WebUtils.DoGet(string.Format(SearchUrl, Uri.EscapeDataString(query), count), null, DataType.JSON, callback);
        }
    }
}
