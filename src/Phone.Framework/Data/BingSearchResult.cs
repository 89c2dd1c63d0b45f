/*
 * The nested classes follow the JSON path SearchResponse.Image.Results, where each result has a
 * title, a full-size URL and a thumbnail URL. The property names must match the JSON keys, because
 * WebUtils deserializes with the default, case-sensitive System.Text.Json settings.
 */
using System.Collections.Generic;

namespace Phone.Framework.Data
{
    /// <summary>
    /// Bing 图片搜索返回的 JSON
    /// </summary>
    public class BingSearchResult
    {
        public BingSearchResponse SearchResponse { get; set; }
    }

    public class BingSearchResponse
    {
        public BingImageResponse Image { get; set; }
    }

    public class BingImageResponse
    {
        public int Total { get; set; }
        public List<BingImage> Results { get; set; }
    }

    public class BingImage
    {
        public string Title { get; set; }
        public string MediaUrl { get; set; }
        public BingThumbnail Thumbnail { get; set; }
    }

    public class BingThumbnail
    {
        public string Url { get; set; }
    }
}
