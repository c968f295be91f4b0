/*
 * Main menu page, where each tappable option either navigates to another page or runs an action
 * checked against the shared view models on App. The stock movement, statement, reorder and ledger
 * options need at least one item, so they check the item collection first and show a notice
 * instead of navigating. Options that delete data ask for OK/Cancel confirmation before calling
 * the view model, and exiting clears App.Username and steps back.
 */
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
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBlock itemOption;
        internal System.Windows.Controls.TextBlock updatePasswordOption;
        internal System.Windows.Controls.TextBlock exitOption;
        internal System.Windows.Controls.TextBlock viewItemsOption;
        internal System.Windows.Controls.TextBlock stockInOutOption;
        internal System.Windows.Controls.TextBlock stockStatementOption;
        internal System.Windows.Controls.TextBlock reorderListOption;
        internal System.Windows.Controls.TextBlock itemLedgerOption;
        internal System.Windows.Controls.TextBlock deleteAllTransactionsOption;
        internal System.Windows.Controls.TextBlock deleteAllItemsOption;
        internal System.Windows.Controls.TextBlock closeTransactions;
        internal System.Windows.Controls.TextBlock aboutOption;
        private bool _contentLoaded;

        public OptionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain navigation with no precondition; creating an item is how the empty item collection
        /// that other options check for gets filled.
        /// </summary>
        private void itemOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/CreateItemForm.xaml", UriKind.Relative));
        }

        private void updatePasswordOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/UpdateUserForm.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Logging out only clears the stored user name and returns to the previous page; the view
        /// models keep the data they have loaded.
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

        /// <summary>
        /// This handler and the stock statement, reorder list and ledger handlers share one rule:
        /// they navigate only when at least one item exists, and otherwise show "Item master is
        /// empty." and stay on this page.
        /// </summary>
        private void stockInOutOption_Tap(object sender, GestureEventArgs e)
        {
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

        /// <summary>
        /// When there are no transactions it returns early with a notice; otherwise deletion runs
        /// only if the user picks OK.
        /// </summary>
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
        /// The checks run in order: no items, then any transaction at all, then confirmation. Items
        /// cannot be removed while even one transaction exists, so all transactions must be deleted
        /// first.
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
        /// Opens CloseTransactionsPage only when there is at least one item and one transaction.
        /// That page asks for its own confirmation, and this handler changes no data itself.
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
        /// Reuses the exit handler; passing nulls works because exitOption_Tap never reads its
        /// arguments.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            exitOption_Tap(null, null);
        }

        private void aboutOption_Tap(object sender, GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/About.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Loads the page XAML once, guarded by _contentLoaded, then binds each named element to
        /// its field through FindName. If an element is renamed in the XAML, its field is left
        /// null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/OptionsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.itemOption = ((System.Windows.Controls.TextBlock)(this.FindName("itemOption")));
            this.updatePasswordOption = ((System.Windows.Controls.TextBlock)(this.FindName("updatePasswordOption")));
            this.exitOption = ((System.Windows.Controls.TextBlock)(this.FindName("exitOption")));
            this.viewItemsOption = ((System.Windows.Controls.TextBlock)(this.FindName("viewItemsOption")));
            this.stockInOutOption = ((System.Windows.Controls.TextBlock)(this.FindName("stockInOutOption")));
            this.stockStatementOption = ((System.Windows.Controls.TextBlock)(this.FindName("stockStatementOption")));
            this.reorderListOption = ((System.Windows.Controls.TextBlock)(this.FindName("reorderListOption")));
            this.itemLedgerOption = ((System.Windows.Controls.TextBlock)(this.FindName("itemLedgerOption")));
            this.deleteAllTransactionsOption = ((System.Windows.Controls.TextBlock)(this.FindName("deleteAllTransactionsOption")));
            this.deleteAllItemsOption = ((System.Windows.Controls.TextBlock)(this.FindName("deleteAllItemsOption")));
            this.closeTransactions = ((System.Windows.Controls.TextBlock)(this.FindName("closeTransactions")));
            this.aboutOption = ((System.Windows.Controls.TextBlock)(this.FindName("aboutOption")));
        }
    }
}
