/*
 * Holds the item list and the editable fields of one item for data binding, and writes item
 * changes through App.ViewModel.StockManagerDatabase. The public setters raise PropertyChanged.
 * Description and UnitOfMeasurement are trimmed when set and read as empty when null, and
 * StockInHand is worked out from opening stock, total in and total out. LoadItemsFromDatabase has
 * to run before the other list methods, which all use ItemsObservableCollection. Add, delete and
 * update submit to the database and keep the in-memory collection in step, and lookups by Id or by
 * description scan that collection, not the database. CloseTransactions carries each item's
 * balance forward and then has the transaction view model clear its log.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using StockManager.Model;
using System.Linq;

namespace StockManager.ViewModel
{
    public class ItemViewModel : INotifyPropertyChanged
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
        /// Description field validation and set and get
        /// </summary>
        private string _Description;
        public string Description
        {
            get {
                if (_Description != null)
                    return _Description;
                else
                    return string.Empty;
                }
            set
            {
                // Trim is called on the incoming value, so callers pass empty strings rather than
                // null, as Reset does.
                _Description = value.Trim();
                NotifyPropertyChanged("Description");
             }
         }

     

        /// <summary>
        /// UnitOfMeasurement field values
        /// </summary>
        private string _UnitOfMeasurement;
            public string UnitOfMeasurement
            {
                get 
                {
                    if (_UnitOfMeasurement != null)
                        return _UnitOfMeasurement;
                    else
                        return string.Empty;
                }
                set
                {
                    _UnitOfMeasurement = value.Trim();
                    NotifyPropertyChanged("UnitOfMeasurement");
                }
            }


        



        /// <summary>
        /// OpeningStock field values
        /// </summary>
        private double _OpeningStock;
        public double OpeningStock
            {
                get { return _OpeningStock; }
                set
                {
                    _OpeningStock = value;
                    NotifyPropertyChanged("OpeningStock");
                }
            }


        /// <summary>
        /// TotalIn field values
        /// </summary>
        private double _TotalIn;
        public double TotalIn
        {
            get { return _TotalIn; }
            set
            {
                _TotalIn = value;
                NotifyPropertyChanged("TotalIn");
            }
        }

        /// <summary>
        /// TotalOut field values
        /// </summary>
        private double _TotalOut;
        public double TotalOut
        {
            get { return _TotalOut; }
            set
            {
                _TotalOut = value;
                NotifyPropertyChanged("TotalOut");
            }
        }



        /// <summary>
        /// StockInHand field values
        /// </summary>
        public double StockInHand
        {
            // Always computed as opening + in - out, and the setter ignores its value. Example: 10
            // + 5 - 3 gives 12.
            get { return _OpeningStock + _TotalIn - _TotalOut; }
            set
            {
            }
        }



        /// <summary>
        /// ReOrderLevel field values
        /// </summary>
        private double _ReorderLevel;
        public double ReorderLevel
            {
                get { return _ReorderLevel; }
                set
                {
                    _ReorderLevel = value;
                    NotifyPropertyChanged("ReorderLevel");
                }
            }



        /// <summary>
        /// Sets the form fields to blank and zero; Id, TotalIn, TotalOut, SelectedItem and the
        /// collection keep their values.
        /// </summary>
        public void Reset()
        {
            Description ="";
            UnitOfMeasurement = "";
            OpeningStock = 0;
            ReorderLevel = 0;
        }

        private SortedObservableCollection<Item> _ItemsObservableCollection;
        
        /// <summary>
        /// The setter raises no PropertyChanged, so a binding made before LoadItemsFromDatabase
        /// replaces the collection keeps showing the old one.
        /// </summary>
        public SortedObservableCollection<Item> ItemsObservableCollection
        {
            get { return _ItemsObservableCollection; }
            set { _ItemsObservableCollection = value; }
        }

        /// <summary>
        /// Selected item field validation and set get
        /// </summary>
        private Item _SelectedItem;
        public Item SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                _SelectedItem = value;
                NotifyPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// To load items from the database
        /// </summary>
        public void LoadItemsFromDatabase()
        {
            // Reads every row of the Items table into a new sorted collection, which replaces any
            // collection loaded before.
            var itemsInDatabase = from item in App.ViewModel.StockManagerDatabase.Items
                                     select item;
            ItemsObservableCollection = new SortedObservableCollection<Item>(itemsInDatabase);
        }



        /// <summary>
        /// To Add Item
        /// </summary>
        /// <param name="item"></param>
     
        public void AddItem(Item item)
        {
            App.ViewModel.StockManagerDatabase.Items.InsertOnSubmit(item);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            // The collection changes only after SubmitChanges returns, so a failed write leaves
            // the in-memory list as it was.
            ItemsObservableCollection.Insert(0,item);
        }

        /// <summary>
        /// To Delete an Item
        /// </summary>
        /// <param name="item"></param>
       
        public void DeleteItem(Item item)
        {
            App.ViewModel.StockManagerDatabase.Items.DeleteOnSubmit(item);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            // As in AddItem, the item leaves the bound list only after the database delete has
            // been submitted.
            ItemsObservableCollection.Remove(item);
        }



        public void DeleteAll()
        {
            // Empties the collection from the front and queues each row for deletion, then writes
            // every deletion in a single SubmitChanges call after the loop.
            while(_ItemsObservableCollection.Count >0){
                Item item = _ItemsObservableCollection[0];
                _ItemsObservableCollection.RemoveAt(0);

                App.ViewModel.StockManagerDatabase.Items.DeleteOnSubmit(item);
               
            }
           
            App.ViewModel.StockManagerDatabase.SubmitChanges();
            
        }

        /// <summary>
        /// To Edit Items
        /// </summary>
        /// <param name="item"></param>
  
        public void UpdateItem(Item item)
        {
            var itemInDatabase = from itemTable in App.ViewModel.StockManagerDatabase.Items
                                     where itemTable.Id == item.Id
                                     select itemTable;

            // Finds the row by Id and copies every stored field from the given item, StockInHand
            // included, before submitting; the row's Id does not change.
            Item itemToUpdateInDatabase = itemInDatabase.FirstOrDefault<Item>();
            itemToUpdateInDatabase.Description = item.Description;
            itemToUpdateInDatabase.OpeningStock = item.OpeningStock;
            itemToUpdateInDatabase.TotalIn = item.TotalIn;
            itemToUpdateInDatabase.TotalOut = item.TotalOut;
            itemToUpdateInDatabase.StockInHand = item.StockInHand;
            itemToUpdateInDatabase.UnitOfMeasurement = item.UnitOfMeasurement;
            itemToUpdateInDatabase.ReorderLevel = item.ReorderLevel;

            App.ViewModel.StockManagerDatabase.SubmitChanges();
        }

        /// <summary>
        /// CloseTransactions
        /// </summary>
        /// 
        public void CloseTransactions()
        {
            // Carries the stock forward: opening becomes in-hand and in and out go to zero. For
            // example 10+5-3 becomes opening 12. The log is cleared only after this, because
            // clearing it first would reverse nothing and lose the movements.
            for (int i = 0; i < ItemsObservableCollection.Count; i++)
            {
                Item update = ItemsObservableCollection[i];
                update.OpeningStock = update.StockInHand;
                update.TotalIn = 0;
                update.TotalOut = 0;
                // Each item is written by its own UpdateItem call, so this loop submits once per
                // item.
                UpdateItem(update);
            }

            App.TransactionViewModel.CloseTransactions();
        }

        //To get the item with a specific Id
        public Item GetItemById(int id)
        {
            Item item = null;
            bool found = false;
            // Linear scan that returns the first item with a matching Id, or null, including when
            // the collection is empty. The found flag is needed because after a loop with no
            // match, item still holds the last element it looked at.
            for (int j = 0 ; j < ItemsObservableCollection.Count; j++ )
            {
                item = ItemsObservableCollection[j];
                if (item.Id == id)
                {
                    found = true;
                    break;
                }
            }

            if (found)
                return item;
            else
                return null;
        }

        public Item GetItemByDescription(string description)
        {
            
            Item item = null;
            bool found = false;
            for (int j = 0; j < ItemsObservableCollection.Count; j++)
            {
                item = ItemsObservableCollection[j];
                // Upper-cases and trims both sides before comparing, so " bolts " matches "BOLTS".
                // If two descriptions match, the first one in the collection is returned.
                if (item.Description.ToUpper().Trim().Equals(description.ToUpper().Trim()))
                {
                    found = true;
                    break;
                }
            }

            if (found)
                return item;
            else
                return null;
        }
    
        #region property changed event handler
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Fires only when a handler is attached; bound views subscribe through this event.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if(null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
