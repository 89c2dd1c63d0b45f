/*
 * Builds result sequences for a coroutine. Action puts an action between showing and hiding the
 * tray progress, so the hide step runs only after the action calls Set. AppButtonAction yields the
 * action alone, and ClearAction and ContextMenuAction return the same sequence as Action. Execute
 * runs a single result with a fresh context and does not wait for it to complete.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;

namespace Phone.Framework.CaliburnExtensions.Results
{
    public class ResultHelper
    {
        public static void Execute(IResult result)
        {
            result.Execute(new ActionExecutionContext());
        }

        /// <summary>
        /// 显示加载进度，执行操作，操作完成后隐藏
        /// </summary>
        public static IEnumerable<IResult> Action(Action<IActionResult> action)
        {
            yield return LoadingResult.Default();
            yield return new ActionResult(action);
            yield return new LoadedResult();
        }

        /// <summary>
        /// 应用栏按钮的操作，按钮的状态由操作自己控制
        /// </summary>
        public static IEnumerable<IResult> AppButtonAction(Action<IActionResult> action)
        {
            yield return new ActionResult(action);
        }

        public static IEnumerable<IResult> ClearAction(Action<IActionResult> action)
        {
            return Action(action);
        }

        public static IEnumerable<IResult> ContextMenuAction(Action<IActionResult> action)
        {
            return Action(action);
        }
    }
}
