/*
 * Page listing the items whose stock in hand is at or below their reorder level. The constructor
 * copies App.ItemViewModel's collection into a List, removes every item whose StockInHand exceeds
 * its ReorderLevel, and binds what remains to itemsListBox. On load it selects and scrolls to the
 * view model's SelectedItem when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Data.Linq;
using StockManager.Model;
using System.IO.IsolatedStorage;
using StockManager.ViewModel;

namespace StockManager
{
    public class ReorderListPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.ListBox itemsListBox;
        private bool _contentLoaded;

        public ReorderListPage()
        {
            InitializeComponent();

            //Filtering out the items that need ordering
            List<Item> itemsCollection = App.ItemViewModel.ItemsObservableCollection.ToList();
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // item into the current slot; with stocks 5, 1, 9 and reorder level 3 each, 5 and 9
            // are removed and only 1 remains.
            int count = 0;
            while (count < itemsCollection.Count)
            {
                // An item exactly at its reorder level stays, since only a strictly greater stock
                // removes it.
                if (itemsCollection[count].StockInHand > itemsCollection[count].ReorderLevel)
                {
                    itemsCollection.RemoveAt(count);
                }
                else
                {
                    count++;
                }
            }
            // The list is a copy taken when the page is built, so items added to or removed from
            // the view model later do not show here.
            itemsListBox.ItemsSource = itemsCollection;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.ItemViewModel.SelectedItem != null)
            {
                itemsListBox.SelectedValue = App.ItemViewModel.SelectedItem;
            }

            // Scrolling is checked separately because SelectedValue can still be null when the
            // view model has no selected item.
            if (itemsListBox.SelectedValue != null)
            {
                itemsListBox.ScrollIntoView(itemsListBox.SelectedValue);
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/ReorderListPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.itemsListBox = ((System.Windows.Controls.ListBox)(this.FindName("itemsListBox")));
        }
    }
}
