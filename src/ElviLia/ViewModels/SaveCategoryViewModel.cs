/*
 * A Screen for creating or editing a Category. The constructor reads the category stored in app
 * state under SelectedCategorydField: if there is none, it makes a new Category in Create mode,
 * otherwise it uses the stored one in Update mode. Submit saves according to that mode and
 * navigates to CategoryViewModel. OnDeactivate clears the app state entry and detaches the Name
 * change handler that keeps CanSubmit current.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using Phone.Framework.CaliburnExtensions.Results;
using Phone.Framework;
using Phone;
using Microsoft.Phone.Controls;
using Phone.Framework.Threads;

namespace ElviLia.ViewModels
{
    public class SaveCategoryViewModel : Screen
    {
        private CategoryService _categoryService;
        private DataOperation _dataOperation;
        private Category _currentItem;
        public SaveCategoryViewModel()
        {
            _categoryService = IoC.Get<CategoryService>();
            CurrentItem = PhoneStateManager.GetAppState<Category>(GlobalConstant.SelectedCategorydField);
            if (CurrentItem == null)
            {
                CurrentItem = new Category();
                _dataOperation = DataOperation.Create;
            }
            else
            {
                _dataOperation = DataOperation.Update;
            }

            CurrentItem.PropertyChanged += CurrentItem_PropertyChanged;
        }

        /// <summary>
        /// Raises CanSubmit again only for Name changes, since Name is the only property CanSubmit
        /// reads.
        /// </summary>
        void CurrentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                NotifyOfPropertyChange(() => CanSubmit);
            }
        }

        /// <summary>
        /// Clearing the entry makes the next SaveCategoryViewModel start in Create mode unless a
        /// category is stored again before it is constructed.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            PhoneStateManager.SetAppState(GlobalConstant.SelectedCategorydField, null);
            CurrentItem.PropertyChanged -= CurrentItem_PropertyChanged;
            base.OnDeactivate(close);
        }
        public Category CurrentItem
        {
            get { return _currentItem; }
            set { _currentItem = value; NotifyOfPropertyChange(() => CurrentItem); }
        }

        public bool CanSubmit
        {
            get { return !string.IsNullOrEmpty(CurrentItem.Name) && CurrentItem.Name.Length > 0; }
        }

        public void Submit()
        {
            switch (_dataOperation)
            {
                case DataOperation.Create:
                    _categoryService.AddCategory(CurrentItem);
                    break;
                case DataOperation.Update:
                    // In Update mode the edits were made directly on the stored CurrentItem, and
                    // Update is called without passing it.
                    _categoryService.Update();
                    break;
                // Remove and None save nothing, but they still reach the navigation below.
                case DataOperation.Remove:
                    break;
                default:
                    break;
            }


            IoC.Get<INavigationService>().UriFor<CategoryViewModel>().Navigate();
        }

        public void Cancel()
        {
            IoC.Get<INavigationService>().GoBack();
        }

        /// <summary>
        /// Delete is enabled only when CurrentItem has a positive Id.
        /// </summary>
        public bool CanDelete
        {
            get { return CurrentItem.Id > 0; }
        }



        public void Delete()
        {
            _categoryService.Delete(CurrentItem);
            IoC.Get<INavigationService>().UriFor<CategoryViewModel>().Navigate();

        }




    }


    /// <summary>
    /// Save modes for SaveCategoryViewModel; its constructor only ever picks Create or Update.
    /// </summary>
    public enum DataOperation
    {
        None,
        Create,
        Update,
        Remove
    }
}
