using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace StockManager.Model
{
    // This class represents the DataContext for LINQ to SQL

    public class StockManagerDataContext : DataContext
    {
        // Database object
        public static string connectionString = @"Data Source=isostore:/StockDatabase.sdf";

        // Tables
        public Table<User> Users;
        /// <summary>
        /// LINQ to SQL fills these Table fields itself when the context is constructed.
        /// </summary>
        public Table<Item> Items;
        public Table<Transaction> Transactions;

        // Constructor
        public StockManagerDataContext(string connectionString)
            : base(connectionString)
        { }
    }
}
