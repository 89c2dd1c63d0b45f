// Stand-in for LINQ to SQL on the phone's SQL CE (System.Data.Linq): a database kept in memory for the
// program's life, one per connection string, so every context on the same string sees the same rows.
// Inserts and deletes apply at SubmitChanges, which numbers the generated keys and inserts the new
// entities that the inserted ones refer to through an association.
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;

namespace System.Data.Linq
{
    public class DataContext
    {
        private static readonly Dictionary<string, Dictionary<Type, Rows>> _databases = new Dictionary<string, Dictionary<Type, Rows>>();
        private readonly string _connectionString;
        private readonly List<object> _inserts = new List<object>();
        private readonly List<object> _deletes = new List<object>();

        public DataContext(string connectionString)
        {
            _connectionString = connectionString;
            foreach (var field in GetType().GetFields())
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    field.SetValue(this, Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null));
                }
            }
        }

        public bool DatabaseExists()
        {
            lock (_databases)
            {
                return _databases.ContainsKey(_connectionString);
            }
        }

        public void CreateDatabase()
        {
            lock (_databases)
            {
                _databases.Add(_connectionString, new Dictionary<Type, Rows>());
            }
        }

        public void SubmitChanges()
        {
            lock (_databases)
            {
                foreach (var entity in _inserts)
                {
                    Insert(entity);
                }
                foreach (var entity in _deletes)
                {
                    // Deleting an entity that was never stored passes silently here, while LINQ to
                    // SQL's DeleteOnSubmit throws for an entity the context has not attached.
                    RowsOf(entity.GetType()).List.Remove(entity);
                }
                _inserts.Clear();
                _deletes.Clear();
            }
        }

        internal T[] Snapshot<T>()
        {
            lock (_databases)
            {
                // The stored objects themselves are returned, so every context on the same string
                // shares one instance per row and edits show at once, without SubmitChanges. LINQ
                // to SQL gives each context its own objects and saves edits only on submit.
                return RowsOf(typeof(T)).List.Cast<T>().ToArray();
            }
        }

        internal void OnSubmit(object entity, bool insert)
        {
            lock (_databases)
            {
                (insert ? _inserts : _deletes).Add(entity);
            }
        }

        private Rows RowsOf(Type type)
        {
            var database = _databases[_connectionString];
            Rows rows;
            if (!database.TryGetValue(type, out rows))
            {
                rows = new Rows();
                database.Add(type, rows);
            }
            return rows;
        }

        private void Insert(object entity)
        {
            var rows = RowsOf(entity.GetType());
            if (rows.List.Contains(entity))
            {
                return;
            }
            foreach (var property in entity.GetType().GetProperties())
            {
                var association = property.GetCustomAttribute<AssociationAttribute>();
                var other = association == null ? null : property.GetValue(entity);
                if (other != null)
                {
                    Insert(other);
                    SetMember(entity, association.ThisKey, GetMember(other, association.OtherKey));
                }
            }
            foreach (var property in entity.GetType().GetProperties())
            {
                var column = property.GetCustomAttribute<ColumnAttribute>();
                if (column != null && column.IsPrimaryKey && column.IsDbGenerated)
                {
                    property.SetValue(entity, ++rows.LastKey);
                }
            }
            rows.List.Add(entity);
        }

        private static MemberInfo Member(object entity, string name)
        {
            return entity.GetType().GetMember(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
        }

        private static object GetMember(object entity, string name)
        {
            var member = Member(entity, name);
            return member is FieldInfo ? ((FieldInfo)member).GetValue(entity) : ((PropertyInfo)member).GetValue(entity);
        }

        private static void SetMember(object entity, string name, object value)
        {
            var member = Member(entity, name);
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(entity, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(entity, value);
            }
        }

        private class Rows
        {
            public readonly List<object> List = new List<object>();
            public int LastKey;
        }
    }
}
