/*
 * Drives the app from a console thread. Start builds App and opens the main page once. OnUi queues
 * each piece of work on the dispatcher and blocks the caller until the work returns or rethrows
 * its exception. WaitIdle polls until the dispatcher, ThreadManager and WebUtils all report idle.
 * Touch applies one line to the current page's view model by reflection, either setting a property
 * path or calling a method, and turns item numbers into objects through the list that a fresh
 * PageText builds for the same view model. Start must run before the other methods, since Frame
 * and ViewModel read Application.Current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using ElviLia.Phone;
using Microsoft.Phone.Controls;
using Phone.Framework.Data;
using Phone.Framework.Net;
using Phone.Framework.Threads;
using Stubs;

namespace ElviLia.Example
{
    /// <summary>
    /// The phone's part, here: starts ElviLia, runs a person's touches on its UI thread, and waits until it is idle.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Guards _started so that Start runs its steps only once; a caller that arrives during
        /// startup waits on the lock and then returns at once.
        /// </summary>
        private static readonly object _gate = new object();
        private static bool _started;

        public static PhoneApplicationFrame Frame
        {
            get { return (PhoneApplicationFrame)Application.Current.RootVisual; }
        }

        public static object ViewModel
        {
            get { return ((FrameworkElement)Frame.Content).DataContext; }
        }

        public static void Start()
        {
            lock (_gate)
            {
                if (_started)
                {
                    return;
                }
                // The dictionary and image-search URLs are taken from web's properties before App
                // is created or the main page is opened.
                var web = new WebStandIn();
                Constant.DICTCNURL = web.DictUrl;
                BingImageSearch.SearchUrl = web.BingUrl;
                // Each step is queued and awaited separately on the UI thread. Frame casts
                // Application.Current.RootVisual, so the navigation depends on App having set it
                // in the first step.
                OnUi(() => new App());
                OnUi(() => Frame.Navigate(new Uri("/Views/MainPage.xaml", UriKind.Relative)));
                WaitIdle();
                // Set only after startup has finished; if any step throws, _started stays false
                // and a later call repeats every step, App included.
                _started = true;
            }
        }

        /// <summary>
        /// Runs work through the dispatcher and blocks the calling thread until it has finished
        /// there.
        /// </summary>
        public static T OnUi<T>(Func<T> work)
        {
            var done = new TaskCompletionSource<T>();
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    // The result or the exception goes into the task, so a failure surfaces on the
                    // calling thread instead of on the dispatcher.
                    done.SetResult(work());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            // GetResult rethrows the work's own exception rather than an AggregateException. A
            // failing reflection call still arrives wrapped in TargetInvocationException, which is
            // why Program prints InnerException.
            return done.Task.GetAwaiter().GetResult();
        }

        public static void OnUi(Action work)
        {
            OnUi(() =>
            {
                work();
                // The true is a placeholder result so that the action can go through the generic
                // overload.
                return true;
            });
        }

        /// <summary>
        /// Waits until the UI thread, the background worker and the network have had nothing to do for a while.
        /// </summary>
        public static void WaitIdle()
        {
            // Returns once three polls in a row, 20 ms apart, find nothing busy; any busy poll
            // resets the count. For busy, idle, idle, busy, idle, idle, idle it returns on the
            // seventh poll, about 140 ms in. After 30 seconds it returns anyway, without reporting
            // whether work is still pending.
            var quiet = 0;
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (quiet < 3 && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(20);
                var busy = Deployment.Current.Dispatcher.IsBusy || ThreadManager.Instance.IsBusy || WebUtils.IsBusy;
                quiet = busy ? 0 : quiet + 1;
            }
        }

        public static string Describe()
        {
            // PageText reads the view model's properties, so it runs on the UI thread.
            return OnUi(() => new PageText(ViewModel, Frame.CurrentSource).ToString());
        }

        /// <summary>
        /// A touch on the current page: "Name=value" sets a property ("A_B=value" sets A.B), "Name [n]" calls a
        /// method, "back" goes back. Returns what the page answers, or null.
        /// </summary>
        public static string Touch(string line)
        {
            return OnUi(() =>
            {
                // Checked first and matched exactly, so "back" is never read as a method call.
                if (line == "back")
                {
                    IoC.Get<INavigationService>().GoBack();
                    return null;
                }
                var viewModel = ViewModel;
                // Items are rebuilt from the view model as it is now, so a number names the same
                // item as in the last Describe output only while the lists stay unchanged.
                var items = new PageText(viewModel, Frame.CurrentSource).Items;
                // Only the first '=' splits the line: "A=b=c" sets A to "b=c". A line that starts
                // with '=' gives 0, so it is not a setting and then fails the pattern below.
                var equals = line.IndexOf('=');
                if (equals > 0)
                {
                    Set(viewModel, line.Substring(0, equals).Trim(), line.Substring(equals + 1), items);
                    return null;
                }
                // A word, then an optional bracketed number: "Save" calls Save(), "Open [2]" calls
                // Open with item or value 2, and "Open 2" does not match.
                var match = Regex.Match(line, @"^(\w+)\s*(?:\[(\d+)\])?$");
                if (!match.Success)
                {
                    return "not a touch: " + line;
                }
                return Call(viewModel, match.Groups[1].Value, match.Groups[2].Success ? match.Groups[2].Value : null, items);
            });
        }

        private static void Set(object target, string path, string text, List<object> items)
        {
            // "Options_Size=5" reads Options from the target and sets Size on that object to 5. A
            // name that is missing on the way makes GetProperty return null, and the next call
            // throws.
            var names = path.Split('_');
            foreach (var name in names.Take(names.Length - 1))
            {
                target = target.GetType().GetProperty(name).GetValue(target);
            }
            var property = target.GetType().GetProperty(names.Last());
            property.SetValue(target, Value(text, property.PropertyType, items));
        }

        private static string Call(object viewModel, string name, string number, List<object> items)
        {
            // Follows the CanX convention: a false CanSave property refuses Save. The guard must
            // be a bool, or the cast throws.
            var guard = viewModel.GetType().GetProperty("Can" + name);
            if (guard != null && !(bool)guard.GetValue(viewModel))
            {
                return "refused: Can" + name + " is false";
            }
            // Picks the first public method with this name that takes no argument, or one argument
            // when a number was given; if none fits, First throws InvalidOperationException.
            var method = viewModel.GetType().GetMethods().First(e => e.Name == name && e.GetParameters().Length == (number == null ? 0 : 1));
            var arguments = number == null ? new object[0] : new[] { Value(number, method.GetParameters()[0].ParameterType, items) };
            var returned = method.Invoke(viewModel, arguments);
            // An action may return a sequence of IResult or a single one. Either is started as a
            // coroutine and not waited on here, so its later steps are left for WaitIdle. Any
            // other return value is dropped.
            var results = returned as IEnumerable<IResult> ?? (returned is IResult ? new[] { (IResult)returned } : null);
            if (results != null)
            {
                Coroutine.BeginExecute(results.GetEnumerator());
            }
            return null;
        }

        /// <summary>
        /// A property or parameter whose type is a listed item takes the item's number.
        /// </summary>
        private static object Value(string text, Type type, List<object> items)
        {
            int number;
            if (type == typeof(string))
            {
                return text;
            }
            // Any other reference type takes a 1-based item number: "2" gives items[1]. Text that
            // is not a number gives null, and a number outside the list throws
            // ArgumentOutOfRangeException.
            if (!type.IsValueType)
            {
                return int.TryParse(text, out number) ? items[number - 1] : null;
            }
            // Value types are parsed by their type converter in the invariant culture, for example
            // "3.5" for double, "true" for bool, or an enum member's name.
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }
    }
}
