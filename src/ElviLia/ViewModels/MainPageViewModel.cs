/*
 * Runs the main search page. A word list loaded from the database is tagged with CET levels,
 * sorted by the SearchPriority setting and filtered as the user types. Typed text goes from
 * SearchText through SearchWord into _delayTimer, which calls InternalSearch; that method filters
 * _list inside a ThreadManager task and hands SearchResult back through UIThread.Invoke. _list is
 * the shared state: it stays null until the first load task finishes, and search, sorting and
 * network lookup all check it or replace it. Selecting a word drives the history icon, the detail
 * navigation and voice playback, and a HandleMessage re-sorts and re-runs the search after
 * settings change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using ElviLia.Phone;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using ElviLia.Phone.Threads;
using Microsoft.Phone.Controls;
using Phone.Framework;
using Phone.Framework.CaliburnExtensions;
using Phone.Framework.CaliburnExtensions.Results;
using Phone.Framework.Threads;
using System.Windows.Input;
using System.Windows;
using Microsoft.Xna.Framework.Media;
using System.Windows.Resources;

namespace ElviLia.ViewModels
{
    public class MainPageViewModel : Screen, IHandle<HandleMessage>
    {
        private readonly INavigationService navigationService;
        private readonly WordService _wordService;
        private readonly HistoryService _historyService;
        /// <summary>
        /// InternalSearch is never called directly; SearchWord hands the text to this timer, and
        /// Initialize registers InternalSearch as its callback.
        /// </summary>
        private readonly DelayTimer _delayTimer = new DelayTimer();
        /// <summary>
        /// Stays null until the load task in Initialize assigns it, so every reader must check for
        /// null first; SortWordList replaces it with a new list rather than reordering it.
        /// </summary>
        private IList<Word> _list;
        private ElviLiaSetting _setting;
        /// <summary>
        /// Characters that count as plain name input; InternalSearch compares each typed character,
        /// lower-cased, against this array to choose between a name search and an explanation
        /// search.
        /// </summary>
        private string[] chars;
        private string _searchText;
        private Word _selectedWord;
        /// <summary>
        /// Only _canPlayVoice starts true; the history icon starts off until a word is selected.
        /// </summary>
        private bool _canSwitchHistoryIcon, _canPlayVoice = true;
        private IEnumerable<Word> _searchResult;

        public MainPageViewModel(INavigationService navigationService, HistoryService historyService,WordService wordService)
        {
            this.navigationService = navigationService;
            _historyService = historyService;
            _wordService = wordService;
            // Initialize also subscribes this instance to the event aggregator, so building the
            // view model is enough for it to receive HandleMessage events.
            Initialize();
        }

        public void Initialize()
        {
            var s = IoC.Get<WordStatistics>();
            _setting = IoC.Get<ElviLiaSetting>();
            // The base list must be assigned before LoadWordLibrary runs, because that method
            // builds a dictionary from _list; this is why the call sits inside the same task,
            // after LoadBaseWords.
            ThreadManager.Instance.TaskWithLoading(() =>
            {
                var ioService = new WordIOService();
                _list = ioService.LoadBaseWords();
                // With an empty name neither library is skipped, so both the cet4 and cet6 lists
                // are applied.
                LoadWordLibrary(string.Empty);
            });
            IoC.Get<IEventAggregator>().Subscribe(this);
            _delayTimer.InitInvoke(0.55, InternalSearch);
            this.chars = AlphaHelper.GetAlphas();
        }

        /// <summary>
        /// Tags words in _list with CET flags and then re-sorts. Passing "cet4" loads only cet4 and
        /// passing "cet6" loads only cet6; any other value loads both. Because the cet6 loop runs
        /// second, a word found in both lists ends with CetLevel 6 and both flags set.
        /// </summary>
        private void LoadWordLibrary(string libraryName)
        {
            var s = IoC.Get<WordStatistics>();
            ThreadManager.Instance.TaskWithLoading(() =>
            {
                var ioService = new WordIOService();
                var cet4 = libraryName == "cet6" ? new List<Word>() : ioService.LoadLibrary("cet4");
                var cet6 = libraryName == "cet4" ? new List<Word>() : ioService.LoadLibrary("cet6");
                // ToDictionary throws if two words in _list share a Name, so names must be unique.
                // The flags below are set on the Word objects held in _list itself, which is why
                // no write-back is needed.
                var dict = _list.ToDictionary(e => e.Name);
                foreach (var item in cet4)
                {
                    if (dict.ContainsKey(item.Name))
                    {
                        dict[item.Name].IsCet4Level = true;
                        dict[item.Name].CetLevel = 4;
                    }
                }
                foreach (var item in cet6)
                {
                    if (dict.ContainsKey(item.Name))
                    {
                        dict[item.Name].IsCet6Level = true;
                        dict[item.Name].CetLevel = 6;
                    }
                }
                // Sorting happens inside the task, after tagging, so the order reflects the new
                // CetLevel values.
                SortWordList(_setting.SearchPriority);
            });
        }

        /// <summary>
        /// An unknown sortName falls through the switch and leaves _list in its current order.
        /// </summary>
        private void SortWordList(string sortName)
        {
            switch (sortName)
            {
                case "Normal":
                    _list = _list.OrderBy(e => e.Name).ToList();
                    break;
                case "CET4":
                    // Words tagged 4 or 6 come first, 4 before 6, followed by untagged words
                    // (level 0). Union also drops any repeated element.
                    _list = _list.OrderBy(e => e.CetLevel).Where(e => e.CetLevel >= 4).
                            Union(
                            _list.Where(e => e.CetLevel == 0)
                    ).ToList();
                    break;
                case "CET6":
                    // Highest CetLevel first; among equal levels, words with IsCet6Level false
                    // come before those with it true.
                    _list = _list.OrderByDescending(e => e.CetLevel).ThenBy(e => e.IsCet6Level).ToList();
                    break;
            }
        }

        /// <summary>
        /// 点击提交按钮后才装载
        /// </summary>
        /// <param name="picker"></param>
        public void SelectWordLibrary(ListPicker picker)
        {
            // Only the first selected item is used; its string is passed as the library name, so
            // "cet4" or "cet6" limits the load to that list.
            if (picker.SelectedItems.Count > 0)
            {
                var t = picker.SelectedItems[0].ToString();
                LoadWordLibrary(t);

            }

        }

        protected override void OnActivate()
        {
            // Nothing is executed until the initial load has assigned _list.
            if (_list != null)
                ResultHelper.Execute(new LoadedResult());

            base.OnActivate();
        }

        public void OnTap()
        {
            SearchDetail();
        }

        public void OnSearchKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SearchDetail();
            }
        }

        public string ItemTemplate
        {
            get
            {
                return _setting.WordItemTemplate;
            }
        }
        /// <summary>
        /// 用于查询的单词
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Assigning the same text again neither notifies nor starts a search.
                if (_searchText != value)
                {
                    _searchText = value;
                    NotifyOfPropertyChange(() => SearchText);
                    SearchWord();
                }
            }
        }


        public Word SelectedWord
        {
            get { return _selectedWord; }
            set
            {
                _selectedWord = value;
                // Both Can* properties derive from SelectedWord, so they are re-raised here to
                // refresh the enabled state of bound actions.
                NotifyOfPropertyChange(() => SelectedWord);
                NotifyOfPropertyChange(() => CanSearchDetail);
                NotifyOfPropertyChange(() => CanAddToHistory);
                // A null selection turns the history icon off without querying the history
                // service.
                if (value != null)
                    CanSwitchHistoryIcon = _historyService.Contains(value.Name);
                else
                    CanSwitchHistoryIcon = false;
            }
        }

        public bool CanSwitchHistoryIcon
        {
            get { return _canSwitchHistoryIcon; }
            set
            {
                _canSwitchHistoryIcon = value;
                NotifyOfPropertyChange(() => CanSwitchHistoryIcon);
            }
        }


        public IEnumerable<Word> SearchResult
        {
            get { return _searchResult; }
            set
            {
                _searchResult = value;
                NotifyOfPropertyChange(() => SearchResult);
            }
        }

        public void SearchWord()
        {
            _delayTimer.AddObj(SearchText);
        }

        public IEnumerable<IResult> SearchNetworkWord()
        {
            // Returning null yields no results, so the action does nothing until the list has
            // loaded.
            if (_list == null)
                return null;
            // The lookup runs only when nothing is selected, the text is non-empty and no loaded
            // word's Name equals it exactly (case-sensitive).
            if (SelectedWord == null && !string.IsNullOrEmpty(SearchText) && _list.All(e => e.Name != SearchText))
            {
                return ResultHelper.Action(result =>
                {
                    _wordService.AsyncAddNetWord(SearchText, word =>
                    {
                        if (word != null)
                        {
                            // The fetched word joins _list, and SearchWord is re-run so that it
                            // can appear in the results.
                            _list.Add(word);
                            UIThread.Invoke(() =>
                            {
                                SearchWord();
                                result.Set();//更新完成后启用相关控件
                            });
                        }
                        else
                        {
                            // The result is set on both branches, so the action completes even
                            // when the lookup returns no word.
                            result.Set();//更新完成后启用相关控件
                        }
                    });
                });
            }
            return null;
        }



        public bool CanSearchDetail
        {
            get { return SelectedWord != null; }
        }

        public void SearchDetail()
        {
            if (SelectedWord == null)
                return;
            // The full Word goes into app state, while navigation carries only its Name as the
            // SearchText parameter.
            PhoneStateManager.SetAppState(GlobalConstant.SelectedWordField, SelectedWord);
            this.navigationService.UriFor<WordDetailViewModel>().WithParam(x => x.SearchText, SelectedWord.Name).Navigate();
        }

        public bool CanAddToHistory { get { return CanSearchDetail; } }

        /// <summary>
        /// Requires a non-null SelectedWord, which CanAddToHistory guards.
        /// </summary>
        public void AddToHistory()
        {
            var name = SelectedWord.Name;
            // Both values are captured before the toggle below, so the queued task saves with the
            // state from before the tap; the icon flips at once without waiting for the save.
            var isNotExisted = !CanSwitchHistoryIcon;
            ThreadManager.Instance.AddTask(() =>
            {
                _historyService.SaveHistory(name, isNotExisted);
            });
            CanSwitchHistoryIcon = !CanSwitchHistoryIcon;
        }

        public void OpenHistoryView()
        {
            this.navigationService.UriFor<HistoriesViewModel>().Navigate();
        }

        public void OpenCategoryView()
        {
            this.navigationService.UriFor<CategoryViewModel>().Navigate();
        }

        public void OpenAboutView()
        {
            this.navigationService.UriFor<AboutViewModel>().Navigate();
        }

        public void OpenLogView()
        {
            this.navigationService.UriFor<LogViewModel>().Navigate();
        }

        public void OpenSettingsView()
        {
            this.navigationService.UriFor<SettingsViewModel>().Navigate();
        }
        /// <summary>
        /// 搜索单词
        /// <para>这里是程序入口，所有的单词都由此而来</para>
        /// </summary>
        /// <param name="key"></param>
        public void InternalSearch(object key)
        {
            // Searches made before the list loads are dropped; Initialize's load does not re-run
            // them.
            if (_list == null) return;
            // Empty text clears the results and pushes an empty SelectedValue.
            if (string.IsNullOrEmpty(SearchText))
            {
                SearchResult = null;
                SelectedValue = SearchText;
                return;
            }
            ThreadManager.Instance.AddTask(() =>
            {
                // For example, if "a" and "b" are both in chars, "ab" takes the name search below.
                // One character missing from chars sends the whole text to the explanation filter.
                foreach (var item in this.SearchText)
                {
                    if (!this.chars.Contains(item.ToString().ToLower()))
                    {
                        // This branch passes a deferred query, which runs only when SearchResult
                        // is enumerated, and it leaves SelectedValue unchanged.
                        var list = _list.Where(e => WordSearchEngineFactory.FilerChinese(SearchText, e.Explain)).Take(_setting.SearchResultCount);
                        UIThread.Invoke(() => SearchResult = list);
                        return;
                    }
                }
                // The name search uses trimmed text and the case-sensitivity setting, and it caps
                // results at SearchResultCount. ToList runs the query inside the task.
                var tmp = _list.Where(WordSearchEngineFactory.GetWordSearch(SearchText.Trim(), _setting.IsCaseSensitive)).Take(_setting.SearchResultCount).ToList();
                UIThread.Invoke(() =>
                {
                    SearchResult = tmp;
                    SelectedValue = SearchText;
                });
            });
        }


        /// <summary>
        /// ListPicker改变一次就相应一次，因为不能标记重置
        /// Note:
        /// ListPicker的属性SelectedItem赋值为null后又会触发改变的方法,而此处只需要选择之后响应
        /// <para>所以以一次改变为重置此属性的标记为空值并不触发响应事件才行</para>
        /// </summary>
        private string _selectedValue;
        /// <summary>
        /// The setter raises change notification with the new value and then resets the backing
        /// field to empty. Handlers reading the property during notification see the value, but
        /// every later read returns an empty string.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                _selectedValue = value;
                NotifyOfPropertyChange(() => SelectedValue);
                _selectedValue = string.Empty;
            }
        }

        public bool CanPlayVoice
        {
            get { return _canPlayVoice; }
            set { _canPlayVoice = value; NotifyOfPropertyChange(() => CanPlayVoice); }
        }

        /// <summary>
        /// Requires a non-null word. The button stays disabled until the media service's completion
        /// callback sets CanPlayVoice back to true.
        /// </summary>
        public void PlayVoice(Word word)
        {
            CanPlayVoice = false;
            // A word without audio is first updated from the network, and playback starts only in
            // that update's callback.
            if (word.Audio == null)
            {
                ResultHelper.Execute(LoadingResult.Default());
                _wordService.AsyncUpdateNetWord(word, () =>
                {
                    ResultHelper.Execute(new LoadedResult());
                    IoC.Get<IMediaPlayService>().Play(word.Audio, () => CanPlayVoice = true);
                });
            }
            else
            {
                IoC.Get<IMediaPlayService>().Play(word.Audio, () => CanPlayVoice = true);
            }
        }

        public bool ShowWarnWhenExit
        {
            get { return _setting.ShowWarnWhenExit; }
        }

        /// <summary>
        /// Message names not listed here are ignored.
        /// </summary>
        public void Handle(HandleMessage message)
        {
            switch (message.Message)
            {
                case "UpdateSetting":
                    // The setting may have changed the sort order or result count, so the list is
                    // re-sorted and the search re-run to refresh the visible results.
                    SortWordList(_setting.SearchPriority);
                    NotifyOfPropertyChange(() => ItemTemplate);
                    NotifyOfPropertyChange(() => ShowWarnWhenExit);
                    SearchWord();
                    break;
                case "UpdateHistroy":
                    CanSwitchHistoryIcon = !CanSwitchHistoryIcon;
                    break;
            }
        }
    }
}
