using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using StockManager.Model;

namespace StockManager
{
    public partial class CloseTransactionsPage : PhoneApplicationPage
    {
        public CloseTransactionsPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void closeTransactions_Click(object sender, RoutedEventArgs e)
        {
            // Closing is irreversible from this page, so it needs an explicit OK; Cancel leaves
            // stock and transactions untouched.
            MessageBoxResult confirm = MessageBox.Show("Close transactions ?", "Confirmation", MessageBoxButton.OKCancel);

            if (confirm == MessageBoxResult.OK)
            {
                // Folds recorded transactions into item balances and clears them, per the message
                // shown next.
                App.ItemViewModel.CloseTransactions();
                MessageBox.Show("All transactions cleared and stock updated.");

                // This page is reached from the options page, so going back returns there; the
                // check avoids an exception if the back stack is empty.
                if (NavigationService.CanGoBack)
                    NavigationService.GoBack();
            }
        }
    }
}
