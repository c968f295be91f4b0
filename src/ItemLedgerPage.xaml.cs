/*
 * Builds a stock ledger for one item chosen in an autocomplete box. The ledger lists an
 * opening-stock row, then each of that item's transactions, with running opening and balance
 * figures. The box takes its choices from the shared item view model, and the transactions come
 * from the shared transaction view model. The list is cleared when the item text is empty on load,
 * when the drop-down closes, or when Generate finds no valid item, so the previous ledger is
 * dropped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using StockManager.Model;
using System;
using StockManager.ViewModel;



namespace StockManager
{
    public partial class ItemLedgerPage : PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal Microsoft.Phone.Controls.AutoCompleteBox item;
        internal System.Windows.Controls.Button generateButton;
        internal System.Windows.Controls.ListBox ledgerListBox;
        private bool _contentLoaded;

        public ItemLedgerPage()
        {
            InitializeComponent();

            DataContext = App.ItemViewModel;
            item.ItemsSource = App.ItemViewModel.ItemsObservableCollection;
        }

        /// <summary>
        /// On load, only an empty item box clears the list; an entered item keeps its ledger.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (item.Text.Trim().Length == 0)
                ledgerListBox.ItemsSource = null;
        }


        /// <summary>
        /// Closing the drop-down may mean a new item was picked, so the old ledger is dropped until
        /// Generate is pressed again.
        /// </summary>
        private void item_DropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            ledgerListBox.ItemsSource = null;
        }

        private void GenerateClicked(object sender, RoutedEventArgs e)
        {
            string strItemdescription = item.Text.Trim();
            if (strItemdescription.Length == 0)
            {
                ledgerListBox.ItemsSource = null;
                MessageBox.Show("Item not specified", "Notification", MessageBoxButton.OK);
                item.Focus();

                return; 
            }
            // The lookup uses the trimmed description as typed; null means no item matched.
            Item itm = App.ItemViewModel.GetItemByDescription(strItemdescription);
            if (itm == null)
            {
                ledgerListBox.ItemsSource = null;
                MessageBox.Show("Invalid item", "Notification", MessageBoxButton.OK);
                item.Focus();
            
                return; 
            }
            ObservableCollection<LedgerRow> LedgerRowsObservableCollection = new ObservableCollection<LedgerRow>();

            int itrTransactions = 0;
            LedgerRow row;
            Transaction thisTransaction;
            // Movements are taken by date, and in the order they were entered within a day.
            List<Transaction> transactions = App.TransactionViewModel.TransactionsObservableCollection.OrderBy(t => t.Date).ThenBy(t => t.Id).ToList();
            // Keeps only the rows of the chosen item, in sorted order, with each date shown as
            // short date text.
            while (itrTransactions < transactions.Count)
            {
                thisTransaction = transactions[itrTransactions];
                if (thisTransaction.ItemId == itm.Id)
                {
                row = new LedgerRow();

                row.Date = thisTransaction.Date.ToShortDateString();
                row.QuantityIn = thisTransaction.QuantityIn;
                row.QuantityOut = thisTransaction.QuantityOut;
                LedgerRowsObservableCollection.Add(row);
                }
                itrTransactions++;
            }
            // The opening-stock row goes in at index 0 so that the running total starts from it.
            row = new LedgerRow();
            row.Date = "Op.Stk";
            row.QuantityIn = itm.OpeningStock;
            LedgerRowsObservableCollection.Insert(0,row);

            //compute openings, closings

            itrTransactions = 0;
            double currentOpening = 0.0;
            // Each row's Opening is the previous row's Balance, and Balance = Opening + In - Out.
            // Example: opening stock 20, then in 5, then out 3 gives openings 0, 20, 25 and
            // balances 20, 25, 22.
            while (itrTransactions < LedgerRowsObservableCollection.Count)
            {
                LedgerRowsObservableCollection[itrTransactions].Opening = currentOpening;
                LedgerRowsObservableCollection[itrTransactions].Balance = LedgerRowsObservableCollection[itrTransactions].Opening + LedgerRowsObservableCollection[itrTransactions].QuantityIn - LedgerRowsObservableCollection[itrTransactions].QuantityOut;
                currentOpening = LedgerRowsObservableCollection[itrTransactions].Balance;
                itrTransactions++;
            }

            ledgerListBox.ItemsSource = LedgerRowsObservableCollection;
        
        }

        /// <summary>
        /// _contentLoaded guards against loading the markup twice; the fields are then looked up by
        /// name in it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/ItemLedgerPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.item = ((Microsoft.Phone.Controls.AutoCompleteBox)(this.FindName("item")));
            this.generateButton = ((System.Windows.Controls.Button)(this.FindName("generateButton")));
            this.ledgerListBox = ((System.Windows.Controls.ListBox)(this.FindName("ledgerListBox")));
        }
    }
}
