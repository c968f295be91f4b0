/*
 * Asks the user to confirm, then passes the whole close-out to App.ItemViewModel.CloseTransactions
 * and returns to the previous page. The page keeps no state of its own beyond the controls bound
 * from its XAML.
 */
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
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.Button closeButton;
        private bool _contentLoaded;

        public CloseTransactionsPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Cancel leaves everything as it was, and only OK runs the close-out and shows the report.
        /// The back step is guarded by CanGoBack because the page may have nothing beneath it in
        /// the back stack.
        /// </summary>
        private void closeTransactions_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult confirm = MessageBox.Show("Close transactions ?", "Confirmation", MessageBoxButton.OKCancel);

            if (confirm == MessageBoxResult.OK)
            {
                App.ItemViewModel.CloseTransactions();
                MessageBox.Show("All transactions cleared and stock updated.");

                if (NavigationService.CanGoBack)
                    NavigationService.GoBack();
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/CloseTransactionsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.closeButton = ((System.Windows.Controls.Button)(this.FindName("closeButton")));
        }
    }
}
