/*
 * Page listing transactions from the shared App.TransactionViewModel, which is its data context.
 * Row buttons either delete a transaction after an OK/Cancel prompt, or copy its fields into the
 * view model and open the update form. The app bar button clears those fields and opens the add
 * form unless 50000 transactions already exist. Both forms are thus fed through the view model's
 * properties rather than navigation parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace StockManager
{
    public class TransactionsViewPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.ListBox itemsListBox;
        private bool _contentLoaded;

        /// <summary>
        /// The _contentLoaded flag makes the XAML load and element lookups happen only on the first
        /// call.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/TransactionsViewPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.itemsListBox = ((System.Windows.Controls.ListBox)(this.FindName("itemsListBox")));
        }
                     
        public TransactionsViewPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the loaded XAML's bindings resolve against the
            // shared transaction view model.
            this.DataContext = App.TransactionViewModel;            
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.TransactionViewModel.SelectedItem != null)
            {
                itemsListBox.SelectedValue = App.TransactionViewModel.SelectedItem;
            }

            if (itemsListBox.SelectedValue != null)
            {
                itemsListBox.ScrollIntoView(itemsListBox.SelectedValue);
            }            
        }


        private void SendItemToThrash(object sender, RoutedEventArgs e)
        {
            Button deleteButton = sender as Button;
            if (deleteButton != null)
            {
                // Each row button carries its row's transaction as its DataContext, which is how
                // the handler knows which one to delete.
                Model.Transaction transaction = deleteButton.DataContext as Model.Transaction;
                MessageBoxResult result = MessageBox.Show("Delete ? ", "Notification", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // Only an OK answer deletes; any other result leaves the transaction in place.
                    App.TransactionViewModel.Delete(transaction);
                }
            }
        }


        private void EditItem(object sender, RoutedEventArgs e)
        {
            Button editButton = sender as Button;
            if (editButton != null)
            {
                Model.Transaction transaction = editButton.DataContext as Model.Transaction;
                // SelectedItem and the copied fields are set before Navigate, so they already hold
                // this transaction's values when the update page is created.
                App.TransactionViewModel.SelectedItem = transaction;
                App.TransactionViewModel.Id = transaction.Id;
                App.TransactionViewModel.ItemId = transaction.ItemId;
                App.TransactionViewModel.Date = transaction.Date;
                App.TransactionViewModel.QuantityIn = transaction.QuantityIn;
                App.TransactionViewModel.QuantityOut = transaction.QuantityOut;                
                NavigationService.Navigate(new Uri("/TransactionUpdateForm.xaml", UriKind.RelativeOrAbsolute));
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // At 50000 or more transactions the add form is not opened at all.
            if (App.TransactionViewModel.TransactionsObservableCollection.Count >= 50000)
            {
                MessageBox.Show("More that 50000 transactions cannot be maintained");
                return;
            }
            // Date, ItemId and quantities are reset to now and zeros, so the add form does not
            // start with values left by an earlier edit.
            App.TransactionViewModel.Date = DateTime.Now;
            App.TransactionViewModel.ItemId = 0;
            App.TransactionViewModel.QuantityIn = 0;
            App.TransactionViewModel.QuantityOut = 0;            
            NavigationService.Navigate(new Uri("/TransactionAddForm.xaml", UriKind.RelativeOrAbsolute));
        }
    }
}
