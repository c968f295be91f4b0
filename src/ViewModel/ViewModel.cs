/*
 * Wraps one StockManagerDataContext built from the given connection string. Every access to
 * StockManagerDatabase returns that same instance.
 */
using StockManager.Model;

namespace StockManager.ViewModel
{
    public class ViewModel
    {

        #region Database

        // LINQ to SQL database

        private StockManagerDataContext stockManagerDatabase;

        public ViewModel(string connectionString)
        {
            this.stockManagerDatabase = new StockManagerDataContext(connectionString);
        }

        public StockManagerDataContext StockManagerDatabase
        {
            get { return this.stockManagerDatabase; }
        }

        #endregion

    }
}
