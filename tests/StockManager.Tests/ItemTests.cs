/*
 * Each test drives the app like a user, passing scripts of commands such as tap, type, show, back,
 * ok and cancel to the Phone helper and checking the text that Run returns. Several tests then
 * call Start and log in again, so their last checks run after a new login. Filled swaps in a list
 * of a set length so the item limit can be reached without typing two thousand items.
 */
using System.Windows.Controls;
using StockManager.Model;
using Xunit;

namespace StockManager.Tests
{
    public class ItemTests
    {
        /// <summary>
        /// Types all four fields, so Soap gets opening stock 10 and reorder level 2; the final back
        /// leaves the form.
        /// </summary>
        public static readonly string[] AddSoap = { "tap itemOption", "type item Soap", "type openingStock 10", "type unitOfMeasurement pcs", "type reorderLevel 2", "tap add", "back" };

        /// <summary>
        /// Signed in with Soap (opening 10, reorder level 2) and Bread (opening 0), on OptionsPage.
        /// </summary>
        internal static Phone WithSoapAndBread()
        {
            Phone phone = Phone.SignedIn();
            phone.Run(AddSoap);
            // Bread gets no opening stock or reorder level typed, and the lists later show both as
            // 0.
            phone.Run("tap itemOption", "type item Bread", "type unitOfMeasurement loaf", "tap add", "back");
            return phone;
        }

        /// <summary>
        /// A list of the given length whose rows are not stored, to reach the list limits quickly.
        /// </summary>
        internal sealed class Filled<T> : SortedObservableCollection<T> where T : System.IComparable, new()
        {
            /// <summary>
            /// Rows go straight into Items rather than through Add, as blank T values from the
            /// parameterless constructor, so Filled&lt;Item&gt;(2000) has Count 2000.
            /// </summary>
            public Filled(int count) : base(new T[0])
            {
                for (int i = 0; i < count; i++)
                    Items.Add(new T());
            }
        }

        [Fact]
        public void CreateItemRefusesBadInputThenAddsAndClears()
        {
            Phone phone = Phone.SignedIn();
            phone.Run("tap itemOption");
            // With every field empty, the item is reported; once the item is typed, the missing
            // unit is reported.
            Assert.Contains("Item required", phone.Run("tap add"));
            Assert.Contains("Unit of measurement required", phone.Run("type item Soap", "tap add"));

            // Typing 1a2b leaves 12 and typing x leaves the field empty; Replace drops carriage
            // returns so the checks hold on either line ending.
            string shown = phone.Run("type openingStock 1a2b", "type reorderLevel x", "show");
            Assert.Contains("openingStock: 12\n", shown.Replace("\r", ""));
            Assert.Contains("reorderLevel: \n", shown.Replace("\r", ""));

            // 5% gets through typing but is refused at add time as not a number.
            Assert.Contains("Opening stock should be a number.", phone.Run("type openingStock 5%", "type unitOfMeasurement pcs", "tap add"));
            ((TextBox)Phone.Page.FindName("openingStock")).Text = "-5";
            // Negative values are written to the TextBox directly rather than typed, so they reach
            // the add-time checks.
            Assert.Contains("Opening stock cannot be negative.", phone.Run("tap add"));
            ((TextBox)Phone.Page.FindName("reorderLevel")).Text = "-1";
            // Opening stock is set back to 12, so the reorder level check is the one that fails.
            Assert.Contains("Reorder level cannot be negative.", phone.Run("type openingStock 12", "tap add"));

            shown = phone.Run("type reorderLevel 3", "tap add", "show");
            Assert.Contains("Item Added", shown);
            Assert.Contains("item: \n", shown.Replace("\r", ""));
            // SOAP with a trailing space is refused, so the duplicate check ignores case and that
            // space.
            Assert.Contains("This item already exists", phone.Run("type item SOAP ", "type unitOfMeasurement pcs", "tap add"));

            phone.Start();
            phone.Run(Phone.Login);
            // Soap shows the opening stock of 12 from the form, after Start and a new login.
            Assert.Contains("0: Soap | 12 | pcs |", phone.Run("tap viewItemsOption", "show"));
        }

        [Fact]
        public void ItemsViewAddsThroughTheFormAndRefusesAtTwoThousandItems()
        {
            Phone phone = WithSoapAndBread();
            phone.Run("tap viewItemsOption", "tap add");
            Assert.Contains("Item Added", phone.Run("type item Apple", "type openingStock 1", "type unitOfMeasurement kg", "tap add"));
            string shown = phone.Run("tap cancel", "show");
            Assert.Contains("0: Apple | 1 | kg |", shown);
            Assert.Contains("1: Bread | 0 | loaf |", shown);
            Assert.Contains("2: Soap | 10 | pcs |", shown);

            // With 1999 items the form opens; with 2000 the message shows instead and no form
            // appears.
            App.ItemViewModel.ItemsObservableCollection = new Filled<Item>(1999);
            Assert.Contains("== CreateItemForm ==", phone.Run("tap add", "back"));
            App.ItemViewModel.ItemsObservableCollection = new Filled<Item>(2000);
            shown = phone.Run("tap add");
            Assert.Contains("Stock of more than 2000 Items cannot be maintained", shown);
            Assert.DoesNotContain("CreateItemForm", shown);
        }

        [Fact]
        public void EditItemShowsResetsAndStoresTheChange()
        {
            Phone phone = WithSoapAndBread();
            // Row 1 is Soap, since Bread sorts ahead of it.
            string shown = phone.Run("tap viewItemsOption", "tap itemsListBox 1 edit", "show").Replace("\r", "");
            Assert.Contains("item: Soap\n", shown);
            Assert.Contains("openingStock: 10\n", shown);
            Assert.Contains("unitOfMeasurement: pcs\n", shown);
            Assert.Contains("reorderLevel: 2\n", shown);

            // Reset puts back the stored values, dropping Milk and 7.
            shown = phone.Run("type item Milk", "type openingStock 7", "tap resetButton", "show").Replace("\r", "");
            Assert.Contains("item: Soap\n", shown);
            Assert.Contains("openingStock: 10\n", shown);
            // Renaming to bread clashes with the other item whatever the case, but SOAP, a case
            // change of the item itself, is accepted, and update returns to the list.
            Assert.Contains("This item already exists", phone.Run("type item bread", "tap update"));
            Assert.Contains("== ItemsViewPage ==", phone.Run("type item SOAP", "type openingStock 14", "tap update"));

            phone.Start();
            phone.Run(Phone.Login);
            Assert.Contains("1: SOAP | 14 | pcs |", phone.Run("tap viewItemsOption", "show"));
        }

        [Fact]
        public void DeleteItemIsRefusedWhileMovementsNameItAndAsksFirst()
        {
            Phone phone = WithSoapAndBread();
            phone.Run("tap stockInOutOption", "tap add", "type item soap", "type quantityIn 1", "tap add", "back", "back");

            phone.Run("tap viewItemsOption");
            // Row 1, Soap, has a movement and is refused; row 0, Bread, has none, so cancel keeps
            // it and ok removes it.
            Assert.Contains("Item cannot be deleted, transaction exists", phone.Run("tap itemsListBox 1 delete"));
            Assert.Contains("itemsListBox: 2 rows", phone.Run("tap itemsListBox 0 delete", "cancel", "show"));
            Assert.Contains("itemsListBox: 1 rows", phone.Run("tap itemsListBox 0 delete", "ok", "show"));

            phone.Start();
            phone.Run(Phone.Login);
            string shown = phone.Run("tap viewItemsOption", "show");
            Assert.Contains("itemsListBox: 1 rows", shown);
            Assert.Contains("0: Soap |", shown);
        }

        [Fact]
        public void DeleteAllItemsNeedsItemsAndNoMovements()
        {
            Phone phone = Phone.SignedIn();
            // On an empty list the option refuses at once; after a movement it refuses until all
            // transactions are deleted.
            Assert.Contains("No items to delete", phone.Run("tap deleteAllItemsOption"));
            phone.Run(AddSoap);
            phone.Run("tap stockInOutOption", "tap add", "type item Soap", "type quantityOut 1", "tap add", "back", "back");
            Assert.Contains("Cannot delete item because transactions exists", phone.Run("tap deleteAllItemsOption"));

            phone.Run("tap deleteAllTransactionsOption", "ok");
            Assert.Contains("itemsListBox: 1 rows", phone.Run("tap deleteAllItemsOption", "cancel", "tap viewItemsOption", "show", "back"));
            Assert.Contains("All items deleted.", phone.Run("tap deleteAllItemsOption", "ok"));

            phone.Start();
            phone.Run(Phone.Login);
            Assert.Contains("itemsListBox: 0 rows", phone.Run("tap viewItemsOption", "show"));
        }
    }
}
