/*
 * Page for registering a user. It checks that a username and password were entered and that both
 * password boxes agree, then stores a new Model.User through App.UserViewModel.AddUser. On success
 * it disables the page, records the name in App.Username and sends the root frame to the login
 * page. Every input is trimmed first, so whitespace-only entries count as empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public class CreateUserForm : Microsoft.Phone.Controls.PhoneApplicationPage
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
        internal System.Windows.Controls.PasswordBox password2;
        internal System.Windows.Controls.Button createButton;
        internal System.Windows.Controls.Button resetButton;
        private bool _contentLoaded;

        public CreateUserForm()
        {
            InitializeComponent();
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the controls directly; this page sets no data context to reset through.
            username.Text = "";
            password.Password = "";
            password2.Password = "";
            username.Focus();
        }

        private void createButton_Click(object sender, RoutedEventArgs e)
        {
            String username1 = username.Text.Trim();
            String password1 = password.Password.Trim();
            // Passwords are trimmed as well, so " abc " and "abc" are accepted as matching and
            // stored as "abc".
            String password21 = password2.Password.Trim();

            if (username1.Length == 0)
            {
                MessageBox.Show("Username required", "Notification", MessageBoxButton.OK);
                username.Focus();
                return;
            }

            if (password1.Length == 0)
            {
                MessageBox.Show("Password required", "Notification", MessageBoxButton.OK);
                password.Focus();
                return;
            }

            // On a mismatch both password boxes are emptied so the pair is typed again, while the
            // username is kept.
            if (!(password21.Equals(password1)))
            {
                MessageBox.Show("Retype password correctly", "Notification", MessageBoxButton.OK);
                password.Password = "";
                password2.Password = "";
                password.Focus();
                return;
            }

            Model.User user = new Model.User();
            user.Username = username1;
            user.Password = password1;

            App.UserViewModel.AddUser(user);

            // Disabling the page stops further input on it, so createButton cannot fire again for
            // this user while navigation proceeds.
            IsEnabled = false;
            // App.Username is set before Navigate is called, so the name is already in place when
            // the login page is created.
            App.Username = username1;
            Uri uri = new Uri("/LoginForm.xaml", UriKind.RelativeOrAbsolute);
            ((App)App.Current).RootFrame.Navigate(uri);
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The _contentLoaded flag limits loading to one pass; the FindName lookups depend on
        /// LoadComponent having built the elements first.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/CreateUserForm.xaml", System.UriKind.Relative));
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
            this.password2 = ((System.Windows.Controls.PasswordBox)(this.FindName("password2")));
            this.createButton = ((System.Windows.Controls.Button)(this.FindName("createButton")));
            this.resetButton = ((System.Windows.Controls.Button)(this.FindName("resetButton")));
        }
    }
}
