/*
 * A Screen view model for a page with two pivots: pivot 0 lists grouped history entries as
 * Favorite items, and pivot 1 lists search records as History items. Lists are loaded through
 * ReFlesh, which queues work on ThreadManager and assigns the bound collections back on the UI
 * thread. Clear, RememberWord and DeleteHistory change the stores through HistoryService or
 * CategoryService and then call ReFlesh for the affected pivot. SelectedPivotIndex decides which
 * list Clear, ChangePivot and OpenWordDetailView act on, and _canClear holds the shared enabled
 * state for Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using Phone.Framework.CaliburnExtensions.Results;
using System.Collections;
using Phone.Framework;
using Phone;
using Microsoft.Phone.Controls;
using Phone.Framework.Threads;

namespace ElviLia.ViewModels
{
    public class HistoriesViewModel : Screen
    {
        readonly INavigationService navigationService;
        private readonly HistoryService _historyService;
        private readonly CategoryService _categoryService;
        private readonly WordService _wordService;
        /// <summary>
        /// Only the navigation service comes in through the constructor; the other services are
        /// taken from the IoC container.
        /// </summary>
        public HistoriesViewModel(INavigationService navigationService) {
            this.navigationService = navigationService;
            _historyService = IoC.Get<HistoryService>();
            _categoryService = IoC.Get<CategoryService>();
            _wordService = IoC.Get<WordService>();
        
        }
        protected override void OnInitialize()
        {
        

         
        
            // Both lists load asynchronously, so they may still be empty when base.OnInitialize
            // runs.
            ReFlesh(0);
            ReFlesh(1);

            // Only the history count is checked here because SelectedPivotIndex starts at 0; the
            // search records do not affect CanClear at startup.
            if (_historyService.Count() == 0)
            {
                _canClear = false;
                NotifyOfPropertyChange(() => CanClear);
            }
            
            base.OnInitialize();
        }

        private Favorite _selectedItem;
        public Favorite SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; NotifyOfPropertyChange("SelectedItem"); }
        }
        private IEnumerable _favorites;
        public IEnumerable Favorites
        {
            get { return _favorites; }
            set { _favorites = value; NotifyOfPropertyChange("Favorites"); }
        }

        private History _selectedHistoryItem;

        public History SelectedHistoryItem
        {
            get { return _selectedHistoryItem; }
            set { _selectedHistoryItem = value; NotifyOfPropertyChange("SelectedHistoryItem"); }
        }

        private IEnumerable _histories;

        public IEnumerable Histories
        {
            get { return _histories; }
            set { _histories = value; NotifyOfPropertyChange("Histories"); }
        }

        /// <summary>
        /// Recomputes CanClear for the pivot that is now selected: the count query runs as a
        /// background task, and the notification is posted back to the UI thread. The index
        /// argument is not read; the current SelectedPivotIndex is used instead. If that index is
        /// neither 0 nor 1, _canClear keeps its previous value.
        /// </summary>
        public void ChangePivot(int index)
        {
            UIThread.Invoke(() =>
            {
                ThreadManager.Instance.AddTask(() =>
                {

                    if (SelectedPivotIndex == 0)
                    {

                        _canClear = _historyService.Count() > 0;
                    }
                    if (SelectedPivotIndex == 1)
                    {
                        _canClear = _historyService.SearchRecordsCount() > 0;
                        



                    }
                    UIThread.Invoke(() =>
                    {
                        NotifyOfPropertyChange(() => CanClear);
                    });
                  
                });
            });
        
        
        }


        private int _selectedPivotIndex;

        public int SelectedPivotIndex
        {
            get { return _selectedPivotIndex; }
            set
            {
                _selectedPivotIndex = value; NotifyOfPropertyChange(() => SelectedPivotIndex);
            }
        }
      
        /// <summary>
        /// Joins every Favorite to every Word with the same Name and orders them by the favorite's
        /// Time, newest first. The resulting audio array goes to the media service, starting at
        /// position 0. Example: favorites "a" at 10:00 and "b" at 11:00 give [audio of b, audio of
        /// a].
        /// </summary>
        public void PlayVoice()
        {
            var db = ElviLiaDbDataContext.GetDataContext();
            var audioList = db.Favorites.SelectMany(history => db.Words,
                      (history, word) => new { history, word })
                      .Where(h => h.history.Name == h.word.Name)
                      .OrderByDescending(h => h.history.Time)
                      .Select(h => h.word.Audio);
            IoC.Get<IMediaPlayService>().Play(audioList.ToArray(), 0);
          
        }

        /// <summary>
        /// Starts true and is only lowered in OnInitialize or recomputed in ChangePivot. CanClear
        /// has no setter, so every change must be followed by NotifyOfPropertyChange.
        /// </summary>
        private bool _canClear = true;
        public bool CanClear
        {
            get { return _canClear; }
        }

        /// <summary>
        /// The callback clears the store for the current pivot, reloads that pivot's list, then
        /// calls result.Set() to complete the result.
        /// </summary>
        public IEnumerable<IResult> Clear()
        {
            return ResultHelper.ClearAction(result =>
            {
                if(SelectedPivotIndex==0)
                {
                   _historyService.Clear();
                   ReFlesh(0);
               }else{
                    _historyService.ClearSearchRecords();
                    ReFlesh(1);
                }
                result.Set();
            });
        }


        public void OpenWordDetailView()
        {
            // Returns early unless the list for the current pivot has a selection.
            if (SelectedPivotIndex == 0 && SelectedItem == null)
            {
                return;
            }
            if (SelectedPivotIndex == 1 && SelectedHistoryItem == null)
            {
                return;
            }
            var name = string.Empty;
            if (SelectedPivotIndex == 0)
            {
                name = SelectedItem.Name;
            }
            else if (SelectedPivotIndex == 1)
            {
                name = SelectedHistoryItem.Name;
            }
            // The word lookup runs off the UI thread. The word is stored in app state under
            // SelectedWordField before navigation, and the name is also passed as the SearchText
            // parameter.
            ThreadManager.Instance.AddTask(() =>
            {
                var word = _wordService.GetWord(name);
                UIThread.Invoke(() =>
                {
              
                    PhoneStateManager.SetAppState(GlobalConstant.SelectedWordField, word);

                    navigationService.UriFor<WordDetailViewModel>().WithParam(x => x.SearchText, name)
                    .Navigate();
                });

            });
        }

        /// <summary>
        /// 记忆一个单词
        /// </summary>
        public IEnumerable<IResult> RememberWord(Favorite selectedItem)
        {
            return ResultHelper.ContextMenuAction(result =>
            {
                // The work runs as a background task, and result.Set() is called there; ReFlesh
                // queues its own task rather than reloading inline.
                ThreadManager.Instance.AddTask(() =>
                {
                    _categoryService.AddTodayWord(selectedItem);
                    ReFlesh(0);
                    result.Set();
                });
            });
        }
        /// <summary>
        /// 删除一个单词
        /// </summary>
        public IEnumerable<IResult> DeleteHistory(Favorite selectedItem)
        {
            return ResultHelper.ContextMenuAction(result =>
            {
                ThreadManager.Instance.AddTask(() =>
                {
                    // Deletes the entry, then reloads only pivot 0, because the item comes from
                    // the Favorites list.
                    _historyService.DeleteHistory(selectedItem);
                    ReFlesh(0);
                    result.Set();
                });
            });
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void ReFlesh(int index)
        {
            // Loads data on a ThreadManager task and assigns Favorites or Histories inside
            // UIThread.Invoke, so change notifications reach bindings on the UI thread. Index 0
            // fills Favorites and 1 fills Histories; any other value does nothing.
            ThreadManager.Instance.AddTask(() =>
            {
                if (index == 0)
                {
                  
                    var histories = _historyService.GetGroupHistory();

                    UIThread.Invoke(() =>
                    {
                        Favorites = histories;
                    });

                }
                else if (index == 1)
                {
                    var records = _historyService.GetSearchRecords();

                    UIThread.Invoke(() =>
                    {
                        Histories = records;
                    });



                }

            });
        
        }
     

        

        
    }
}
