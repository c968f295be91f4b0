/*
 * A stock movement row mapped to a LINQ to SQL table, holding an item id, a date, and quantities
 * in and out. Each mapped setter raises PropertyChanging before a real change and PropertyChanged
 * after it, which lets the data context and bound views track edits. Description and ShortDate are
 * derived for display and are not stored columns.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace StockManager.Model
{
    [Table]
    public class Transaction : INotifyPropertyChanged, INotifyPropertyChanging, IComparable
    {
        private int _Id;

        /// <summary>
        /// The database assigns the identity value on insert.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT Not Null Identity", CanBeNull = false)]
        public int Id
        {
            get { return _Id; }
            set
            {
                // Events fire only when the value differs, so setting the same id again notifies
                // nobody.
                if (_Id != value)
                {
                    NotifyPropertyChanging("Id");
                    _Id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

        private int _ItemId;

        [Column]
        public int ItemId
        {
            get { return _ItemId; }
            set
            {
                if (_ItemId != value)
                {
                    NotifyPropertyChanging("ItemId");
                    _ItemId = value;
                    NotifyPropertyChanged("ItemId");
                }
            }
        }

        /// <summary>
        /// Looked up through the shared item view model on every read; an id with no matching item
        /// gives an empty string.
        /// </summary>
        public string Description
        {
            get {
                    Item it= App.ItemViewModel.GetItemById(ItemId);
                    if (it != null)
                        return it.Description;
                    return string.Empty;
                }
            
        }


        private System.DateTime _Date;

        [Column]
        public System.DateTime Date
        {
            get { return _Date; }
            set
            {
                if (value != _Date)
                {
                    NotifyPropertyChanging("Date");
                    _Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Not mapped; formats the stored date with the current culture's short date pattern.
        /// </summary>
        public string ShortDate
        {
            get { return _Date.ToShortDateString(); }
        }

        private double _QuantityIn;

        [Column]
        public double QuantityIn
        {
            get { return _QuantityIn; }
            set
            {
                if (_QuantityIn != value)
                {
                    NotifyPropertyChanging("QuantityIn");
                    _QuantityIn = value;
                    NotifyPropertyChanged("QuantityIn");
                }
            }
        }

        private double _QuantityOut;

        [Column]
        public double QuantityOut
        {
            get { return _QuantityOut; }
            set
            {
                if (_QuantityOut != value)
                {
                    NotifyPropertyChanging("QuantityOut");
                    _QuantityOut = value;
                    NotifyPropertyChanged("QuantityOut");
                }
            }
        }

        /// <summary>
        /// obj must be a Transaction; comparing its date to this one's reverses the usual order, so
        /// sorting puts later dates first.
        /// </summary>
        public int CompareTo(object obj)
        {
            Transaction transaction = (Transaction)obj;
            return transaction.Date.CompareTo(_Date);
        }
        public override string ToString()
        {
            // Gives the date alone, month first, with no time part.
            return _Date.ToString("MM/dd/yyyy");
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        #endregion

        // Used to notify that a property changed
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Used to notify that a property is about to change
        private void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)

            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

    }
}
