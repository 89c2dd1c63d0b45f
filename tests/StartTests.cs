/*
 * Checks the app's start: opening the main page twice imports resources/baseWord.txt only once,
 * one base word per line. A search for a then returns ten sorted words starting with a, with their
 * CET marks set.
 */
using System.IO;
using System.Linq;
using ElviLia.ViewModels;
using Xunit;

namespace ElviLia.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void TheMainPageImportsTheWordBaseOnceMarksCetWordsAndSearches()
        {
            // The page is opened twice so the count shows the import did not run twice.
            OpenMain();
            var main = OpenMain();

            var lines = File.ReadAllLines("resources/baseWord.txt").Length;
            Assert.Equal(lines, Db.Words.Count(e => e.Category == "base"));
            Touch("SearchText=a");
            var names = main.SearchResult.Select(e => e.Name).ToList();
            Assert.Equal(10, names.Count);
            Assert.All(names, e => Assert.StartsWith("a", e.ToLower()));
            Assert.Equal(names.OrderBy(e => e), names);
            Assert.True(main.SearchResult.Single(e => e.Name == "able").IsCet4Level);
            Assert.Equal(6, main.SearchResult.Single(e => e.Name == "action").CetLevel);
        }
    }
}
