/*
 * Page for changing a user's password. It checks that the username, current password and new
 * password are filled in and that the new password was typed the same way twice. It then scans
 * App.UserViewModel's users for one whose name matches case-insensitively and whose stored
 * password PasswordMatches accepts. The first such user gets the new password and is saved through
 * UpdateUser; the boxes are cleared and the page goes back when it can. If no user matches, the
 * password boxes are cleared and focus returns to the username.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public class UpdateUserForm : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBlock textBlock1;
        internal System.Windows.Controls.TextBox username;
        internal System.Windows.Controls.TextBlock textBlock2;
        internal System.Windows.Controls.PasswordBox password;
        internal System.Windows.Controls.TextBlock textBlock3;
        internal System.Windows.Controls.PasswordBox newPassword;
        internal System.Windows.Controls.Button updateUserButton;
        internal System.Windows.Controls.TextBlock textBlock4;
        internal System.Windows.Controls.PasswordBox reenterPassword;
        private bool _contentLoaded;

        public UpdateUserForm()
        {
            InitializeComponent();
        }

        private void updateUserButton_Click(object sender, RoutedEventArgs e)
        {
            // All four inputs are trimmed, so whitespace-only entries fail the required checks
            // below.
            String username1 = username.Text.Trim();
            String password1 = password.Password.Trim();
            String newPassword1 = newPassword.Password.Trim();
            String reenterPassword1 = reenterPassword.Password.Trim();      

            if (username1.Length == 0)
            {
                MessageBox.Show("Current username required", "Notification", MessageBoxButton.OK);
                username.Focus();
                return;
            }

            if (password1.Length == 0)
            {
                MessageBox.Show("Current password required", "Notification", MessageBoxButton.OK);
                password.Focus();
                return;
            }

            if (newPassword1.Length == 0)
            {
                MessageBox.Show("New password required", "Notification", MessageBoxButton.OK);
                newPassword.Focus();
                return;
            }

            // A mismatch clears nothing and only moves focus to the confirmation box.
            if (!(newPassword1.Equals(reenterPassword1)))
            {
                MessageBox.Show("Password not confirmed correctly", "Notification", MessageBoxButton.OK);
                reenterPassword.Focus();
                return;
            }

            //Checking for user existence in the data base;
            for (var count = 0; count < App.UserViewModel.UsersObservableCollection.Count; count++)
            {
                Model.User user=App.UserViewModel.UsersObservableCollection[count];
                // Names compare without regard to case, so "Admin" matches a stored "admin";
                // PasswordMatches gets the stored password first and the typed one second.
                if (user.Username.ToUpper().Equals(username1.ToUpper()) && App.UserViewModel.PasswordMatches(user.Password, password1))
                {
                    // The user object in the collection is changed before UpdateUser is called,
                    // and the loop returns right after, so at most one user is updated.
                    user.Password = newPassword1;
                    App.UserViewModel.UpdateUser(user);
                    MessageBox.Show("Password updated successfully.", "Notification", MessageBoxButton.OK);
                    username.Text = "";
                    password.Password = "";
                    newPassword.Password = "";
                    reenterPassword.Password = "";
                    // GoBack is guarded by CanGoBack, so with no earlier page the form stays open
                    // with its boxes cleared.
                    if (this.NavigationService.CanGoBack)
                    {
                        this.NavigationService.GoBack();
                    }
                    return;
                }
            }

            // Reached only when no user matched; the username is kept for correction while all
            // three password boxes are emptied.
            MessageBox.Show("Invalid Username/Password", "Notification", MessageBoxButton.OK);
            password.Password = "";
            newPassword.Password = "";
            reenterPassword.Password = "";                    
            username.Focus();
        }

        /// <summary>
        /// The _contentLoaded flag makes the XAML load and element lookups run only once per page
        /// instance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/UpdateUserForm.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.username = ((System.Windows.Controls.TextBox)(this.FindName("username")));
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock2")));
            this.password = ((System.Windows.Controls.PasswordBox)(this.FindName("password")));
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock3")));
            this.newPassword = ((System.Windows.Controls.PasswordBox)(this.FindName("newPassword")));
            this.updateUserButton = ((System.Windows.Controls.Button)(this.FindName("updateUserButton")));
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock4")));
            this.reenterPassword = ((System.Windows.Controls.PasswordBox)(this.FindName("reenterPassword")));
        }
    }
}
