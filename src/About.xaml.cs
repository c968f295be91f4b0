using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows;

namespace StockManager
{
    public partial class About : PhoneApplicationPage
    {
        /// <summary>
        /// A static page; only its XAML is loaded.
        /// </summary>
        public About()
        {
            InitializeComponent();
        }
    }
}
