/*
 * Lists items from the shared App.ItemViewModel and, when the page loads, selects and scrolls to
 * that view model's SelectedItem.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace StockManager
{
    public partial class StockStatementPage : PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.ListBox itemsListBox;
        private bool _contentLoaded;

        public StockStatementPage()
        {
            InitializeComponent();
            // to enable data binding
            DataContext = App.ItemViewModel;
        }

        /// <summary>
        /// A null SelectedItem leaves the list's own selection as it is. Whatever selection
        /// results, if there is one, is scrolled into view so a long list opens at that item.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.ItemViewModel.SelectedItem != null)
            {
                itemsListBox.SelectedValue = App.ItemViewModel.SelectedItem;
            }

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
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/StockStatementPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.itemsListBox = ((System.Windows.Controls.ListBox)(this.FindName("itemsListBox")));
        }
    }
}
