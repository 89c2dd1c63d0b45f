using System.Collections.Generic;

namespace ElviLia.Phone.Entity
{
    public class dict
    {
        /// <summary>
        /// 搜索词条
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 英语发音
        /// </summary>
        public string pron { get; set; }

        /// <summary>
        /// 英语发音
        /// </summary>
        public string audio { get; set; }

        /// <summary>
        /// 释义
        /// </summary>
        public string def { get; set; }

        /// <summary>
        /// 推荐词条
        /// </summary>
        public List<string> sugg { get; set; }

        public bool IsFound
        {
            get
            {
                // A result counts as missing only when def is exactly "Not Found" and there are no
                // suggestions.
                return def != "Not Found" || sugg != null;
            }
        }
    }
}
