// Stand-in for LINQ to SQL's DataContext (System.Data.Linq): the Table<T> fields of a subclass are
// stored as SQLite tables through Microsoft.Data.Sqlite, in the file that the connection string's
// Data Source names ("isostore:/" is the current directory, the phone's isolated storage).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        private readonly string path;
        private readonly List<ITable> tables = new List<ITable>();

        public DataContext(string connectionString)
        {
            path = new SqliteConnectionStringBuilder(connectionString).DataSource.Replace("isostore:/", "");
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    ITable table = (ITable)Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null);
                    field.SetValue(this, table);
                    tables.Add(table);
                }
            }
        }

        internal SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            connection.Open();
            return connection;
        }

        public bool DatabaseExists()
        {
            return File.Exists(path);
        }

        public void CreateDatabase()
        {
            Run(table => table.Create);
        }

        /// <summary>
        /// Inserts, then updates what changed since the last submit, then deletes, in one transaction.
        /// </summary>
        public void SubmitChanges()
        {
            Run(table => table.Insert, table => table.Update, table => table.Delete);
            foreach (ITable table in tables)
            {
                table.Accept();
            }
        }

        private void Run(params Func<ITable, Action<SqliteCommand>>[] steps)
        {
            using (SqliteConnection connection = Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (Func<ITable, Action<SqliteCommand>> step in steps)
                {
                    foreach (ITable table in tables)
                    {
                        using (SqliteCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            step(table)(command);
                        }
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Each operation opens and closes its own connection, so nothing is left to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal interface ITable
    {
        void Create(SqliteCommand command);
        void Insert(SqliteCommand command);
        void Update(SqliteCommand command);
        void Delete(SqliteCommand command);
        void Accept();
    }
}
