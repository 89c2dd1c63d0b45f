// Stand-in for LINQ to SQL on the phone (System.Data.Linq): an entity's reference to another, and a version stamp.
namespace System.Data.Linq
{
    public struct EntityRef<TEntity> where TEntity : class
    {
        private TEntity _entity;

        public TEntity Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }
    }

    public sealed class Binary
    {
    }
}
