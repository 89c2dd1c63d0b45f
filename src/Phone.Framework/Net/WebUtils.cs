/*
 * Sends GET requests through one shared HttpClient and hands the parsed body to a callback on a
 * thread-pool continuation. A pending counter goes up before each request and comes down after its
 * callback returns or fails, and IsBusy reads that counter. XML bodies go through a reflection
 * mapper, and JSON bodies through System.Text.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;
using Phone.Framework.Threads;

namespace Phone.Framework.Net
{
    /// <summary>
    /// 网络请求，回调在后台线程执行；请求或解析失败时异常交给 UI 线程，由应用的未处理异常处理
    /// </summary>
    public class WebUtils
    {
        private static readonly HttpClient _client = new HttpClient();
        private static int _pending;

        public static bool IsBusy
        {
            get { return _pending > 0; }
        }

        public static void DoXMLGet<T>(string url, Action<T> callback) where T : new()
        {
            DoGet(url, null, DataType.XML, callback);
        }

        public static void DoGet<T>(string url, IDictionary<string, string> parameters, DataType dataType, Action<T> callback) where T : new()
        {
            if (parameters != null)
            {
                // Joins with & if the URL already has a query, otherwise with ?. Values are
                // escaped but keys are not: a?x=1 with q = "hi there" becomes a?x=1&q=hi%20there.
                url += (url.Contains("?") ? "&" : "?") + string.Join("&", parameters.Select(e => e.Key + "=" + Uri.EscapeDataString(e.Value)));
            }
            Interlocked.Increment(ref _pending);
            _client.GetStringAsync(url).ContinueWith(task =>
            {
                try
                {
                    // A failed request makes task.Result throw an AggregateException, which the
                    // catch below sends on as well.
                    callback(dataType == DataType.XML ? FromXml<T>(task.Result) : JsonSerializer.Deserialize<T>(task.Result));
                }
                catch (Exception e)
                {
                    UIThread.Invoke(() => { throw e; });
                }
                finally
                {
                    // Decremented in finally, so IsBusy clears even when the callback or the
                    // parsing throws.
                    Interlocked.Decrement(ref _pending);
                }
            });
        }

        /// <summary>
        /// 按属性名读取子元素，列表属性读取所有同名元素，没有时为 null
        /// </summary>
        private static T FromXml<T>(string xml) where T : new()
        {
            var root = XElement.Parse(xml);
            var entity = new T();
            foreach (var property in typeof(T).GetProperties().Where(e => e.CanWrite))
            {
                var elements = root.Elements(property.Name).ToList();
                // A property with no matching element keeps the value it has after new T().
                if (elements.Count == 0)
                {
                    continue;
                }
                // Only List<string> properties take every matching element. Any other type takes
                // the first element's text through Convert.ChangeType, which throws for types it
                // cannot convert to.
                if (property.PropertyType == typeof(List<string>))
                {
                    property.SetValue(entity, elements.Select(e => e.Value).ToList());
                }
                else
                {
                    property.SetValue(entity, Convert.ChangeType(elements[0].Value, property.PropertyType));
                }
            }
            return entity;
        }
    }
}
