// Stand-in for LINQ to SQL on the phone (System.Data.Linq): a table, queried with LINQ over its rows as they
// are when the query runs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace System.Data.Linq
{
    public sealed class Table<TEntity> : IQueryable<TEntity> where TEntity : class
    {
        private readonly DataContext _context;

        internal Table(DataContext context)
        {
            _context = context;
        }

        public Type ElementType
        {
            get { return typeof(TEntity); }
        }

        public Expression Expression
        {
            get { return Query.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return Query.Provider; }
        }

        /// <summary>
        /// Queries run as LINQ to Objects over a fresh snapshot, so any .NET method is accepted;
        /// LINQ to SQL translates queries to SQL and throws NotSupportedException for methods it
        /// cannot translate.
        /// </summary>
        private IQueryable<TEntity> Query
        {
            get { return new EnumerableQuery<TEntity>(Rows()); }
        }

        public void InsertOnSubmit(TEntity entity)
        {
            _context.OnSubmit(entity, true);
        }

        public void InsertAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (var entity in entities)
            {
                InsertOnSubmit(entity);
            }
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            _context.OnSubmit(entity, false);
        }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (var entity in entities.ToList())
            {
                DeleteOnSubmit(entity);
            }
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return Rows().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IEnumerable<TEntity> Rows()
        {
            foreach (var row in _context.Snapshot<TEntity>())
            {
                yield return row;
            }
        }
    }
}
