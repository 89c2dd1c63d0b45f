/*
 * Turns a callback into a coroutine result. Execute passes the result itself to the callback, and
 * Completed fires only when that callback calls Set, either at once or later.
 */
using System;
using Caliburn.Micro;

namespace Phone.Framework.CaliburnExtensions.Results
{
    /// <summary>
    /// 执行一个操作，操作调用 Set() 后完成
    /// </summary>
    public class ActionResult : IResult, IActionResult
    {
        private readonly Action<IActionResult> _action;

        public ActionResult(Action<IActionResult> action)
        {
            _action = action;
        }

        /// <summary>
        /// An empty delegate as the starting handler means Completed can be raised without a null
        /// check.
        /// </summary>
        public event EventHandler<ResultCompletionEventArgs> Completed = delegate { };

        public void Execute(ActionExecutionContext context)
        {
            _action(this);
        }

        public void Set()
        {
            Completed(this, new ResultCompletionEventArgs());
        }
    }
}
