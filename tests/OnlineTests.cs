/*
 * Tests the features that reach online services: network word search, filling a word from the
 * dictionary, voice playback and recording, the web and image pivots, and playing favorites aloud.
 * Run and the direct Coroutine calls execute a view model's IResult sequence on the UI thread and
 * report whether it completed. Audio is observed through console lines such as playing:, captured
 * with Output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using ElviLia.Example;
using ElviLia.Phone;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using ElviLia.ViewModels;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Phone.Framework.Data;
using Xunit;

namespace ElviLia.Tests
{
    public class OnlineTests : AppTest
    {
        /// <summary>
        /// Starts the coroutine with no context. completed stays false if the sequence has not
        /// finished by the time WaitIdle returns.
        /// </summary>
        private static bool Run(IEnumerable<IResult> results)
        {
            var completed = false;
            Host.OnUi(() => Coroutine.BeginExecute(results.GetEnumerator(), null, (sender, e) => completed = true));
            Host.WaitIdle();
            return completed;
        }

        [Fact]
        public void SearchNetworkWordAddsAWordTheDictionaryKnows()
        {
            var main = OpenMain();
            Touch("SearchText=serendipity");
            // The word is not in the local word base, so the result list is empty before the
            // network search.
            Assert.Empty(main.SearchResult);

            Assert.True(Run(main.SearchNetworkWord()));

            var word = main.SearchResult.Single();
            Assert.Equal("serendipity", word.Name);
            Assert.NotNull(word.Audio);
            // The fetched word is stored once in the database and shown with its audio.
            Assert.Single(Db.Words.Where(e => e.Name == "serendipity"));
        }

        [Fact]
        public void SearchNetworkWordAddsNothingForAnUnknownWord()
        {
            var main = OpenMain();
            Touch("SearchText=xyzzy");

            // An unknown word still lets the sequence complete, but nothing is added.
            Assert.True(Run(main.SearchNetworkWord()));

            Assert.Empty(main.SearchResult);
            Assert.False(Db.Words.Any(e => e.Name == "xyzzy"));
        }

        [Fact]
        public void AFailedRequestReachesTheApplicationAsAnError()
        {
            var main = OpenMain();
            Touch("SearchText=zephyr");
            var errors = new List<Exception>();
            // Marks the error as handled so it is collected instead of ending the app.
            EventHandler<ApplicationUnhandledExceptionEventArgs> unhandled = (sender, e) =>
            {
                errors.Add(e.ExceptionObject);
                e.Handled = true;
            };
            var url = Constant.DICTCNURL;
            Application.Current.UnhandledException += unhandled;
            // Pointing the dictionary URL at a missing path makes the request fail with a 404. The
            // URL and the handler are restored in finally so later tests are not affected.
            Constant.DICTCNURL = url.Replace("/ws.php", "/gone.php");
            try
            {
                Run(main.SearchNetworkWord());
            }
            finally
            {
                Constant.DICTCNURL = url;
                Application.Current.UnhandledException -= unhandled;
            }

            Assert.Contains("404", Assert.Single(errors).Message);
        }

        [Fact]
        public void OpeningAWordFillsItFromTheDictionaryAndSpellsIt()
        {
            Setting.AutoSpellWord = true;
            WordDetailViewModel detail = null;

            // With AutoSpellWord on, opening the word plays its audio, which shows up in the
            // captured output.
            var output = Output(() => detail = OpenWord("garden"));

            Assert.Equal("ˈɡɑːdn", detail.SelectedWord.Pron);
            Assert.Contains("花园", detail.SelectedWord.Explain);
            Assert.EndsWith("/audio/garden.mp3", detail.SelectedWord.Audio);
            Assert.True(detail.CanPlayVoice);
            Assert.True(detail.CanAddToHistory);
            Assert.Contains("playing: " + detail.SelectedWord.Audio, output);
        }

        [Fact]
        public void PlayVoiceFetchesTheAudioFirstAndIsOffWhilePlaying()
        {
            var main = OpenMain();
            Touch("SearchText=island");
            var word = main.SearchResult.Single();
            var states = new List<bool>();
            main.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "CanPlayVoice")
                {
                    states.Add(main.CanPlayVoice);
                }
            };

            // CanPlayVoice goes false while the audio is fetched and played and true afterwards,
            // recorded as [false, true].
            var output = Output(() => Touch("PlayVoice [1]"));

            Assert.EndsWith("/audio/island.mp3", word.Audio);
            Assert.Contains("playing: " + word.Audio, output);
            Assert.Equal(new[] { false, true }, states);
        }

        [Theory]
        [InlineData("youdao", "http://dict.youdao.com/m/search?q=apple")]
        [InlineData("iciba", "http://wap.iciba.com/dict/w/?search_word=apple")]
        public void TheWebPivotShowsTheDictionaryOfTheSetting(string engine, string url)
        {
            Setting.SearchEngine = engine;
            var detail = OpenWord("apple");

            // Pivot 1 holds the browser, whose URL depends on the SearchEngine setting.
            Touch("SelectedPivotIndex=1");
            Touch("ChangePivot [1]");

            Assert.Equal(url, detail.BrowserURL.ToString());
        }

        [Fact]
        public void TheImagePivotShowsTheImagesOfTheWord()
        {
            var detail = OpenWord("apple");

            Touch("SelectedPivotIndex=2");
            Touch("ChangePivot [2]");

            var titles = detail.ImageResult.Cast<BingImage>().Select(e => e.Title).ToList();
            // Four images are expected, each with the word in its title.
            Assert.Equal(4, titles.Count);
            Assert.All(titles, e => Assert.Contains("apple", e.ToLower()));
        }

        [Fact]
        public void TheSpeakButtonIsOffWhileTheWordPlays()
        {
            var detail = OpenWord("pencil");
            var speak = GiveApplicationBar();
            var whilePlaying = true;
            var completed = false;
            // Each media state change checks that the speak button is disabled whenever the player
            // reports Playing; &= keeps any false.
            EventHandler<EventArgs> playing = (sender, e) => whilePlaying &= MediaPlayer.State != MediaState.Playing || !speak.IsEnabled;
            MediaPlayer.MediaStateChanged += playing;

            Host.OnUi(() => Coroutine.BeginExecute(detail.PlayVoice().GetEnumerator(), null, (sender, e) => completed = true));
            Host.WaitIdle();
            MediaPlayer.MediaStateChanged -= playing;

            Assert.True(whilePlaying);
            Assert.True(completed);
            Assert.True(speak.IsEnabled);
        }

        [Fact]
        public void TheVoiceButtonRecordsThenPlaysTheRecordingAndClosingStopsTheMicrophone()
        {
            OpenWord("music");
            var speak = GiveApplicationBar();

            // SpeakRecord records, shows a message box and then plays the recording back, and each
            // step appears as a console line.
            var output = Output(() => Touch("SpeakRecord"));

            Assert.Contains("[MessageBox] Record finished.", output);
            Assert.Contains("playing: a recording of 0 s", output);
            Assert.True(speak.IsEnabled);

            // Leaving the page must stop the microphone.
            Touch("back");
            Assert.Equal(MicrophoneState.Stopped, Microphone.Default.State);
        }

        // The application bar that the page's XAML declares: button 0 speaks the word, button 1 records.
        private static ApplicationBarIconButton GiveApplicationBar()
        {
            // The bar is set on the current page so the state of button 0 can be read from speak.
            var speak = new ApplicationBarIconButton();
            ((PhoneApplicationPage)Host.Frame.Content).ApplicationBar = new ApplicationBar { Buttons = { speak, new ApplicationBarIconButton() } };
            return speak;
        }

        [Fact]
        public void HistoriesPlayVoicePlaysTheNewestFavoriteFirst()
        {
            var histories = IoC.Get<HistoryService>();
            histories.Clear();
            foreach (var name in new[] { "river", "village" })
            {
                // Each word is filled from the network first so it has audio, then added as a
                // favorite, which makes village the newer one.
                IoC.Get<WordService>().AsyncUpdateNetWord(IoC.Get<WordService>().GetWord(name), () => { });
                Host.WaitIdle();
                histories.AddHistory(name);
            }
            Open<HistoriesViewModel>("/Views/HistoriesView.xaml");

            var output = Output(() => Touch("PlayVoice"));

            // village's audio must appear in the output before river's.
            var village = output.IndexOf("/audio/village.mp3");
            Assert.True(village >= 0 && village < output.IndexOf("/audio/river.mp3"));
        }

        [Fact]
        public void DictIsFoundUnlessNotFoundWithoutSuggestions()
        {
            // IsFound is false only for a def of Not Found with no suggestions.
            Assert.True(new dict { def = "n. 苹果" }.IsFound);
            Assert.False(new dict { def = "Not Found" }.IsFound);
            Assert.True(new dict { def = "Not Found", sugg = new List<string> { "apple" } }.IsFound);
        }
    }
}
