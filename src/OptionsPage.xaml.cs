using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public partial class OptionsPage : PhoneApplicationPage
    {
        public OptionsPage()
        {
            InitializeComponent();
        }

        private void itemOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/ItemMasterForm.xaml", UriKind.Relative));
        }

        private void updatePasswordOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/UpdateUserForm.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Signing out clears the stored username and returns to the previous page, the login or
        /// user-creation form.
        /// </summary>
        private void exitOption_Tap(object sender, GestureEventArgs e)
        {
            App.Username = null;
            this.NavigationService.GoBack();
        }

        private void viewItemsOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/ItemsViewPage.xaml", UriKind.Relative));
        }

        private void stockInOutOption_Tap(object sender, GestureEventArgs e)
        {
            // Stock movements, statement, reorder list and ledger all need at least one item, so
            // each of these taps stops with a notice when the item master is empty.
            if (App.ItemViewModel.ItemsObservableCollection.Count > 0)
            {
                NavigationService.Navigate(new Uri("/TransactionsViewPage.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show("Item master is empty.", "Notification", MessageBoxButton.OK);
            }
        }

        private void stockStatementOption_Tap(object sender, GestureEventArgs e)
        {
            if (App.ItemViewModel.ItemsObservableCollection.Count > 0)
            {
                NavigationService.Navigate(new Uri("/StockStatementPage.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show("Item master is empty.", "Notification", MessageBoxButton.OK);
            }
        }

        private void reorderListOption_Tap(object sender, GestureEventArgs e)
        {
            if (App.ItemViewModel.ItemsObservableCollection.Count > 0)
            {
                NavigationService.Navigate(new Uri("/ReorderListPage.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show("Item master is empty.", "Notification", MessageBoxButton.OK); 
            }
        }

        private void itemLedgerOption_Tap(object sender, GestureEventArgs e)
        {
            if (App.ItemViewModel.ItemsObservableCollection.Count > 0)
            {
                this.NavigationService.Navigate(new Uri("/ItemLedgerPage.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show("Item master is empty.", "Notification", MessageBoxButton.OK);
            }
        }

        private void deleteAllTransactionsOption_Tap(object sender, GestureEventArgs e)
        {
            if (App.TransactionViewModel.TransactionsObservableCollection.Count == 0)
            {
                MessageBox.Show("No transactions to delete", "Notification", MessageBoxButton.OK);
                return;
            }
            else
            {
                MessageBoxResult confirm = MessageBox.Show("Delete all transactions ?", "Confirmation", MessageBoxButton.OKCancel);

                if (confirm == MessageBoxResult.OK)
                {
                    App.TransactionViewModel.DeleteAll();
                    MessageBox.Show("All transactions deleted.", "Notification", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Items cannot be deleted while any transaction exists, so transactions are checked before
        /// asking for confirmation.
        /// </summary>
        private void deleteAllItemsOption_Tap(object sender, GestureEventArgs e)
        {            
            if (App.ItemViewModel.ItemsObservableCollection.Count == 0)
            {
                MessageBox.Show("No items to delete", "Notification", MessageBoxButton.OK);
                return;
            }

            if (App.TransactionViewModel.TransactionsObservableCollection.Count > 0)
            {
                MessageBox.Show("Cannot delete item because transactions exists", "Notification", MessageBoxButton.OK);
                return;
            }

            MessageBoxResult confirm = MessageBox.Show("Delete all items ?", "Confirmation", MessageBoxButton.OKCancel);

            if (confirm == MessageBoxResult.OK)
            {
                App.ItemViewModel.DeleteAll();
                MessageBox.Show("All items deleted.","Notification", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Closing needs both items and transactions; either empty shows a notice and stays on this
        /// page.
        /// </summary>
        private void closeTransactions_Tap(object sender, GestureEventArgs e)
        {
            if (App.ItemViewModel.ItemsObservableCollection.Count == 0)
            {
                MessageBox.Show("Item master is empty.", "Notification", MessageBoxButton.OK);
                return;
            }

            if (App.TransactionViewModel.TransactionsObservableCollection.Count == 0)
            {
                MessageBox.Show("No transactions to close", "Notification", MessageBoxButton.OK);
                return;
            }

            NavigationService.Navigate(new Uri("/CloseTransactionsPage.xaml", UriKind.Relative));            
            
        }

        /// <summary>
        /// The app bar button shares the sign-out logic; the handler ignores its arguments, so
        /// nulls are passed.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            exitOption_Tap(null, null);
        }

        private void aboutOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }
    }
}
