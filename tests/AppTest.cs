/*
 * Base class for the app's UI tests, which drive the one started app through Host. The constructor
 * starts it and resets the settings each test relies on. Open navigates the frame and returns the
 * page's view model, and Touch sends one text command. Every helper calls Host.WaitIdle after
 * acting, so callers read state only once queued work has run. Tests run one at a time for the
 * whole assembly because they all share the app and its settings.
 */
using System;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using ElviLia.Example;
using ElviLia.Phone.Entity;
using ElviLia.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviLia.Tests
{
    /// <summary>
    /// Each test runs on the one started app, with the default settings, as a person touches its pages.
    /// </summary>
    public abstract class AppTest
    {
        /// <summary>
        /// Runs before every test, so each test starts from these setting values whatever an
        /// earlier test changed.
        /// </summary>
        protected AppTest()
        {
            Host.Start();
            Setting.SearchPriority = "Normal";
            Setting.SearchResultCount = 10;
            Setting.IsCaseSensitive = false;
            Setting.AutoSpellWord = false;
            Setting.AutoNetworkSearch = true;
            Setting.SearchEngine = "youdao";
            Setting.IsEdited = false;
        }

        protected static ElviLiaSetting Setting
        {
            get { return IoC.Get<ElviLiaSetting>(); }
        }

        /// <summary>
        /// Each access goes through GetNewDataContext, unlike the GetDataContext that some tests
        /// use to write set-up rows.
        /// </summary>
        protected static ElviLiaDbDataContext Db
        {
            get { return ElviLiaDbDataContext.GetNewDataContext(); }
        }

        /// <summary>
        /// Navigates on the UI thread and waits for the page to settle, then casts Host.ViewModel
        /// to T; a wrong T throws InvalidCastException.
        /// </summary>
        protected static T Open<T>(string uri)
        {
            Host.OnUi(() => Host.Frame.Navigate(new Uri(uri, UriKind.Relative)));
            Host.WaitIdle();
            return (T)Host.ViewModel;
        }

        protected static MainPageViewModel OpenMain()
        {
            return Open<MainPageViewModel>("/Views/MainPage.xaml");
        }

        protected static T OpenMainThen<T>(string action)
        {
            OpenMain();
            Touch(action);
            return (T)Host.ViewModel;
        }

        /// <summary>
        /// Searches for the exact name, selects its 1-based position in the results and opens the
        /// details. FindIndex is 0-based, hence the +1, so a name missing from the results sends
        /// SelectedWord=0.
        /// </summary>
        protected static WordDetailViewModel OpenWord(string name)
        {
            var main = OpenMain();
            Touch("SearchText=" + name);
            Touch("SelectedWord=" + (main.SearchResult.ToList().FindIndex(e => e.Name == name) + 1));
            Touch("SearchDetail");
            return (WordDetailViewModel)Host.ViewModel;
        }

        /// <summary>
        /// Host.Touch returns null when the command is accepted and a refusal text otherwise, so a
        /// refused touch fails the test here.
        /// </summary>
        protected static void Touch(string line)
        {
            Assert.Null(Host.Touch(line));
            Host.WaitIdle();
        }

        /// <summary>
        /// WaitIdle runs before the writer is restored, so output from work the action queues is
        /// captured too; the old writer is put back even if the action throws.
        /// </summary>
        protected static string Output(System.Action action)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
                Host.WaitIdle();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
