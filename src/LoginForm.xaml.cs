/*
 * Checks the typed credentials against the users held in App.UserViewModel. On a match it stores
 * the name in App.Username and navigates to the options page. When the page loads, it drops the
 * previous back-stack entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public partial class LoginForm : PhoneApplicationPage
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
        internal System.Windows.Controls.Button loginButton;
        private bool _contentLoaded;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Removes only the single most recent entry, so pressing Back from this page does not
            // return to the page that opened it.
            if(NavigationService.CanGoBack)
            {
                NavigationService.RemoveBackEntry();
            }
        }

        private void loginButton_Click(object sender, RoutedEventArgs e)
        {
            // Both values are trimmed, so a password made only of spaces counts as empty and is
            // rejected below.
            string userString = username.Text.Trim();
            string passString = password.Password.Trim();
            if(userString.Length==0)
            {
                MessageBox.Show("Username required","Notification",MessageBoxButton.OK);
                username.Focus();
                return;
            }
            if(passString.Length==0)
            {
                MessageBox.Show("Password required","Notification",MessageBoxButton.OK);
                password.Focus();
                return;
            }

            Model.User user;
            bool found = false;

            // Linear scan that stops at the first matching user. An empty collection leaves found
            // false.
            for (int i=0;i<App.UserViewModel.UsersObservableCollection.Count;++i)
            {
                user = App.UserViewModel.UsersObservableCollection[i];
                // The name comparison ignores case because both sides are upper-cased, so "admin"
                // matches a stored "ADMIN". The password check passes the stored value first and
                // the typed value second.
                if(user.Username.ToUpper().Equals(userString.ToUpper()) && App.UserViewModel.PasswordMatches(user.Password, passString))
                {
                    found = true;
                    break;
                }
            }

            if(found)
            {
                // The fields are cleared before navigating, so coming back to this page shows an
                // empty form.
                username.Text = "";
                password.Password = "";
                // This is the trimmed text as typed, not the stored user's casing.
                App.Username = userString;
                var uri = new Uri("/OptionsPage.xaml", UriKind.Relative);
                NavigationService.Navigate(uri);
                return;
            }
            else
            {
                MessageBox.Show("Invalid Username/Password", "Notification", MessageBoxButton.OK);
                // Only the password is cleared, so the user can retry without retyping the name.
                password.Password = "";
                username.Focus();
                return;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/LoginForm.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.username = ((System.Windows.Controls.TextBox)(this.FindName("username")));
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock2")));
            this.password = ((System.Windows.Controls.PasswordBox)(this.FindName("password")));
            this.loginButton = ((System.Windows.Controls.Button)(this.FindName("loginButton")));
        }
    }
}
