// Stand-in for Caliburn.Micro (not served by NuGet): results that an action returns, run one after another,
// each once the previous one has completed, as an action message runs them.
using System;
using System.Collections.Generic;

namespace Caliburn.Micro
{
    public class ActionExecutionContext
    {
    }

    public class ResultCompletionEventArgs : EventArgs
    {
    }

    public interface IResult
    {
        void Execute(ActionExecutionContext context);
        event EventHandler<ResultCompletionEventArgs> Completed;
    }

    public static class Coroutine
    {
        public static void BeginExecute(IEnumerator<IResult> coroutine, ActionExecutionContext context = null, EventHandler<ResultCompletionEventArgs> callback = null)
        {
            if (!coroutine.MoveNext())
            {
                if (callback != null)
                {
                    callback(coroutine, new ResultCompletionEventArgs());
                }
                return;
            }
            var result = coroutine.Current;
            EventHandler<ResultCompletionEventArgs> completed = null;
            completed = (sender, e) =>
            {
                result.Completed -= completed;
                BeginExecute(coroutine, context, callback);
            };
            result.Completed += completed;
            result.Execute(context ?? new ActionExecutionContext());
        }
    }
}
