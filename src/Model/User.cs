/*
 * Maps a user's login details to a LINQ to SQL table, where Id is an identity primary key filled
 * in by the database and Username and Password are ordinary columns. Each setter ignores a value
 * equal to the stored one. Otherwise it raises PropertyChanging, stores the value, then raises
 * PropertyChanged, so a tracking data context can record the old value before it is replaced.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;


namespace StockManager.Model
{
    /// <summary>
    /// Used to store the login details of a user.
    /// </summary>
    [Table]
    public class User : INotifyPropertyChanged, INotifyPropertyChanging
    {
        private int _Id;
        private string _Username;
        private string _Password;

        /// <summary>
        /// The ID of the user, stored in the database.
        /// </summary>
        /// <returns>The id of the user.</returns>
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
        public string Username
        {
            get
            {
                return _Username.Trim();
            }

            set
            {
                // The check compares the trimmed stored text with the untrimmed input, so setting
                // "bob " over a stored "bob" still raises both events, though the stored value
                // stays "bob".
                if (_Username != value)
                {
                    NotifyPropertyChanging("Username");
                    _Username = value.Trim();
                    NotifyPropertyChanged("Username");
                }
            }
        }

        [Column]
        public string Password
        {
            get
            {
                return _Password.Trim();
            }

            set
            {
                if (_Password != value)
                {
                    NotifyPropertyChanging("Password");
                    // Trimming on set and again on get keeps surrounding spaces out of both the
                    // stored column and the value callers read.
                    _Password = value.Trim();
                    NotifyPropertyChanged("Password");
                }
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // The event is null when no handler is subscribed, so the check avoids invoking it in
            // that case.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(String propertyName)
        {
            if (null != PropertyChanging)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
    }
}
