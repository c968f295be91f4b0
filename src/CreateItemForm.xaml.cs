/*
 * Page for adding a stock item. It binds to the shared App.ItemViewModel and filters keystrokes in
 * the two numeric boxes through InputValidator.IsDouble. On the add action it checks every field
 * in a fixed order and stops at the first failure, showing a message and focusing the box at
 * fault. Only after all checks and a case-insensitive duplicate-description scan pass does it push
 * the boxes' text into the view model through their bindings, build a new Model.Item from the
 * locally parsed values and hand it to AddItem. The form is then reset and the new item becomes
 * the view model's SelectedItem.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Input;
using System.Windows.Data;

namespace StockManager
{
    public class CreateItemForm : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        /// <summary>
        /// Same object as App.ItemViewModel, so any change made through it is seen by every page
        /// bound to that view model.
        /// </summary>
        private ViewModel.ItemViewModel _ItemViewModel;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.StackPanel TitlePanel;
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        internal System.Windows.Controls.TextBlock PageTitle;
        internal System.Windows.Controls.Grid ContentPanel;
        internal System.Windows.Controls.TextBlock textBlock1;
        internal System.Windows.Controls.TextBox item;
        internal System.Windows.Controls.TextBlock textBlock2;
        internal System.Windows.Controls.TextBlock textBlock3;
        internal System.Windows.Controls.TextBlock textBlock4;
        internal System.Windows.Controls.TextBox openingStock;
        internal System.Windows.Controls.TextBox unitOfMeasurement;
        internal System.Windows.Controls.TextBox reorderLevel;
        internal System.Windows.Controls.Button resetButton;
        private bool _contentLoaded;

        public CreateItemForm()
        {
            InitializeComponent();
            // The page uses the application-wide view model instead of its own, so bound fields
            // start with whatever values that view model holds.
            _ItemViewModel = App.ItemViewModel;                        
            DataContext = _ItemViewModel;
            // Must run after InitializeComponent, because openingStock and reorderLevel stay null
            // until FindName assigns them.
            AddValidationHandlers();
        }

        public void AddValidationHandlers()
        {
            // Passing true registers the handler even for KeyDown events the TextBox has already
            // marked handled, so the filter sees every key.
            openingStock.AddHandler(KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
            reorderLevel.AddHandler(KeyDownEvent, new KeyEventHandler(ValidateDoubleValue), true);
        }

        void ValidateDoubleValue(object sender, KeyEventArgs e)
        {
            // When IsDouble returns false for the key, Handled becomes true and the key is
            // suppressed, so the box only receives keys the validator accepts.
            e.Handled = !InputValidator.IsDouble((sender as TextBox), e.Key);
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            // Reset works on the bound view model, so the text boxes clear through their bindings
            // rather than by direct assignment.
            _ItemViewModel.Reset();
            item.Focus();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();           
        }

        //Adding Item
        private void addButton_Click(object sender, EventArgs e)
        {
            // Each check returns early on failure, so only the first problem is reported per tap,
            // in field order.
            String item1 = item.Text.Trim();

            if (item1.Length == 0)
            {
                MessageBox.Show("Item required", "Notification", MessageBoxButton.OK);
                item.Focus();
                return;
            }

            Double openingStock1 = 0;
            // A blank numeric box counts as zero and is rewritten to show 0, so the later binding
            // update pushes 0 rather than an empty string.
            if (openingStock.Text.Trim().Length == 0)
            {
                openingStock.Text = "0";
                openingStock1 = 0;
            }
            else if (!(Double.TryParse(openingStock.Text.Trim(), out openingStock1)))
            {
                MessageBox.Show("Opening stock should be a number.", "Notification", MessageBoxButton.OK);
                openingStock.Focus();
                return;
            }

            String unitOfMeasurement1 = unitOfMeasurement.Text.Trim();
            if (unitOfMeasurement1.Length == 0)
            {
                MessageBox.Show("Unit of measurement required", "Notification", MessageBoxButton.OK);
                unitOfMeasurement.Focus();
                return;
            }

            Double reorderLevel1 = 0;
            if (reorderLevel.Text.Trim().Length == 0)
            {
                reorderLevel.Text = "0";
                reorderLevel1 = 0;
            }
            else if (!(Double.TryParse(reorderLevel.Text.Trim(), out reorderLevel1)))
            {
                MessageBox.Show("Reorder level should be a number.", "Notification", MessageBoxButton.OK);
                reorderLevel.Focus();
                return;
            }

            // Sign checks come after both parses, so a value such as "-5" parses to -5 and is
            // rejected only once the unit and reorder level have also passed.
            if (openingStock1 < 0)
            {
                MessageBox.Show("Opening stock cannot be negative.", "Notification", MessageBoxButton.OK);
                openingStock.Focus();
                return;
            }

            if (reorderLevel1 < 0)
            {
                MessageBox.Show("Reorder level cannot be negative.", "Notification", MessageBoxButton.OK);
                reorderLevel.Focus();
                return;
            }

            //Checking for item existence
            for (int count = 0; count < App.ItemViewModel.ItemsObservableCollection.Count; count++)
            {
                Model.Item existingItem = App.ItemViewModel.ItemsObservableCollection[count];
                // Both sides are upper-cased and trimmed, so " bolts " and "BOLTS" count as the
                // same item, and any match aborts the add.
                if (existingItem.Description.ToUpper().Trim().Equals(item1.ToUpper().Trim()))
                {
                    MessageBox.Show("This item already exists", "Notification", MessageBoxButton.OK);
                    item.Focus();
                    return;
                }
            }

            // Each box's text reaches its bound source only after all checks pass, so rejected
            // input never lands in the view model.
            BindingExpression bindingExpression = item.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }

            bindingExpression = openingStock.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }

            bindingExpression = unitOfMeasurement.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }

            bindingExpression = reorderLevel.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
            {
                bindingExpression.UpdateSource();
            }

            // The new item is built from the trimmed, parsed locals, not from the view model, so a
            // blank numeric box is stored as 0.
            Model.Item newItem = new Model.Item();
            newItem.Description = item1.Trim();
            newItem.OpeningStock = openingStock1;
            newItem.UnitOfMeasurement = unitOfMeasurement1;
            newItem.ReorderLevel = reorderLevel1;

            App.ItemViewModel.AddItem(newItem);
            MessageBox.Show("Item Added", "Notification", MessageBoxButton.OK);
            // resetButton_Click ignores its arguments, so nulls are passed; it clears the form
            // through the view model.
            this.resetButton_Click(null, null);
            item.Focus();
            //Selecting item in the UI
            App.ItemViewModel.SelectedItem = newItem;


        }

        /// <summary>
        /// The _contentLoaded flag makes repeat calls return at once, so the XAML is loaded and the
        /// named elements looked up only once; FindName has to follow LoadComponent because the
        /// elements exist only after it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/CreateItemForm.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.item = ((System.Windows.Controls.TextBox)(this.FindName("item")));
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock2")));
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock3")));
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock4")));
            this.openingStock = ((System.Windows.Controls.TextBox)(this.FindName("openingStock")));
            this.unitOfMeasurement = ((System.Windows.Controls.TextBox)(this.FindName("unitOfMeasurement")));
            this.reorderLevel = ((System.Windows.Controls.TextBox)(this.FindName("reorderLevel")));
            this.resetButton = ((System.Windows.Controls.Button)(this.FindName("resetButton")));
        }
    }
}
