using System;
using System.ComponentModel;
using System.Security.Cryptography;
using StockManager.Model;
using System.Linq;
using System.Collections.ObjectModel;

namespace StockManager.ViewModel
{
    /// <summary>
    /// Editor state for one user record plus the list of stored users; every change goes through
    /// the shared database context on App.ViewModel.
    /// </summary>
    public class UserViewModel : INotifyPropertyChanged
    {

        public UserViewModel(){}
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
        /// Username field values
        /// </summary>
        private string _Username;
        public string Username
        {
            get {
                // A null backing field reads as an empty string, so bound text boxes never receive
                // null.
                if (_Username != null)
                    return _Username.Trim();
                else
                    return string.Empty;
            }
            set
            {
                // Surrounding spaces are dropped on the way in, so " admin " and "admin" are
                // stored alike.
                _Username = value.Trim();
                NotifyPropertyChanged("Username");
            }
        }

        /// <summary>
        /// Password field values
        /// </summary>
        private string _Password;
       public string Password
        {
            get {
                if (_Password != null)
                    return _Password.Trim();
                else
                    return string.Empty;
               }
            set
            {
                _Password = value.Trim();
                NotifyPropertyChanged("Password");
            }
        }

        public ObservableCollection<User> UsersObservableCollection { get; set; }
        public void LoadUsersFromDatabase()
        {
            // The whole Users table is read at once, and the collection is replaced rather than
            // refilled.
            var usersInDatabase = from user in App.ViewModel.StockManagerDatabase.Users
                                   select user;            UsersObservableCollection = new ObservableCollection<User>(usersInDatabase);
        }

        /// <summary>
        /// Add new User
        /// </summary>
        /// <param name="user"></param>
        public void AddUser(User user)
        {
            user.Password = HashPassword(user.Password);
            App.ViewModel.StockManagerDatabase.Users.InsertOnSubmit(user);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            // The list is only touched after SubmitChanges returns, so a failed submit leaves the
            // list matching the database.
            UsersObservableCollection.Add(user);
        }

        /// <summary>
        /// Delete an User
        /// </summary>
        /// <param name="user"></param>
        public void DeleteUser(User user)
        {
            //Delete item on submit
            App.ViewModel.StockManagerDatabase.Users.DeleteOnSubmit(user);
            //For Submitting changes to the database
            App.ViewModel.StockManagerDatabase.SubmitChanges();

            UsersObservableCollection.Remove(user);
        }
        /// <summary>
        /// To update an User
        /// </summary>
        /// <param name="user"></param>
        public void UpdateUser(User user)
        {
            // Matches on Id, so the argument need not be the tracked instance.
            var userInDatabase = from userTable in App.ViewModel.StockManagerDatabase.Users
                                  where userTable.Id == user.Id
                                 select userTable;

            // FirstOrDefault yields null when no row has this Id, and the next line then throws.
            User userToUpdateInDatabase = userInDatabase.FirstOrDefault<User>();
            // Only the password is copied, hashed; the username stored in the row stays as it was.
            userToUpdateInDatabase.Password = HashPassword(user.Password);
            App.ViewModel.StockManagerDatabase.SubmitChanges();
        }

        private const string HashPrefix = "pbkdf2:";

        /// <summary>
        /// A salted PBKDF2 hash of the password, kept as "pbkdf2:salt:hash" in Base64.
        /// </summary>
        private static string HashPassword(string password)
        {
            return HashPassword(password, RandomNumberGenerator.GetBytes(16));
        }

        private static string HashPassword(string password, byte[] salt)
        {
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);
            return HashPrefix + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Checks a typed password, exactly, against a stored one. Rows written before passwords
        /// were hashed hold plain text, and are compared as such until the password is changed.
        /// </summary>
        public bool PasswordMatches(string storedPassword, string password)
        {
            if (!storedPassword.StartsWith(HashPrefix, StringComparison.Ordinal))
                return string.Equals(storedPassword, password, StringComparison.Ordinal);
            string[] parts = storedPassword.Split(':');
            return HashPassword(password, Convert.FromBase64String(parts[1])) == storedPassword;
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
