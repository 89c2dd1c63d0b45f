/*
 * Backs the category page. It loads two category lists from CategoryService when created and fills
 * a category's word list lazily when its expander asks for it. It sends the user to the
 * save-category page either to add a category or after one is picked, and a picked category is
 * written to app state before navigating.
 */
using System.Collections.ObjectModel;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using Microsoft.Phone.Controls;
using Phone.Framework;
using Caliburn.Micro;
using ElviLia.ViewModels;

namespace ElviLia.ViewModels
{
    public class CategoryViewModel : global::Phone.Framework.PropertyChangedBase
    {
        private readonly INavigationService navigationService;
        private readonly CategoryService _categoryService;

        private Category _selectedItem;
        private ObservableCollection<Category> _normalCategories;
        private ObservableCollection<Category> _dateCategories;

        public CategoryViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            // The category service comes from the IoC container rather than the constructor;
            // because it is registered per request, each view model gets its own instance.
            this._categoryService = IoC.Get<CategoryService>();

            // Both lists are filled once here and are not reloaded later by this class.
            NormalCategories = new ObservableCollection<Category>(_categoryService.GetNormalCategory());
            DateCategories = new ObservableCollection<Category>(_categoryService.GetDateCategory());
        }

        #region Methods

        private void NavigatetoSaveCategoryView()
        {
            this.navigationService.UriFor<SaveCategoryViewModel>().Navigate(); 
        }

        #endregion

        #region Commands

        public void ChangePivot()
        {

        }

        /// <summary>
        /// Expects an expander whose header is a Category. Words are fetched only while Words is
        /// still null, so expanding the same category again reuses the first result.
        /// </summary>
        public void ShowCategoryWord(ExpanderView view)
        {
            Category selectedCategory = view.Header as Category;

            if (selectedCategory.Words == null)
            {
                selectedCategory.Words = _categoryService.GetCategoryWord(selectedCategory);
            }
        }

        /// <summary>
        /// Navigates to the same page as a selection does but writes nothing to app state first.
        /// </summary>
        public void AddCategory()
        {
            NavigatetoSaveCategoryView();
        }

        #endregion

        #region Properties

        public Category SelectedItem
        {
            get { return _selectedItem; }
            // A non-null selection is stored in app state under SelectedCategorydField first and
            // only then triggers navigation; setting null only raises the change notice and stays
            // on this page.
            set
            {
                _selectedItem = value;
                NotifyPropertyChanged("SelectedItem");

                if (value != null)
                {
                    PhoneStateManager.SetAppState(GlobalConstant.SelectedCategorydField, SelectedItem);

                    NavigatetoSaveCategoryView();
                }
            }
        }

        public ObservableCollection<Category> NormalCategories
        {
            get { return _normalCategories; }
            set
            {
                _normalCategories = value;
                NotifyPropertyChanged("NormalCategories");
            }
        }

        public ObservableCollection<Category> DateCategories
        {
            get { return _dateCategories; }
            set
            {
                _dateCategories = value;
                NotifyPropertyChanged("DateCategories");
            }
        }

        #endregion
    }
}
