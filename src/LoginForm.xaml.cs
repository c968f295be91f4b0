using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public partial class LoginForm : PhoneApplicationPage
    {
        public LoginForm()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if(NavigationService.CanGoBack)
            {
                NavigationService.RemoveBackEntry();
            }
        }

        private void loginButton_Click(object sender, RoutedEventArgs e)
        {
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

            for (int i=0;i<App.UserViewModel.UsersObservableCollection.Count;++i)
            {
                user = App.UserViewModel.UsersObservableCollection[i];
                if(user.Username.ToUpper().Equals(userString.ToUpper()) && string.Equals(user.Password, passString, StringComparison.Ordinal))
                {
                    found = true;
                    break;
                }
            }

            if(found)
            {
                username.Text = "";
                password.Password = "";
                App.Username = userString;
                var uri = new Uri("/OptionsPage.xaml", UriKind.Relative);
                NavigationService.Navigate(uri);
                return;
            }
            else
            {
                MessageBox.Show("Invalid Username/Password", "Notification", MessageBoxButton.OK);
                password.Password = "";
                username.Focus();
                return;
            }
        }
    }
}
