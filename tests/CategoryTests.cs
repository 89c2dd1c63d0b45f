/*
 * Tests the categories screen. A category and a today's word are added through CategoryService
 * before the screen is opened from the main page. The tests then check the view model's lists, the
 * loading of a category's words and the save screen's Submit, Cancel and Delete against the
 * database.
 */
using System.Linq;
using Caliburn.Micro;
using ElviLia.Example;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using ElviLia.ViewModels;
using Microsoft.Phone.Controls;
using Xunit;

namespace ElviLia.Tests
{
    public class CategoryTests : AppTest
    {
        private static CategoryService Categories
        {
            get { return IoC.Get<CategoryService>(); }
        }

        [Fact]
        public void TheCategoriesScreenShowsBothKindsAndLoadsWordsOnce()
        {
            var verbs = new Category { Name = "verbs" };
            Categories.AddCategory(verbs);
            Categories.AddTodayWord(new Favorite { Name = "agree" });
            var view = OpenMainThen<CategoryViewModel>("OpenCategoryView");

            Assert.Contains(view.NormalCategories, e => e.Name == "verbs");
            Assert.All(view.DateCategories, e => Assert.Equal(Category.DateType, e.Type));
            // Today's date category is picked as the one whose words are not yet loaded and whose
            // name is 10 characters long, the length of a yyyy-MM-dd name.
            var today = view.DateCategories.Single(e => e.Words == null && e.Name.Length == 10);

            // Expanding the same category twice must load its words only once: the second call
            // leaves the same list instance, which Assert.Same checks.
            view.ShowCategoryWord(new ExpanderView { Header = today });
            var words = today.Words;
            view.ShowCategoryWord(new ExpanderView { Header = today });

            Assert.Contains(words, e => e.WordName == "agree");
            Assert.Same(words, today.Words);
        }

        [Fact]
        public void AddCategorySubmitsANewNormalCategory()
        {
            OpenMainThen<CategoryViewModel>("OpenCategoryView");
            Touch("AddCategory");
            var save = Assert.IsType<SaveCategoryViewModel>(Host.ViewModel);
            // With no name entered, Submit and Delete are refused, and Host.Touch reports which
            // Can property blocked each one.
            Assert.Equal("refused: CanSubmit is false", Host.Touch("Submit"));
            Assert.Equal("refused: CanDelete is false", Host.Touch("Delete"));

            Touch("CurrentItem_Name=nouns");
            Touch("Submit");

            var view = Assert.IsType<CategoryViewModel>(Host.ViewModel);
            var nouns = view.NormalCategories.Single(e => e.Name == "nouns");
            // The category shown in the list is the same object the save screen edited, and it has
            // a database id after the submit.
            Assert.Same(save.CurrentItem, nouns);
            Assert.True(nouns.Id > 0);
        }

        [Fact]
        public void SelectingACategoryEditsDeletesOrCancels()
        {
            Categories.AddCategory(new Category { Name = "adjectives" });
            var view = OpenMainThen<CategoryViewModel>("OpenCategoryView");

            // Setting SelectedItem on the UI thread opens the save screen for that category, so
            // the following touches edit it.
            Host.OnUi(() => view.SelectedItem = view.NormalCategories.Single(e => e.Name == "adjectives"));
            Host.WaitIdle();
            Touch("CurrentItem_Name=describing words");
            Touch("Submit");
            Assert.Contains(Db.Categories, e => e.Name == "describing words");

            view = (CategoryViewModel)Host.ViewModel;
            Host.OnUi(() => view.SelectedItem = view.NormalCategories.Single(e => e.Name == "describing words"));
            Touch("Cancel");
            // Cancel returns to the same category view model instance without a new page.
            Assert.Same(view, Host.ViewModel);

            Host.OnUi(() => view.SelectedItem = view.NormalCategories.Single(e => e.Name == "describing words"));
            Touch("Delete");
            Assert.DoesNotContain(Db.Categories, e => e.Name == "describing words");
            Assert.IsType<CategoryViewModel>(Host.ViewModel);
        }
    }
}
