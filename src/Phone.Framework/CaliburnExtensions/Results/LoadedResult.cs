/*
 * Hides the tray progress by reusing LoadingResult with no text and visibility off.
 */
namespace Phone.Framework.CaliburnExtensions.Results
{
    /// <summary>
    /// 隐藏加载进度
    /// </summary>
    public class LoadedResult : LoadingResult
    {
        public LoadedResult()
            : base(null, false)
        {
        }
    }
}
