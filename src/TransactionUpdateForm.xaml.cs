/*
 * Form page that edits the transaction currently selected in the shared transaction view model.
 * Reset copies the selected row back into the view model and the controls. On Edit, the same
 * checks as the add form run in the same order. A valid entry pushes the control values into the
 * view model, records the row's old item and quantities, and overwrites the selected Transaction
 * in place. It then passes both the old and the new values to the view model's Update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using StockManager.Model;
using StockManager.ViewModel;

namespace StockManager
{
    public partial class TransactionUpdateForm : PhoneApplicationPage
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

        private TransactionViewModel _TransactionViewModel;
        /// <summary>
        /// Filled from the selected row just before it is overwritten, then handed to Update along
        /// with the changed row.
        /// </summary>
        private int originalItemId;
        private double originalQuantityIn;
        private double originalQuantityOut;
        public TransactionUpdateForm()
        {
            InitializeComponent();
            _TransactionViewModel = App.TransactionViewModel;
            DataContext = _TransactionViewModel;
            AddValidationHandlers();
            item.ItemsSource = App.ItemViewModel.ItemsObservableCollection;
        }
        public void AddValidationHandlers()
        {
            quantityIn.AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
            quantityOut.AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
        }
        private void ValidateDoubleValue(object sender, KeyEventArgs e)
        {
            e.Handled = !InputValidator.IsDouble(sender as TextBox, e.Key);
        }
        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            // Requires SelectedItem to be set; its values are copied into the view model's
            // editable fields, which undoes unsaved edits.
            _TransactionViewModel.ItemId = App.TransactionViewModel.SelectedItem.ItemId;
            _TransactionViewModel.Date = App.TransactionViewModel.SelectedItem.Date;
            _TransactionViewModel.QuantityIn = App.TransactionViewModel.SelectedItem.QuantityIn;
            _TransactionViewModel.QuantityOut = App.TransactionViewModel.SelectedItem.QuantityOut;

            // The item box and the date picker are also set directly from the view model.
            item.Text = _TransactionViewModel.Description;
            date.Value = _TransactionViewModel.Date;
            quantityIn.Focus();
            
        }
        private void cancelButton_Click(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
        private void editButton_Click(object sender, EventArgs e)
        {
            // The cast further down requires the picker to hold a date.
            DateTime? transactionDate = date.Value;

            string itemName = item.Text.Trim();
            if (itemName.Length == 0)
            {
                MessageBox.Show("Item required", "Notification", MessageBoxButton.OK);
                item.Focus();
                return;
            }

            double qtyIn = 0.0;
            // A blank quantity is treated as zero and the box shows "0", so the later binding push
            // carries a number.
            if (quantityIn.Text.Trim().Length == 0)
            {
                quantityIn.Text = "0";
                qtyIn = 0.0;
            }
            else if (!Double.TryParse(quantityIn.Text.Trim(), out qtyIn))
            {
                MessageBox.Show("Quantity in should be a number.", "Notification", MessageBoxButton.OK);
                quantityIn.Focus();
                return;
            }

            double qtyOut = 0.0;
            if (quantityOut.Text.Trim().Length == 0)
            {
                quantityOut.Text = "0";
                qtyOut = 0.0;

            }
            else if (!Double.TryParse(quantityOut.Text.Trim(), out qtyOut))
            {
                MessageBox.Show("Quantity out should be a number.", "Notification", MessageBoxButton.OK);
                quantityOut.Focus();
                return;
            }
            // Negatives are tested only after both boxes parse, so a non-number is reported first.
            if (qtyIn < 0.0)
            {
                MessageBox.Show("Quantity in cannot be negative.", "Notification", MessageBoxButton.OK);
                quantityIn.Focus();
                return;
            }
            if (qtyOut < 0.0)
            {
                MessageBox.Show("Quantity out cannot be negative.", "Notification", MessageBoxButton.OK);
                quantityOut.Focus();
                return;
            }
            // The row may be moved to another item, but the typed description must match an
            // existing item.
            Item itm = App.ItemViewModel.GetItemByDescription(itemName);

            if (itm == null)
            {
                MessageBox.Show("That item does not exist.", "Notification", MessageBoxButton.OK);
                item.Focus();
                return;
            }
            // One quantity must be above zero; for example, in 0 and out 4 is accepted.
            if (qtyIn == 0.0 && qtyOut == 0.0)
            {
                MessageBox.Show("Both quantities cannot be zero.", "Notification", MessageBoxButton.OK);
                quantityIn.Focus();
                return;
            }



            int iItemId = itm.Id;
            // Set before the bindings push, since the item box carries a description rather than
            // the id.
            App.TransactionViewModel.ItemId = iItemId;
            // Each bound control sends its current value to the view model now.
            BindingExpression bindingExpression = date.GetBindingExpression(DatePicker.ValueProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = item.GetBindingExpression(AutoCompleteBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = quantityIn.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();
            bindingExpression = quantityOut.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null) bindingExpression.UpdateSource();

            Transaction t = App.TransactionViewModel.SelectedItem;
            // The old item and quantities must be read before the assignments below overwrite them
            // on the same object.
            originalItemId = t.ItemId;
            originalQuantityIn = t.QuantityIn;
            originalQuantityOut = t.QuantityOut;
            t.Date = (DateTime)transactionDate;
            t.ItemId = iItemId;
            t.QuantityIn = qtyIn;
            t.QuantityOut = qtyOut;

            // Example: editing a row of item 3 with in 5 and out 0 into item 7 with in 2 passes t
            // with ItemId 7 and QuantityIn 2, plus the originals 3, 5 and 0.
            App.TransactionViewModel.Update(t, originalItemId,originalQuantityIn,originalQuantityOut);

            MessageBox.Show("Transaction updated", "Notification", MessageBoxButton.OK);
            // The reset reloads the controls from the row that is still selected and now edited.
            resetButton_Click(null, null);
            item.Focus();
            // Reassigning the same row keeps it as the view model's current transaction.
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/TransactionUpdateForm.xaml", System.UriKind.Relative));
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
