/*
 * Tests the favorites and search history kept by HistoryService. Opening a word records a search,
 * and AddToHistory toggles a favorite from either page. The histories screen groups, clears,
 * opens, remembers and deletes entries. Most tests call Histories.Clear first so counts start from
 * zero. Set-up rows are written through GetDataContext and SubmitChanges, while the checks read
 * through Db.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using ElviLia.Example;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using ElviLia.ViewModels;
using Phone.Framework.Collections;
using Phone.Framework.Threads;
using Xunit;

namespace ElviLia.Tests
{
    public class HistoryTests : AppTest
    {
        private static HistoryService Histories
        {
            get { return IoC.Get<HistoryService>(); }
        }

        [Fact]
        public void OpeningAWordRecordsTheSearchAndCreatesItsExtension()
        {
            // The extension row for teacher is deleted first so the test shows that opening the
            // word creates it.
            var db = ElviLiaDbDataContext.GetDataContext();
            db.WordExtesions.DeleteAllOnSubmit(db.WordExtesions.Where(e => e.Name == "teacher"));
            db.SubmitChanges();

            OpenWord("teacher");
            var detail = OpenWord("teacher");

            // Opening the word twice gives one History row with a Count of 2, not two rows.
            Assert.Equal(2, Db.Histories.Single(e => e.Name == "teacher").Count);
            // Assert.Same requires the detail's WordExtesion to be the very instance the query
            // returns.
            Assert.Same(Db.WordExtesions.Single(e => e.Name == "teacher"), detail.SelectedWord.WordExtesion);
        }

        [Fact]
        public void UpateExtesionSavesTheComment()
        {
            var detail = OpenWord("dream");

            detail.SelectedWord.WordExtesion.Comment = "a dream of flying";
            // The edited comment is read back through WordService rather than the view model, so
            // the test checks what was stored.
            Touch("UpateExtesion");

            Assert.Equal("a dream of flying", IoC.Get<WordService>().GetWordExtesion("dream").Comment);
        }

        [Fact]
        public void AddToHistoryOnTheMainPageTogglesTheFavorite()
        {
            var main = OpenMain();
            Touch("SearchText=friend");
            Touch("SelectedWord=1");
            // Before the first touch the word is not a favorite, so the icon flag is false; each
            // AddToHistory flips both the flag and the stored favorite.
            Assert.False(main.CanSwitchHistoryIcon);

            Touch("AddToHistory");
            Assert.True(main.CanSwitchHistoryIcon);
            Assert.True(Histories.Contains("friend"));

            Touch("AddToHistory");
            Assert.False(main.CanSwitchHistoryIcon);
            Assert.False(Histories.Contains("friend"));
        }

        [Fact]
        public void AddToHistoryOnTheDetailsTellsTheMainPage()
        {
            Histories.Clear();
            var main = OpenMain();
            Touch("SearchText=family");
            Touch("SelectedWord=1");
            Touch("SearchDetail");
            var detail = (WordDetailViewModel)Host.ViewModel;
            Assert.False(detail.CanSwitchHistoryIcon);

            Touch("AddToHistory");

            Assert.True(detail.CanSwitchHistoryIcon);
            Assert.True(Histories.Contains("family"));
            // The main page is still alive under the details page and must see the change as well.
            Assert.True(main.CanSwitchHistoryIcon);
        }

        [Fact]
        public void AddToHistorySavesWhatEachTouchShowedWhenTheWorkerIsBehind()
        {
            Histories.Clear();
            OpenMain();
            Touch("SearchText=friend");
            Touch("SelectedWord=1");

            // Three quick touches toggle add, remove, add, so exactly one favorite row must remain
            // even though the worker ran behind the touches.
            TouchWhileTheWorkerIsBusy("AddToHistory", 3);
            Assert.Single(Db.Favorites.Where(e => e.Name == "friend"));

            Touch("SearchText=family");
            Touch("SelectedWord=1");
            Touch("SearchDetail");
            TouchWhileTheWorkerIsBusy("AddToHistory", 3);
            Assert.Single(Db.Favorites.Where(e => e.Name == "family"));
        }

        /// <summary>
        /// Queues a task that waits on an unset event, so ThreadManager's worker is busy while the
        /// touches are sent; Set releases it and WaitIdle lets the queued work finish.
        /// </summary>
        private static void TouchWhileTheWorkerIsBusy(string line, int times)
        {
            var worker = new ManualResetEventSlim();
            ThreadManager.Instance.AddTask(worker.Wait);
            for (var i = 0; i < times; i++)
            {
                Assert.Null(Host.Touch(line));
            }
            worker.Set();
            Host.WaitIdle();
        }

        [Fact]
        public void TheHistoriesScreenGroupsFavoritesByDayAndClearsTheShownList()
        {
            Histories.Clear();
            Histories.AddHistory("water");
            var db = ElviLiaDbDataContext.GetDataContext();
            // A favorite dated yesterday gives a second day group.
            db.Favorites.InsertOnSubmit(new Favorite { Name = "yellow", Time = DateTime.Now.AddDays(-1) });
            db.SubmitChanges();
            OpenWord("water");
            var view = OpenMainThen<HistoriesViewModel>("OpenHistoryView");

            var days = view.Favorites.Cast<PublicGrouping<DateTime, Favorite>>().ToList();
            // Groups are keyed by day, newest first: today, then yesterday.
            Assert.Equal(new[] { DateTime.Today, DateTime.Today.AddDays(-1) }, days.Select(e => e.Key));
            Assert.Equal("yellow", days[1].Single().Name);
            Assert.Contains(view.Histories.Cast<History>(), e => e.Name == "water");

            // Pivot 1 shows the search history and pivot 0 the favorites. ChangePivot recomputes
            // CanClear, which is false once the shown list has been cleared.
            Touch("SelectedPivotIndex=1");
            Touch("ChangePivot [1]");
            Assert.True(view.CanClear);
            Touch("Clear");
            Assert.Empty(view.Histories);
            Assert.Equal(0, Histories.SearchRecordsCount());
            Touch("ChangePivot [1]");
            Assert.False(view.CanClear);

            Touch("SelectedPivotIndex=0");
            Touch("ChangePivot [0]");
            Assert.True(view.CanClear);
            Touch("Clear");
            Assert.Empty(view.Favorites);
            Assert.Equal(0, Histories.Count());
        }

        [Fact]
        public void OpenWordDetailViewOpensTheSelectedFavoriteOnly()
        {
            Histories.Clear();
            Histories.AddHistory("umbrella");
            var view = OpenMainThen<HistoriesViewModel>("OpenHistoryView");

            Touch("OpenWordDetailView");
            // With nothing selected the command does nothing and the page stays.
            Assert.Same(view, Host.ViewModel);

            // Touch positions are 1-based, so SelectedItem=1 picks the first favorite.
            Touch("SelectedItem=1");
            Touch("OpenWordDetailView");
            var detail = Assert.IsType<WordDetailViewModel>(Host.ViewModel);
            Assert.Equal("umbrella", detail.SelectedWord.Name);
        }

        [Fact]
        public void RememberWordMovesAFavoriteIntoTodaysCategoryAndDeleteHistoryRemovesOne()
        {
            Histories.Clear();
            Histories.AddHistory("journey");
            Histories.AddHistory("mountain");
            var view = OpenMainThen<HistoriesViewModel>("OpenHistoryView");

            // Both touches use position 1 of the favorites list. Afterwards the list is empty, and
            // only journey is in today's date category.
            Touch("RememberWord [1]");
            Touch("DeleteHistory [1]");

            Assert.Empty(view.Favorites);
            var today = Db.Categories.Single(e => e.Name == DateTime.Now.ToString("yyyy-MM-dd"));
            Assert.Equal(Category.DateType, today.Type);
            Assert.Contains(Db.CategoryWords, e => e.CatId == today.Id && e.WordName == "journey");
            Assert.DoesNotContain(Db.CategoryWords, e => e.WordName == "mountain");
        }

        [Fact]
        public void GoHomeOpensTheMainPage()
        {
            OpenWord("culture");

            Touch("GoHome");

            Assert.IsType<MainPageViewModel>(Host.ViewModel);
            // Both the view model and the frame's source must show the main page.
            Assert.Equal("/Views/MainPage.xaml", Host.Frame.CurrentSource.ToString());
        }
    }
}
