/*
 * Manages categories and their word links through the db context inherited from BaseDataService.
 * Normal categories are added by callers, while date categories are named after the current day
 * and created on demand. Moving a favorite into today's category links its word and deletes the
 * favorite in the same submit.
 */
using System.Collections.Generic;
using System.Linq;
using ElviLia.Phone.Entity;

namespace ElviLia.Phone.Services
{
    public class CategoryService : BaseDataService
    {
        public void AddCategory(Category entity)
        {
            // The type is forced to normal, overwriting whatever the caller set.
            entity.Type = Category.NormalType;
            db.Categories.InsertOnSubmit(entity);
            Update();
        }

        public void Delete(Category entity)
        {
            db.Categories.DeleteOnSubmit(entity);
            Update();
        }

        public IEnumerable<Category> GetNormalCategory()
        {
            return db.Categories.Where(e => e.Type == Category.NormalType);
        }

        public IEnumerable<Category> GetDateCategory()
        {
            return db.Categories.Where(e => e.Type == Category.DateType);
        }

        public IEnumerable<CategoryWord> GetCategoryWord(Category cat)
        {
            return db.CategoryWords.Where(e => e.CatId == cat.Id);
        }

        public void AddTodayWord(Favorite favorite)
        {
            // The day name is a year-month-day string and is matched against Category.Name only,
            // so any category with that exact name is reused whatever its type.
            var now = System.DateTime.Now.ToString("yyyy-MM-dd");
            Category cat = null;

            if (db.Categories.Any(e => e.Name == now))
            {
                cat = db.Categories.FirstOrDefault(e => e.Name == now);
            }
            else
            {
                cat = new Category() { Name = now, Type = Category.DateType };
                db.Categories.InsertOnSubmit(cat);
                // The new category is submitted here, before the link below reads cat.Id.
                db.SubmitChanges();
            }

            // This check covers every category, so a word already linked anywhere is skipped and
            // its favorite is kept.
            if (!db.CategoryWords.Any(e => e.WordName == favorite.Name))
            {
                CategoryWord word = new CategoryWord()
                {
                    CatId = cat.Id,
                    WordName = favorite.Name,
                };
                db.CategoryWords.InsertOnSubmit(word);
                db.Favorites.DeleteOnSubmit(favorite);
                db.SubmitChanges();
            }
        }
    }
}
