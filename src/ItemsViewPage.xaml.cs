/*
 * Lists stock items on a phone page bound to the shared App.ItemViewModel, and sends each row's
 * edit and delete actions, and the add action, through that view model. Edit copies the row into
 * the view model, sets SelectedItem and opens the update form. When the page loads again, Loaded
 * reselects that item and scrolls to it. Delete is refused while any transaction refers to the
 * item, and otherwise needs confirmation. Add clears the view model's form fields and opens the
 * create form, unless the list already holds 2000 items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using StockManager.Model;

namespace StockManager
{
	public partial class ItemsViewPage : PhoneApplicationPage
	{
        /// <summary>
        /// Element references filled by InitializeComponent from the names in the page's XAML; they
        /// stay null until it has run.
        /// </summary>
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.ListBox itemsListBox;
        private bool _contentLoaded;

		// Constructor
        public ItemsViewPage()
		{
			InitializeComponent();
            // Set the data context of UI element to the item ViewModel
            DataContext = App.ItemViewModel;
           
		}

        /// <summary>
        /// Runs on every load, including the return from the edit form, and restores SelectedValue
        /// first so that the scroll below can target it.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            //If Itemviewmodel has selected Item then show the selected item
            //Added because selecteditem was lost, when item was selected and 
            //Page navigate to Edit page and back.
            if (App.ItemViewModel.SelectedItem != null)
                itemsListBox.SelectedValue = App.ItemViewModel.SelectedItem;

            // Scrolls only when an item is selected, whether it was restored above or kept by the
            // list box itself.
            if (itemsListBox.SelectedValue != null)
                itemsListBox.ScrollIntoView(itemsListBox.SelectedValue);
        }

        private void SendItemToThrash(object sender, RoutedEventArgs e)
        {
            var del = sender as Button;
            if (del != null)
            {
                // "ctxItem" is the data-context of the button that's why should can easily send this to our Delete function.
                var ctxItem = del.DataContext as Item;
                // Checks the loaded transaction collection for this Id, and stops before the
                // confirmation prompt while any transaction uses the item.
                if (App.TransactionViewModel.ItemExistsInTransaction(ctxItem.Id))
                {
                    MessageBox.Show("Item cannot be deleted, transaction exists");
                    return;
                }

                MessageBoxResult result = MessageBox.Show("Delete : "+ ctxItem.Description, "Notification", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    // Only OK deletes; DeleteItem removes the row from the database and from the
                    // bound collection, so the list updates as well.
                    App.ItemViewModel.DeleteItem(ctxItem);
                }
            }
        }

        private void EditItem(object sender, RoutedEventArgs e)
        {
            var edit = sender as Button;
            if (edit != null)
            {
                // "ctxItem" is the data-context of the button that's why should can easily send this to our Edit function.
                var ctxItem = edit.DataContext as Item;
                App.ItemViewModel.SelectedItem = ctxItem;
                
                // These are the view model's own properties, which raise PropertyChanged; the
                // setters trim Description and UnitOfMeasurement.
                App.ItemViewModel.Id = ctxItem.Id;
                App.ItemViewModel.Description = ctxItem.Description;
                App.ItemViewModel.OpeningStock = ctxItem.OpeningStock;
                App.ItemViewModel.ReorderLevel = ctxItem.ReorderLevel;
                App.ItemViewModel.UnitOfMeasurement = ctxItem.UnitOfMeasurement;
             

                NavigationService.Navigate(new Uri("/UpdateItemForm.xaml", UriKind.Relative));
            }
        }
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // The cap counts the loaded collection, so at 2000 or more items the create form is
            // never opened.
            if (App.ItemViewModel.ItemsObservableCollection.Count >= 2000)
            {
                MessageBox.Show("Stock of more than 2000 Items cannot be maintained");
                return;
            }

            // Clears the values left by an earlier edit so the create form starts blank; Id and
            // SelectedItem keep their values.
            App.ItemViewModel.Description ="";
            App.ItemViewModel.OpeningStock = 0;
            App.ItemViewModel.UnitOfMeasurement ="";
            App.ItemViewModel.ReorderLevel = 0;
            NavigationService.Navigate(new Uri("/CreateItemForm.xaml", UriKind.Relative));
        }

        /// <summary>
        /// _contentLoaded makes repeat calls return at once; the first call loads the XAML and then
        /// looks up each named element.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/ItemsViewPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.itemsListBox = ((System.Windows.Controls.ListBox)(this.FindName("itemsListBox")));
        }
	}
}
