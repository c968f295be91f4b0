/*
 * Holds the transaction log and the editable fields of one transaction, and keeps each item's
 * TotalIn and TotalOut in step with the transactions recorded against it. Add, Update, Delete and
 * DeleteAll adjust the item concerned through App.ItemViewModel, save it with UpdateItem, and then
 * change the Transactions table and the in-memory collection. Items are found with GetItemById, so
 * the item list must already be loaded. CloseTransactions clears the log and leaves item totals
 * alone; ItemViewModel.CloseTransactions calls it after carrying the balances forward. Description
 * is read from the item list by ItemId, which is why setting ItemId also signals Description.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using StockManager.Model;
using System.Linq;

namespace StockManager.ViewModel
{
    public class TransactionViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Id field values
        /// </summary>
        private int _Id;
        public int Id
        {
            get { return _Id; }
            set
            {
                _Id = value;
                NotifyPropertyChanged("Id");
            }
        }

        /// <summary>
        /// ItemId field validation and set and get
        /// </summary>
        private int _ItemId;
        public int ItemId
        {
            get { 
                return _ItemId; }
            set
            {
                _ItemId = value;
                NotifyPropertyChanged("ItemId");
                // Description is worked out from ItemId, so bound views are told that it changed
                // as well.
                NotifyPropertyChanged("Description");
             }
         }

        /// <summary>
        /// Date field validation and set get
        /// </summary>
        private DateTime _Date;
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                _Date = value;
                NotifyPropertyChanged("Date");
            }
        }



        /// <summary>
        /// QuantityIn field values
        /// </summary>
        private double _QuantityIn;
        public double QuantityIn
        {
            get { return _QuantityIn; }
            set
            {
                _QuantityIn = value;
                NotifyPropertyChanged("QuantityIn");
            }
        }



        /// <summary>
        /// QuantityOut field values
        /// </summary>
        private double _QuantityOut;
        public double QuantityOut
        {
            get { return _QuantityOut; }
            set {
                _QuantityOut = value;
                NotifyPropertyChanged("QuantityOut");
            }
        }

        public string Description {
            get
            {
                // Returns an empty string when no loaded item has this Id, for example an ItemId
                // of 0 after Reset if no item carries that Id.
                Item item = App.ItemViewModel.GetItemById(_ItemId); 
                if( item!=null)
                return item.Description;
                return "";
            }
        }



        public void Reset()
        {
            Id = 0;
            ItemId = 0;
            // Date starts at the current time, while Id, ItemId and both quantities go back to
            // zero.
            Date = DateTime.Now;
            QuantityIn = 0;
            QuantityOut = 0;
        }

        private SortedObservableCollection<Transaction> _TransactionsObservableCollection;

        /// <summary>
        /// As with the item list, this setter raises no PropertyChanged.
        /// </summary>
        public SortedObservableCollection<Transaction> TransactionsObservableCollection
        {
            get { return _TransactionsObservableCollection; }
            set { _TransactionsObservableCollection = value; }
        }

        /// <summary>
        /// Selected Transaction field validation and set get
        /// </summary>
        private Transaction _SelectedItem;
        public Transaction SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }



        public void LoadTransactionsFromDatabase()
        {
            var transactionsInDatabase = from transaction in App.ViewModel.StockManagerDatabase.Transactions
                                     select transaction;
            TransactionsObservableCollection = new SortedObservableCollection<Transaction>(transactionsInDatabase);
        }



        /// <summary>
        /// To Add Transaction
        /// </summary>
        /// <param name="transaction"></param>

        public void Add(Transaction transaction)
        {
          // Adds the quantities to the item's running totals before the row is inserted; for
          // example, a TotalIn of 5 plus a transaction of 3 in gives 8.
          Item itemInTransaction =  App.ItemViewModel.GetItemById(transaction.ItemId);
          itemInTransaction.TotalIn += transaction.QuantityIn;
          itemInTransaction.TotalOut += transaction.QuantityOut;

            // UpdateItem submits the item on its own, and the SubmitChanges below then inserts the
            // transaction.
            App.ItemViewModel.UpdateItem(itemInTransaction);
            App.ViewModel.StockManagerDatabase.Transactions.InsertOnSubmit(transaction);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            TransactionsObservableCollection.Insert(0,transaction);
        }

        /// <summary>
        /// To Edit Transactions
        /// </summary>
        /// <param name="transaction"></param>

        public void Update(Transaction transaction, int originalItemId, double originalQuantityIn,double originalQuantityOut)
        {
            //Undo the original quantities 

            Item originalItem =  App.ItemViewModel.GetItemById(originalItemId);
            // Reverses the old quantities on the item the transaction used before the edit, then
            // applies the new ones to the item it uses now. When both Ids match, GetItemById
            // returns the same object, so an edit from 5 in to 3 in on an item with TotalIn 10
            // gives 10 - 5 + 3 = 8.
            originalItem.TotalIn -= originalQuantityIn;
            originalItem.TotalOut -= originalQuantityOut;
            originalItem.StockInHand = originalItem.OpeningStock + originalItem.TotalIn - originalItem.TotalOut;

          Item  itemInTransaction = App.ItemViewModel.GetItemById(transaction.ItemId);
          itemInTransaction.TotalIn += transaction.QuantityIn;
          itemInTransaction.TotalOut += transaction.QuantityOut;
          itemInTransaction.StockInHand = itemInTransaction.OpeningStock + itemInTransaction.TotalIn - itemInTransaction.TotalOut;

         

          // UpdateItem copies the current item's fields to its row and submits; the next
          // SubmitChanges saves any other pending changes.
          App.ItemViewModel.UpdateItem(itemInTransaction);


            App.ViewModel.StockManagerDatabase.SubmitChanges();

            // Removing and reinserting the edited object makes the collection raise change
            // notifications, so the list shows the new values.
            App.TransactionViewModel.TransactionsObservableCollection.Remove(transaction);
            App.TransactionViewModel.TransactionsObservableCollection.Insert(0, transaction);
        }

        /// <summary>
        /// To delete a Transaction
        /// </summary>
        /// <param name="transaction"></param>

        public void Delete(Transaction transaction)
        {
            Item itemInTransaction = App.ItemViewModel.GetItemById(transaction.ItemId);
            // Subtracts the deleted quantities; for example, a TotalOut of 7 less an out of 2
            // leaves 5, and StockInHand is then recomputed from the new totals.
            itemInTransaction.TotalIn -= transaction.QuantityIn;
            itemInTransaction.TotalOut -= transaction.QuantityOut;
            itemInTransaction.StockInHand = itemInTransaction.OpeningStock + itemInTransaction.TotalIn - itemInTransaction.TotalOut;

          


            App.ItemViewModel.UpdateItem(itemInTransaction);

            App.ViewModel.StockManagerDatabase.Transactions.DeleteOnSubmit(transaction);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            TransactionsObservableCollection.Remove(transaction);
        }



        public void DeleteAll()
        {
            // Reverses each transaction against its item and saves that item through UpdateItem
            // inside the loop, while the transaction deletions are queued and submitted together
            // after it.
            while(_TransactionsObservableCollection.Count >0){
                Transaction transaction = _TransactionsObservableCollection[0];
                TransactionsObservableCollection.RemoveAt(0);

                Item itemInTransaction = App.ItemViewModel.GetItemById(transaction.ItemId);
                itemInTransaction.TotalIn -= transaction.QuantityIn;
                itemInTransaction.TotalOut -= transaction.QuantityOut;
                itemInTransaction.StockInHand = itemInTransaction.OpeningStock + itemInTransaction.TotalIn - itemInTransaction.TotalOut;

                App.ItemViewModel.UpdateItem(itemInTransaction);


                App.ViewModel.StockManagerDatabase.Transactions.DeleteOnSubmit(transaction);
            }
            App.ViewModel.StockManagerDatabase.SubmitChanges();
        }

        public void CloseTransactions()
        {
            // Removes the log without reversing any item totals and submits after each removal; it
            // is meant to run once the totals have been folded into opening stock.
            while (_TransactionsObservableCollection.Count > 0)
            {
                Transaction transaction = _TransactionsObservableCollection[0];
                
                _TransactionsObservableCollection.RemoveAt(0);

                App.ViewModel.StockManagerDatabase.Transactions.DeleteOnSubmit(transaction);
                App.ViewModel.StockManagerDatabase.SubmitChanges();
            }
        }

        public bool ItemExistsInTransaction(int itemId)
        {
            bool found = false;
            // Scans the loaded collection, not the database, and stops at the first match; an
            // empty collection gives false.
            for (int i = 0; i < _TransactionsObservableCollection.Count; i++)
            {
                if (_TransactionsObservableCollection[i].ItemId == itemId)
                {
                    found = true;
                    break;
                }
 
            }
            return found;
        }

        #region property changed event handler
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
