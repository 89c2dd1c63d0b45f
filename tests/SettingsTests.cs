/*
 * Tests the settings, log and about screens and WordIOService's loading of word files. Most tests
 * touch through the main page and then read the saved settings and the database.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using ElviLia.Example;
using ElviLia.ViewModels;
using Phone.Framework.Config;
using Xunit;

namespace ElviLia.Tests
{
    public class SettingsTests : AppTest
    {
        [Fact]
        public void LeavingChangedSettingsSortsAndSearchesTheMainPageAgain()
        {
            var main = OpenMain();
            Touch("SearchText=a");
            // With Normal priority the first a-word is able. After CET6 is chosen and the settings
            // page is left, the search is run again with CET6 words first.
            Assert.Equal("able", main.SearchResult.First().Name);

            Touch("OpenSettingsView");
            Touch("Setting_SearchPriority=CET6");
            Touch("back");

            Assert.Equal(6, main.SearchResult.First().CetLevel);
            // A new ElviLiaSetting over a fresh SettingManager reads back CET6, so the change was
            // stored and not only held by the shared object.
            Assert.Equal("CET6", new ElviLiaSetting(new SettingManager()).SearchPriority);
        }

        [Fact]
        public void SpellingNeedsTheNetworkSearch()
        {
            OpenMainThen<SettingsViewModel>("OpenSettingsView");
            // Turning network search off with spelling off is allowed. Turning spelling on forces
            // network search back on, and turning network search off again turns spelling off.
            Touch("Setting_AutoNetworkSearch=False");
            Touch("Setting_AutoSpellWord=True");
            Assert.True(Setting.AutoNetworkSearch);

            Touch("Setting_AutoNetworkSearch=False");
            Assert.False(Setting.AutoSpellWord);
        }

        [Fact]
        public void TheLogScreenShowsTheLogFileAndCreatesItWhenMissing()
        {
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            // Deleting the log first shows that the log screen creates it.
            store.DeleteFile("log.txt");

            OpenMainThen<LogViewModel>("OpenLogView");
            Assert.True(store.FileExists("log.txt"));

            using (var writer = new StreamWriter(store.OpenFile("log.txt", FileMode.Create)))
            {
                writer.Write("word base loaded");
            }
            // The file's text becomes the screen's DisplayName, and opening the screen a second
            // time gives the same text.
            Assert.Equal("word base loaded", OpenMainThen<LogViewModel>("OpenLogView").DisplayName);
            Assert.Equal("word base loaded", OpenMainThen<LogViewModel>("OpenLogView").DisplayName);
        }

        [Fact]
        public void TheAboutScreenOpens()
        {
            OpenMain();
            Touch("OpenAboutView");

            Assert.IsType<AboutViewModel>(Host.ViewModel);
        }

        [Fact]
        public void WordFilesLoadIntoTheirCategoryOnce()
        {
            // Loading toefl twice yields the same three words but only one category and three word
            // rows, so the second load adds no duplicates.
            var words = new WordIOService().LoadFromText("toefl");
            var again = new WordIOService().LoadFromText("toefl");

            Assert.Equal(new[] { "abundant", "benevolent", "candid" }, words.Select(e => e.Name));
            Assert.Equal("adj. 仁慈的", words[1].Explain);
            Assert.Equal(words.Select(e => e.Name), again.Select(e => e.Name));
            Assert.Single(Db.Categories.Where(e => e.Name == "toefl"));
            Assert.Equal(3, Db.Words.Count(e => e.Category == "toefl"));
            // The cet4 library lists the lines of resources/cet4.txt as names, in order.
            Assert.Equal(File.ReadAllLines("resources/cet4.txt"), new WordIOService().LoadLibrary("cet4").Select(e => e.Name));
        }
    }
}
