/*
 * Maps a stock item to a LINQ to SQL table and works out its stock position as opening stock plus
 * total in minus total out. Each settable column raises PropertyChanging before and
 * PropertyChanged after a real change, which lets the data context track edits and lets bound
 * views refresh. Items compare by description, so they can be kept in SortedObservableCollection.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace StockManager.Model
{
    [Table]
    public class Item : INotifyPropertyChanged, INotifyPropertyChanging, IComparable
    {
        #region Private Members
        private int _Id;
        private string _Description;
        private string _UnitOfMeasurement;
        private double _OpeningStock;
        private double _ReorderLevel;
        /// <summary>
        /// The running totals start at zero, so a new item's stock in hand equals its opening
        /// stock.
        /// </summary>
        private double _TotalIn = 0;
        private double _TotalOut = 0;
        #endregion Private Member        

        #region Column Property Methods

        /// <summary>
        /// The database assigns this identity value on insert, so a new item keeps the default 0
        /// until its changes are submitted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "INT Not Null Identity", CanBeNull = false)]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    NotifyPropertyChanging("Id");
                    _Id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

        [Column]
        public string Description
        {
            get
            {
                return _Description.Trim();
            }
            set
            {
                // The text is trimmed on both read and write. This setter compares the untrimmed
                // incoming value, so " Box " against a stored "Box" still raises both
                // notifications even though the stored text stays the same.
                if (value != _Description)
                {
                    NotifyPropertyChanging("Description");
                    _Description = value.Trim();
                    NotifyPropertyChanged("Description");
                }
            }
        }


        [Column]
        public string UnitOfMeasurement
        {
            get
            {
                return _UnitOfMeasurement.Trim();
            }
            set
            {
                if (_UnitOfMeasurement != value)
                {
                    NotifyPropertyChanging("UnitOfMeasurement");
                    _UnitOfMeasurement = value.Trim();
                    NotifyPropertyChanged("UnitOfMeasurement");
                }
            }
        }

        [Column]
        public double OpeningStock
        {
            get
            {
                return _OpeningStock;
            }
            set
            {
                if (_OpeningStock != value)
                {
                    NotifyPropertyChanging("OpeningStock");
                    _OpeningStock = value;
                    NotifyPropertyChanged("OpeningStock");
                }
            }
        }

        [Column]
        public double TotalIn
        {
            get
            {
                return _TotalIn;
            }
            set
            {
                if (_TotalIn != value)
                {
                    NotifyPropertyChanging("TotalIn");
                    _TotalIn = value;
                    NotifyPropertyChanged("TotalIn");
                }
            }
        }

        [Column]
        public double TotalOut
        {
            get
            {
                return _TotalOut;
            }
            set
            {
                if (_TotalOut != value)
                {
                    NotifyPropertyChanging("TotalOut");
                    _TotalOut = value;
                    NotifyPropertyChanged("TotalOut");
                }
            }
        }

        [Column]
        public double StockInHand
        {
            get
            {
                // This value is worked out on every read and never kept in a field: opening 10, in
                // 5 and out 3 give 8. The empty setter lets the column be mapped while throwing
                // away whatever value is read back from the database.
                return _OpeningStock + _TotalIn - _TotalOut;
            }
            set
            {
            }
        }

        [Column]
        public double ReorderLevel
        {
            get
            {
                return _ReorderLevel;
            }
            set
            {
                if (_ReorderLevel != value)
                {
                    NotifyPropertyChanging("ReorderLevel");
                    _ReorderLevel = value;
                    NotifyPropertyChanged("ReorderLevel");
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares this description with obj.ToString(), which for another Item is its
        /// description. Items therefore sort by description using culture-sensitive string
        /// comparison, and a null obj throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Description.CompareTo(obj.ToString());
        }

        public override string ToString()
        {
            return this.Description;
        }

        #region Property Changed Notify Methods

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed on another thread
        /// between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void NotifyPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (null != handler)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
    }    
}
