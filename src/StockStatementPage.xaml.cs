using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace StockManager
{
    public partial class StockStatementPage : PhoneApplicationPage
    {
        public StockStatementPage()
        {
            InitializeComponent();
            // to enable data binding
            DataContext = App.ItemViewModel;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the item chosen on another page, so the statement opens with that item
            // highlighted.
            if (App.ItemViewModel.SelectedItem != null)
            {
                itemsListBox.SelectedValue = App.ItemViewModel.SelectedItem;
            }

            // SelectedValue can still be null when nothing was chosen before; ScrollIntoView is
            // only called with a real item.
            if (itemsListBox.SelectedValue != null)
            {
                itemsListBox.ScrollIntoView(itemsListBox.SelectedValue);
            }                
        }
    }
}
