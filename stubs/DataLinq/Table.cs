// Stand-in for LINQ to SQL's Table<T> (System.Data.Linq): one SQLite table named after the entity
// class, one column per [Column] property. Each stored row becomes one object per context, which
// is tracked through PropertyChanged until its changes are submitted.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace System.Data.Linq
{
    public sealed class Table<T> : IQueryable<T>, ITable where T : class
    {
        private readonly DataContext context;
        private readonly string name;
        private readonly PropertyInfo[] columns;
        private readonly PropertyInfo key;
        private readonly bool keyGenerated;
        private readonly Dictionary<object, T> loaded = new Dictionary<object, T>();
        private readonly List<T> inserts = new List<T>();
        private readonly List<T> deletes = new List<T>();
        private readonly HashSet<object> changed = new HashSet<object>(ReferenceEqualityComparer.Instance);

        internal Table(DataContext context)
        {
            this.context = context;
            name = Quote(typeof(T).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(T).Name);
            columns = typeof(T).GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute))).ToArray();
            // Single requires exactly one [Column] property marked IsPrimaryKey, so an entity with
            // none, or with a composite key, throws here; LINQ to SQL accepts composite keys.
            key = columns.Single(p => p.GetCustomAttribute<ColumnAttribute>().IsPrimaryKey);
            keyGenerated = key.GetCustomAttribute<ColumnAttribute>().IsDbGenerated;
        }

        public void InsertOnSubmit(T entity)
        {
            inserts.Add(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            deletes.Add(entity);
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> rows = new List<T>();
            using (SqliteConnection connection = context.Open())
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT " + string.Join(", ", columns.Select(c => Quote(c.Name))) + " FROM " + name;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object id = Convert.ChangeType(reader.GetValue(Array.IndexOf(columns, key)), key.PropertyType, CultureInfo.InvariantCulture);
                        T entity;
                        if (!loaded.TryGetValue(id, out entity))
                        {
                            entity = Activator.CreateInstance<T>();
                            for (int i = 0; i < columns.Length; i++)
                            {
                                if (!reader.IsDBNull(i))
                                {
                                    Type type = columns[i].PropertyType;
                                    columns[i].SetValue(entity, type == typeof(DateTime) ? reader.GetDateTime(i) : Convert.ChangeType(reader.GetValue(i), type, CultureInfo.InvariantCulture));
                                }
                            }
                            Track(entity);
                        }
                        rows.Add(entity);
                    }
                }
            }
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// A query runs over the rows as they are stored when it is made.
        /// </summary>
        public Expression Expression
        {
            // Every row is read into a list before any operator runs, so a Where is applied in
            // memory after a full SELECT, whereas LINQ to SQL translates it into the SQL.
            get { return Expression.Constant(this.ToList().AsQueryable()); }
        }

        public IQueryProvider Provider
        {
            // Its empty source is never read: query operators pass on the Expression above, and
            // EnumerableQuery runs over the list held there.
            get { return new EnumerableQuery<T>(Enumerable.Empty<T>()); }
        }

        private void Track(T entity)
        {
            loaded[key.GetValue(entity)] = entity;
            INotifyPropertyChanged notifying = entity as INotifyPropertyChanged;
            if (notifying != null)
            {
                notifying.PropertyChanged += OnPropertyChanged;
            }
        }

        /// <summary>
        /// An entity is updated at submit only if it raised PropertyChanged, so one without
        /// INotifyPropertyChanged is never written back; LINQ to SQL also finds changes by
        /// comparing against the values it read.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            changed.Add(sender);
        }

        void ITable.Create(SqliteCommand command)
        {
            command.CommandText = "CREATE TABLE " + name + " (" + string.Join(", ", columns.Select(c => Quote(c.Name) + " " + SqlType(c))) + ")";
            command.ExecuteNonQuery();
        }

        void ITable.Insert(SqliteCommand command)
        {
            PropertyInfo[] stored = columns.Where(c => !(c == key && keyGenerated)).ToArray();
            foreach (T entity in inserts)
            {
                command.CommandText = "INSERT INTO " + name + " (" + string.Join(", ", stored.Select(c => Quote(c.Name))) + ") VALUES (" + string.Join(", ", stored.Select((c, i) => "$p" + i)) + ")";
                Bind(command, entity, stored);
                command.ExecuteNonQuery();
                if (keyGenerated)
                {
                    command.CommandText = "SELECT last_insert_rowid()";
                    command.Parameters.Clear();
                    key.SetValue(entity, Convert.ChangeType(command.ExecuteScalar(), key.PropertyType, CultureInfo.InvariantCulture));
                }
                Track(entity);
            }
        }

        void ITable.Update(SqliteCommand command)
        {
            PropertyInfo[] stored = columns.Where(c => c != key).ToArray();
            foreach (T entity in changed)
            {
                command.CommandText = "UPDATE " + name + " SET " + string.Join(", ", stored.Select((c, i) => Quote(c.Name) + " = $p" + i)) + " WHERE " + Quote(key.Name) + " = $key";
                Bind(command, entity, stored);
                command.Parameters.AddWithValue("$key", key.GetValue(entity));
                command.ExecuteNonQuery();
            }
        }

        void ITable.Delete(SqliteCommand command)
        {
            foreach (T entity in deletes)
            {
                command.CommandText = "DELETE FROM " + name + " WHERE " + Quote(key.Name) + " = $key";
                command.Parameters.Clear();
                command.Parameters.AddWithValue("$key", key.GetValue(entity));
                command.ExecuteNonQuery();
                loaded.Remove(key.GetValue(entity));
                INotifyPropertyChanged notifying = entity as INotifyPropertyChanged;
                if (notifying != null)
                {
                    notifying.PropertyChanged -= OnPropertyChanged;
                }
            }
        }

        void ITable.Accept()
        {
            inserts.Clear();
            deletes.Clear();
            changed.Clear();
        }

        private static void Bind(SqliteCommand command, T entity, PropertyInfo[] stored)
        {
            command.Parameters.Clear();
            for (int i = 0; i < stored.Length; i++)
            {
                command.Parameters.AddWithValue("$p" + i, stored[i].GetValue(entity) ?? DBNull.Value);
            }
        }

        private string SqlType(PropertyInfo column)
        {
            if (column == key && keyGenerated)
                return "INTEGER PRIMARY KEY AUTOINCREMENT";
            Type type = column.PropertyType;
            if (type == typeof(int) || type == typeof(long) || type == typeof(bool))
                return "INTEGER";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "REAL";
            return "TEXT";
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier + "\"";
        }
    }
}
