/*
 * Drives the word detail page. It shows a word taken from app state, loads its extension data and
 * history state through queued tasks, fetches pronunciation audio from the network when settings
 * allow, and lazily fills a dictionary web page and an image search as the user moves between
 * pivot items. It also records the user's voice for three seconds into a shared memory stream,
 * saves the result as a Recording named after the word and plays it back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using Caliburn.Micro;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Phone.Framework;
using Phone.Framework.CaliburnExtensions;
using Phone.Framework.CaliburnExtensions.Results;
using Phone.Framework.Data;
using Phone.Framework.Media;
using Phone.Framework.Threads;
using System.Collections.Generic;

namespace ElviLia.ViewModels
{
    public class WordDetailViewModel : Screen
    {
        #region Declarations
        /// <summary>
        /// Sized in InitState to hold one microphone buffer period and reused for every BufferReady
        /// callback.
        /// </summary>
        byte[] buffer;
        /// <summary>
        /// Receives the recorded bytes; it is shared by all recordings of this view model and
        /// rewound after each one.
        /// </summary>
        System.IO.MemoryStream stream;
        Recording recording = null;
        SoundEffectInstance soundInstance;
        DateTime lastPlayFrame;
        /// <summary>
        /// Limits each recording to three seconds; its Tick ends the recording.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        IApplicationBarIconButton btnSpeak;
        IApplicationBarIconButton btnVoice;
        AudioState currentState;
        public AudioState CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }
        /// <summary>
        /// Only a closing deactivation detaches the frame and microphone handlers and stops the
        /// microphone. A plain deactivation leaves them running, and OnActivate starts the
        /// microphone again.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            if (close)
            {
                CompositionTarget.Rendering -= CompositionTarget_Rendering;

                Microphone.Default.BufferReady -= Microphone_BufferReady;

                Microphone.Default.Stop();
            }

            base.OnDeactivate(close);
        }
        /// <summary>
        /// Runs from the constructor, so the microphone starts as soon as the view model is
        /// created. Rendering calls FrameworkDispatcher.Update on every frame because XNA audio
        /// needs that pump outside a game loop, and the first call covers the time before any
        /// frame. The buffer size converts BufferDuration to bytes so one GetData call fits it
        /// exactly.
        /// </summary>
        void InitState()
        {
            CompositionTarget.Rendering += CompositionTarget_Rendering;

            FrameworkDispatcher.Update();

            Microphone.Default.BufferReady += Microphone_BufferReady;

            int buffersize = Microphone.Default.GetSampleSizeInBytes(Microphone.Default.BufferDuration);

            buffer = new byte[buffersize];

            stream = new System.IO.MemoryStream();

            Microphone.Default.Start();

            timer.Tick +=timer_Tick;
        }

        /// <summary>
        /// Fires three seconds after SpeakRecord starts the timer. Setting Stop first makes later
        /// BufferReady calls skip writing. MessageBox.Show blocks, so the save waits until the user
        /// closes it. The stream is then rewound so the next recording overwrites from the start,
        /// and the timer is stopped so it fires only once.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            CurrentState = AudioState.Stop;

            MessageBox.Show("Record finished.");

            recording = new Recording() { Filename = SelectedWord.Name, TimeStamp = DateTimeOffset.Now };
            recording.SaveContent(stream);

            stream.Position = 0;

            timer.Stop();

            if (btnSpeak != null)
            {
                btnSpeak.IsEnabled = true;
            }
            if (btnVoice != null)
            {
                btnVoice.IsEnabled = true;
            }

            PlayRecord();
        }
        /// <summary>
        /// The microphone delivers data whether or not recording is on. An empty read returns
        /// early, and bytes are kept only while CurrentState is Record.
        /// </summary>
        void Microphone_BufferReady(object sender, EventArgs e)
        {
            int size = Microphone.Default.GetData(buffer);
            if (size == 0)
                return;

            if (CurrentState == AudioState.Record)
            {
                stream.Write(buffer, 0, size);

                TimeSpan recordTime = Microphone.Default.GetSampleDuration((int)stream.Position);
            }
        }

        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            FrameworkDispatcher.Update();
        }

        void Play()
        {
            lastPlayFrame = DateTime.Now;
            soundInstance.Play();
        } 
        #endregion

        private readonly HistoryService _historyService;
        private readonly SearchRecordService _searchRecordService;
        private readonly WordService _wordService;
        private readonly INavigationService _navigationService;
        private readonly ElviLiaSetting _setting;

        private bool _canSwitchHistoryIcon;
        private string _searchText;
        private WordExtesion _extesion;
        private Word _selectedWord;
        private int _selectedPivotIndex;
        private Uri _browserURL;
        private System.Collections.IEnumerable _imageResult;

        public WordDetailViewModel(INavigationService navigationService)
        {
            this._historyService = IoC.Get<HistoryService>();
            this._searchRecordService = IoC.Get<SearchRecordService>();
            this._wordService = IoC.Get<WordService>();
            this._navigationService = IoC.Get<INavigationService>();
            this._setting = IoC.Get<ElviLiaSetting>();

            // The word comes from app state under SelectedWordField, so it has to be stored there
            // before this view model is created.
            SelectedWord = PhoneStateManager.GetAppState<Word>(GlobalConstant.SelectedWordField);

            // The task checks which thread it runs on. On the UI thread it assigns WordExtesion
            // directly. Otherwise it does the lookup and history update where it runs and marshals
            // only the assignment, so the bound property always changes on the UI thread.
            ThreadManager.Instance.AddTask(() =>
            {
                if (UIThread.Dispatcher.CheckAccess())
                {
                    SelectedWord.WordExtesion = this._wordService.GetWordExtesion(SelectedWord.Name);
                    _historyService.UpdateSearchRecords(SelectedWord.Name);
                }
                else
                {
                    var extesion = this._wordService.GetWordExtesion(SelectedWord.Name);
                    _historyService.UpdateSearchRecords(SelectedWord.Name);
                    UIThread.Invoke(() => SelectedWord.WordExtesion = extesion);
                }
            });

            InitState();
        }

        #region Overrides
        /// <summary>
        /// When network search is on and the word has no audio, the async update fetches it. Its
        /// callback refreshes both Can guards and then speaks the word if spelling is on. If audio
        /// already exists, spelling plays it at once instead.
        /// </summary>
        protected override void OnInitialize()
        {
            if (_setting.AutoNetworkSearch && SelectedWord.Audio == null)
            {
                _wordService.AsyncUpdateNetWord(SelectedWord, () =>
                {
                    NotifyOfPropertyChange(()=>CanPlayVoice);
                    NotifyOfPropertyChange(()=>CanAddToHistory);

                    if (_setting.AutoSpellWord)
                    {
                        IoC.Get<IMediaPlayService>().Play(SelectedWord.Audio, null);
                    }
                });
            }

            if (_setting.AutoSpellWord)
            {
                if (SelectedWord.Audio != null)
                {
                    IoC.Get<IMediaPlayService>().Play(SelectedWord.Audio, null);
                }
            }

           base.OnInitialize();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            Microphone.Default.Start();

            // The history lookup for SearchText is queued, and its result sets the flag that
            // AddToHistory toggles.
            ThreadManager.Instance.AddTask(() => CanSwitchHistoryIcon = _historyService.UpdateTime(SearchText));
        } 
        #endregion

        #region Properties
        /// <summary>
        /// By Caliburn.Micro's naming convention this guards PlayVoice: it is enabled only when
        /// audio is present and network search is on.
        /// </summary>
        public bool CanPlayVoice
        {
            get { return this.SelectedWord.Audio!=null && _setting.AutoNetworkSearch; }
        }

        /// <summary>
        /// Guard for AddToHistory. With network search off it is always true; with it on, it stays
        /// false until audio has loaded.
        /// </summary>
        public bool CanAddToHistory
        {
            get { return !_setting.AutoNetworkSearch || this.SelectedWord.Audio != null; }
        }

        public bool CanSwitchHistoryIcon
        {
            get { return _canSwitchHistoryIcon; }
            set
            {
                this._canSwitchHistoryIcon = value;
                this.NotifyOfPropertyChange(() => CanSwitchHistoryIcon);
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                this._searchText = value;
                this.NotifyOfPropertyChange(() => SearchText);
            }
        }

        public WordExtesion Extesion
        {
            get { return _extesion; }
            set
            {
                this._extesion = value;
                this.NotifyOfPropertyChange(() => Extesion);
            }
        }

        public Word SelectedWord
        {
            get { return _selectedWord; }
            set
            {
                this._selectedWord = value;
                this.NotifyOfPropertyChange(() => SelectedWord);
            }
        }

        public int SelectedPivotIndex
        {
            get { return _selectedPivotIndex; }
            set
            {
                _selectedPivotIndex = value;
                this.NotifyOfPropertyChange(() => SelectedPivotIndex);
            }
        }

        public Uri BrowserURL
        {
            get { return _browserURL; }
            set
            {
                _browserURL = value;
                this.NotifyOfPropertyChange(() => BrowserURL);
            }
        }
        public System.Collections.IEnumerable ImageResult
        {
            get { return _imageResult; }
            set
            {
                _imageResult = value;
                this.NotifyOfPropertyChange(() => ImageResult);
            }
        }

        #endregion

        #region Functions
        /// <summary>
        /// Reads the bound SelectedPivotIndex. Pivot 1 builds the dictionary page address once and
        /// pivot 2 runs the image search once; each is skipped while its value is set. For example,
        /// with engine youdao and word apple, BrowserURL becomes the youdao template with apple in
        /// place of {0}.
        /// </summary>
        public void ChangePivot(int index)
        {
            UIThread.Invoke(() => {
                  if (SelectedPivotIndex ==1 && BrowserURL==null)
                            {
                                this.BrowserURL = new Uri(String.Format(GetUrlFromSetting(), SelectedWord.Name));
                            }
                            else if (SelectedPivotIndex ==2 && ImageResult==null)
                            {
                                SearchImage();
                            }
            });
                    }

        public void UpateExtesion()
        {
            ThreadManager.Instance.AddTask(() => _wordService.Update());
        }
        #endregion

        #region Methods
        /// <summary>
        /// The search callback switches to the UI thread before setting ImageResult. An empty
        /// result leaves ImageResult null, so moving to pivot 2 again repeats the search.
        /// </summary>
        private void SearchImage()
        {
            BingImageSearch.Search(SelectedWord.Name, 20, (obj) =>
            {
                UIThread.Invoke(() =>
                {
                    if (obj.SearchResponse.Image.Total>0)
                    {
                        ImageResult =obj.SearchResponse.Image.Results;
                    }
                    else
                    {
                        ImageResult = null;
                    }

                });


            });
        }

        /// <summary>
        /// Maps the SearchEngine setting to a format string with {0} standing for the word; an
        /// engine other than youdao or iciba yields an empty string.
        /// </summary>
        private string GetUrlFromSetting()
        {
            var engine = _setting.SearchEngine;

            switch (engine)
            {
                case "youdao":
                    return "http://dict.youdao.com/m/search?q={0}";
                case "iciba":
                    return "http://wap.iciba.com/dict/w/?search_word={0}";
            }

            return string.Empty;
        }

        #endregion

        #region Commands
        /// <summary>
        /// Takes the first two application bar buttons of the current page, which is cast to
        /// PhoneApplicationPage and must have at least two buttons. It disables them while
        /// recording and starts the three-second timer; timer_Tick enables them again.
        /// </summary>
        public void SpeakRecord()
        {
            btnSpeak = (this._navigationService.CurrentContent as PhoneApplicationPage).ApplicationBar.Buttons[0] as IApplicationBarIconButton;
            btnVoice = (this._navigationService.CurrentContent as PhoneApplicationPage).ApplicationBar.Buttons[1] as IApplicationBarIconButton;

            if (btnSpeak != null)
            {
                btnSpeak.IsEnabled = false;
            }

            if (btnVoice != null)
            {
                btnVoice.IsEnabled = false;
            }

            CurrentState = AudioState.Record;

            timer.Start();
        }

        /// <summary>
        /// Does nothing until a first recording exists; each call makes a new sound instance from
        /// the saved content.
        /// </summary>
        public void PlayRecord()
        {
            if (recording != null)
            {
                soundInstance = recording.GetContent().CreateInstance();
                Play();
            }
        }

        public void GoHome()
        {
            this._navigationService.Navigate(new Uri("/Views/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Runs as a Caliburn coroutine. The first app bar button stays disabled while the word's
        /// audio plays, and result.Set in the completion callback lets the coroutine finish.
        /// </summary>
        public IEnumerable<IResult> PlayVoice()
        {
            return ResultHelper.AppButtonAction(delegate(IActionResult result)
            {
                btnSpeak = (this._navigationService.CurrentContent as PhoneApplicationPage).ApplicationBar.Buttons[0] as IApplicationBarIconButton;
                if (btnSpeak != null)
                {
                    btnSpeak.IsEnabled = false;
                }

                IoC.Get<IMediaPlayService>().Play(SelectedWord.Audio, () =>
                {
                    if (btnSpeak != null)
                    {
                        btnSpeak.IsEnabled = true;
                    }
                    result.Set();
                });
            });
        }

        /// <summary>
        /// Passes the opposite of the flag's current value to SaveHistory, then toggles the flag.
        /// For example, with the flag false the task gets true and the flag becomes true, and a
        /// second tap passes false. The save is queued, so it may not have run when UpdateHistroy
        /// is published.
        /// </summary>
        public void AddToHistory()
        {
            var isNotExisted = !CanSwitchHistoryIcon;
            ThreadManager.Instance.AddTask(() => _historyService.SaveHistory(SelectedWord.Name, isNotExisted));

            CanSwitchHistoryIcon = !CanSwitchHistoryIcon;

            IoC.Get<IEventAggregator>().Publish(new HandleMessage("UpdateHistroy"));
        }
        #endregion
    }
}
