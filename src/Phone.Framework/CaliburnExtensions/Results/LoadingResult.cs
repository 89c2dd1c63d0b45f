/*
 * Replaces the system tray's progress indicator on the UI thread and then raises Completed
 * straight away, so a coroutine moves to its next result without waiting for any loading. The
 * protected constructor lets a subclass pass false, which hides the indicator instead of showing
 * it.
 */
using System;
using Caliburn.Micro;
using Microsoft.Phone.Shell;
using Phone.Framework.Threads;

namespace Phone.Framework.CaliburnExtensions.Results
{
    /// <summary>
    /// 在系统托盘显示加载进度
    /// </summary>
    public class LoadingResult : IResult
    {
        private readonly string _text;
        private readonly bool _isVisible;

        public LoadingResult(string text)
            : this(text, true)
        {
        }

        protected LoadingResult(string text, bool isVisible)
        {
            _text = text;
            _isVisible = isVisible;
        }

        public event EventHandler<ResultCompletionEventArgs> Completed = delegate { };

        public static LoadingResult Default()
        {
            return new LoadingResult("Loading...");
        }

        public void Execute(ActionExecutionContext context)
        {
            UIThread.Invoke(() =>
            {
                // A new indicator is built on each call, and one flag drives both indeterminate
                // and visible.
                SystemTray.ProgressIndicator = new ProgressIndicator { IsIndeterminate = _isVisible, IsVisible = _isVisible, Text = _text };
                // Raised inside the UI-thread action, so when the call came from another thread,
                // completion waits until the dispatcher runs it.
                Completed(this, new ResultCompletionEventArgs());
            });
        }
    }
}
