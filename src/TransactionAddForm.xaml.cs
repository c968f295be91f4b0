/*
 * Form page that records a new stock transaction. It binds to the shared transaction view model,
 * takes item choices from the shared item view model, and filters quantity keys through a
 * validator. On Add, the inputs are checked in turn, stopping with a message and focus on the
 * first bad field. A valid entry pushes the control values into the view model and is saved as a
 * new Transaction, then the form is reset with the new row selected.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using StockManager.ViewModel;
using System.Windows;
using System;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using StockManager.Model;


namespace StockManager
{
    public partial class TransactionAddForm : PhoneApplicationPage
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal Microsoft.Phone.Controls.DatePicker date;
        internal Microsoft.Phone.Controls.AutoCompleteBox item;
        internal System.Windows.Controls.TextBox quantityIn;
        internal System.Windows.Controls.TextBox quantityOut;
        internal System.Windows.Controls.Button resetButton;
        private bool _contentLoaded;

        /// <summary>
        /// The same shared instance as App.TransactionViewModel, kept under a short name.
        /// </summary>
        private TransactionViewModel _TransactionViewModel;
        public TransactionAddForm()
        {
            InitializeComponent();

            

            _TransactionViewModel = App.TransactionViewModel;
            

            DataContext = _TransactionViewModel;

            // Handlers must be attached after InitializeComponent, since the text box fields are
            // null until then.
            AddValidationHandlers();
            item.ItemsSource = App.ItemViewModel.ItemsObservableCollection;
            
        }
        public void AddValidationHandlers()
        {
            // Passing true lets the handler run even for key events that a control has already
            // marked handled.
            quantityIn.AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
            quantityOut.AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
        }
        private void ValidateDoubleValue(object sender, KeyEventArgs e)
        {
            // A key is marked handled whenever InputValidator.IsDouble rejects it for that box.
            e.Handled = !InputValidator.IsDouble(sender as TextBox, e.Key);
        }
        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            // Reset clears the view model's own state; the autocomplete text is cleared here
            // directly.
            _TransactionViewModel.Reset();
            item.Text = "";
            item.Focus();        
        
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
        private void addButton_Click(object sender, EventArgs e)
        {
            // Read up front; the cast below requires the picker to hold a date.
            DateTime? transactionDate = date.Value;
            
            string itemName = item.Text.Trim();
            if (itemName.Length == 0)
            {
                MessageBox.Show("Item required", "Notification", MessageBoxButton.OK);
                item.Focus();
                return;            
            }

            double qtyIn=0.0;
            // A blank quantity counts as zero and the box is set to "0", so the text pushed into
            // the binding later is also a number.
            if (quantityIn.Text.Trim().Length == 0)
            {
                quantityIn.Text = "0";
                qtyIn = 0.0;                  
            }
            else if(!Double.TryParse(quantityIn.Text.Trim(), out qtyIn))
            {
                    MessageBox.Show("Quantity in should be a number.", "Notification", MessageBoxButton.OK);
                    quantityIn.Focus();
                    return; 
            }

            double qtyOut=0.0;
            if (quantityOut.Text.Trim().Length == 0)
            {
                quantityOut.Text = "0";
                qtyOut=0.0;
                
            }
            else if (!Double.TryParse(quantityOut.Text.Trim(), out qtyOut ))
            {
                MessageBox.Show("Quantity out should be a number.", "Notification", MessageBoxButton.OK);
                quantityOut.Focus();
                return; 
            }
            // Negatives are checked only after both fields parse, so a bad number in either box is
            // reported first.
            if (qtyIn<0.0) {
                MessageBox.Show("Quantity in cannot be negative.", "Notification", MessageBoxButton.OK);
                quantityIn.Focus();
                    return; 
                }
            if (qtyOut<0.0) {
                    MessageBox.Show("Quantity out cannot be negative.", "Notification", MessageBoxButton.OK);
                    quantityOut.Focus();
                    return; 
                }
            Item itm = App.ItemViewModel.GetItemByDescription(itemName);
            
            if (itm == null) {
                MessageBox.Show("That item does not exist.", "Notification", MessageBoxButton.OK);
                item.Focus();
                return; 
                }
            // A movement must change stock: at least one quantity must be above zero, so in 0 and
            // out 2 passes.
            if (qtyIn==0.0 && qtyOut==0.0) {
                MessageBox.Show("Both quantities cannot be zero.", "Notification", MessageBoxButton.OK);
                quantityIn.Focus();
                return; 
            } 
            
                
                
            int iItemId = itm.Id;
            // The item id is set here because the item box holds a description, not the id.
            App.TransactionViewModel.ItemId= iItemId;
            // Each control with a binding pushes its current value into the view model now, rather
            // than waiting for its usual update trigger.
            BindingExpression bindingExpression = date.GetBindingExpression(DatePicker.ValueProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = item.GetBindingExpression(AutoCompleteBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = quantityIn.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = quantityOut.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();

            // The saved row is built from the parsed values, not from the view model.
            Transaction t = new Transaction();
            t.Date = (DateTime)transactionDate;
            t.ItemId = iItemId;
            t.QuantityIn = qtyIn;
            t.QuantityOut = qtyOut;
            
            App.TransactionViewModel.Add(t);
            
            MessageBox.Show("Transaction Added", "Notification", MessageBoxButton.OK);
            // Called directly with null arguments; the reset does not use them.
            resetButton_Click(null, null);
            item.Focus();
            // Selecting the new row last, after the reset, leaves it as the view model's current
            // transaction.
            App.TransactionViewModel.SelectedItem = t;
        }
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// _contentLoaded keeps the markup from loading twice.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/TransactionAddForm.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.date = ((Microsoft.Phone.Controls.DatePicker)(this.FindName("date")));
            this.item = ((Microsoft.Phone.Controls.AutoCompleteBox)(this.FindName("item")));
            this.quantityIn = ((System.Windows.Controls.TextBox)(this.FindName("quantityIn")));
            this.quantityOut = ((System.Windows.Controls.TextBox)(this.FindName("quantityOut")));
            this.resetButton = ((System.Windows.Controls.Button)(this.FindName("resetButton")));
        }
    }
}
