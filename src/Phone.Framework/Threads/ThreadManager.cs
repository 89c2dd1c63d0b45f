/*
 * One shared instance owns a single background thread that takes actions from a blocking queue and
 * runs them in the order they were added. The pending count rises when a task is added and falls
 * after it has run, so IsBusy stays true until the queue is drained. TaskWithLoading wraps a task
 * between showing and hiding the tray progress.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Phone.Framework.CaliburnExtensions.Results;

namespace Phone.Framework.Threads
{
    /// <summary>
    /// 一个后台线程，按加入的顺序执行任务
    /// </summary>
    public class ThreadManager
    {
        private static readonly ThreadManager _instance = new ThreadManager();
        private readonly BlockingCollection<Action> _tasks = new BlockingCollection<Action>();
        private int _pending;

        private ThreadManager()
        {
            // IsBackground lets the process exit while this thread is waiting for work.
            new Thread(Run) { IsBackground = true, Name = "ThreadManager" }.Start();
        }

        public static ThreadManager Instance
        {
            get { return _instance; }
        }

        public bool IsBusy
        {
            get { return _pending > 0; }
        }

        public void AddTask(Action task)
        {
            Interlocked.Increment(ref _pending);
            _tasks.Add(task);
        }

        public void TaskWithLoading(Action task)
        {
            // The wrapper is queued as one task, so showing the progress, the task and hiding the
            // progress run back to back on the worker thread.
            AddTask(() =>
            {
                ResultHelper.Execute(LoadingResult.Default());
                task();
                ResultHelper.Execute(new LoadedResult());
            });
        }

        private void Run()
        {
            foreach (var task in _tasks.GetConsumingEnumerable())
            {
                task();
                Interlocked.Decrement(ref _pending);
            }
        }
    }
}
