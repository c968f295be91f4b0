using Microsoft.Phone.Controls;
using System.Data.Linq;
using System.IO.IsolatedStorage;
using System.Windows;
using StockManager.Model;

namespace StockManager
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
