/*
 * Passed to an action so the action can report its own completion.
 */
namespace Phone.Framework.CaliburnExtensions.Results
{
    public interface IActionResult
    {
        /// <summary>
        /// 操作完成
        /// </summary>
        void Set();
    }
}
