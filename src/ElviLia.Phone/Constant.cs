namespace ElviLia.Phone
{
    /// <summary>
    /// Template with a single placeholder: {0} receives the word being looked up.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// dict.cn 的查词服务，{0} 为单词
        /// </summary>
        public static string DICTCNURL = "http://dict.cn/ws.php?utf8=true&q={0}";
    }
}
