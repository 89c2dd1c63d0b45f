/*
 * Tests the main page's search: wildcard, Chinese and empty queries, case sensitivity, and running
 * a single search once typing stops. It also covers CET priority order, reloading word libraries,
 * and the keys and commands that open the details. SearchPatternRules calls
 * WordSearchEngineFactory directly on an in-memory list, without the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ElviLia.Example;
using ElviLia.Phone;
using ElviLia.Phone.Entity;
using ElviLia.ViewModels;
using Microsoft.Phone.Controls;
using Xunit;

namespace ElviLia.Tests
{
    public class MainPageTests : AppTest
    {
        /// <summary>
        /// Returns the result names, or null when the page has no result list, as happens for empty
        /// text.
        /// </summary>
        private static List<string> Search(MainPageViewModel main, string text)
        {
            Touch("SearchText=" + text);
            return main.SearchResult == null ? null : main.SearchResult.Select(e => e.Name).ToList();
        }

        [Fact]
        public void PatternChineseAndEmptySearches()
        {
            var main = OpenMain();

            Assert.Equal(new[] { "action", "attention", "nation", "question" }, Search(main, "*ion"));
            // A Chinese query returns the English word, here apple.
            Assert.Equal(new[] { "apple" }, Search(main, "苹果"));
            Assert.Null(Search(main, ""));
        }

        [Fact]
        public void CaseSensitiveSettingKeepsCapitalsApart()
        {
            var main = OpenMain();
            Assert.Equal(new[] { "apple", "April" }, Search(main, "ap"));

            Setting.IsCaseSensitive = true;
            Assert.Equal(new[] { "April" }, Search(main, "Ap"));
        }

        [Fact]
        public void TheSearchRunsOnceTypingPausesOnTheLastText()
        {
            var main = OpenMain();
            var searches = 0;
            // Counts SearchResult change notifications to show that the search ran only once.
            main.PropertyChanged += (sender, e) => searches += e.PropertyName == "SearchResult" ? 1 : 0;

            // Both texts are set in one UI call, so the second arrives before any pause; only the
            // search for ban runs, and it finds banana alone.
            Host.OnUi(() =>
            {
                main.SearchText = "b";
                main.SearchText = "ban";
            });
            Host.WaitIdle();

            Assert.Equal(1, searches);
            Assert.Equal("banana", main.SearchResult.Single().Name);
        }

        [Theory]
        [InlineData("CET4", new[] { 4, 6, 0 })]
        [InlineData("CET6", new[] { 6, 4, 0 })]
        public void SearchPriorityPutsCetWordsFirst(string priority, int[] levels)
        {
            Setting.SearchPriority = priority;
            Setting.SearchResultCount = 100;
            var main = OpenMain();

            Touch("SearchText=a");
            // Maps each word's CET level to its place in levels. For CET4, levels {4, 6, 0} ranks
            // a level-4 word 0, a level-6 word 1 and a level-0 word 2. The ranks must not
            // decrease, and all three must be present.
            var ranks = main.SearchResult.Select(e => Array.IndexOf(levels, e.CetLevel)).ToList();
            Assert.Equal(ranks.OrderBy(e => e), ranks);
            Assert.Equal(3, ranks.Distinct().Count());
        }

        [Fact]
        public void SelectWordLibraryReloadsTheMarksAndTheOrder()
        {
            var main = OpenMain();
            Setting.SearchPriority = "CET6";

            // Choosing cet6 alone marks its words, and with CET6 priority they come first.
            // Choosing cet4 afterwards marks action as level 4 instead.
            Host.OnUi(() => main.SelectWordLibrary(new ListPicker { SelectedItems = { "cet6" } }));
            Host.WaitIdle();
            Touch("SearchText=a");

            Assert.Equal(6, main.SearchResult.First().CetLevel);

            Host.OnUi(() => main.SelectWordLibrary(new ListPicker { SelectedItems = { "cet4" } }));
            Host.WaitIdle();
            Touch("SearchText=action");

            Assert.Equal(4, main.SearchResult.First(e => e.Name == "action").CetLevel);
        }

        [Fact]
        public void SearchDetailOpensTheSelectedWord()
        {
            var main = OpenMain();
            Touch("SearchText=book");
            // Without a selected word the command is refused.
            Assert.Equal("refused: CanSearchDetail is false", Host.Touch("SearchDetail"));

            Touch("SelectedWord=1");
            Touch("SearchDetail");

            var detail = Assert.IsType<WordDetailViewModel>(Host.ViewModel);
            Assert.Equal("book", detail.SearchText);
            Assert.Same(main.SelectedWord, detail.SelectedWord);
        }

        [Fact]
        public void EnterAndTapOpenTheSelectedWordOtherKeysDoNot()
        {
            var main = OpenMain();
            Touch("SearchText=book");
            Touch("SelectedWord=1");

            // Key.None leaves the page unchanged, while Enter opens the details; after going back,
            // a tap opens them too.
            Host.OnUi(() => main.OnSearchKeyUp(new KeyEventArgs { Key = Key.None }));
            Assert.Same(main, Host.ViewModel);
            Host.OnUi(() => main.OnSearchKeyUp(new KeyEventArgs { Key = Key.Enter }));
            Assert.IsType<WordDetailViewModel>(Host.ViewModel);
            Touch("back");
            Touch("OnTap");
            Assert.Equal("book", Assert.IsType<WordDetailViewModel>(Host.ViewModel).SearchText);
        }

        [Fact]
        public void SearchPatternRules()
        {
            // Where keeps the list's order, so each expected array follows it.
            var words = new[] { "apple", "ample", "advice", "April", "nation", "happy", "paper" }
                .Select(e => new Word { Name = e }).ToList();
            Func<string, bool, string[]> find = (pattern, isCaseSensitive) =>
                words.Where(WordSearchEngineFactory.GetWordSearch(pattern, isCaseSensitive)).Select(e => e.Name).ToArray();

            // A pattern without * matches as a prefix. *ion matches the end, and a*e needs a first
            // letter a and a last letter e. So AP without case sensitivity finds apple and April
            // but not ample, and a*p*e finds apple and ample but not advice.
            Assert.Equal(new[] { "apple", "ample", "advice", "April" }, find("a", false));
            Assert.Equal(new[] { "nation" }, find("*ion", false));
            Assert.Equal(new[] { "apple", "ample", "advice" }, find("a*e", false));
            Assert.Equal(new[] { "apple", "ample" }, find("a*p*e", false));
            Assert.Equal(new[] { "April" }, find("Ap", true));
            Assert.Equal(new[] { "apple", "April" }, find("AP", false));
        }
    }
}
