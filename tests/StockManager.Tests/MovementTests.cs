/*
 * Movement tests build on WithSoapAndBread. They enter stock in and out through the add form with
 * the Move script, then check the movement list, the item totals, the stock statement, the reorder
 * list, the item ledger and the closing of transactions. Most end with Restarted, which calls
 * Start, logs in again and shows a page, so the numbers checked are read after a new login. The
 * movement limit is reached by swapping in an ItemTests.Filled list.
 */
using System.Windows.Controls;
using StockManager.Model;
using Xunit;

namespace StockManager.Tests
{
    public class MovementTests
    {
        /// <summary>
        /// Soap (opening 10) and Bread (opening 0), on TransactionsViewPage.
        /// </summary>
        private static Phone WithItems()
        {
            Phone phone = ItemTests.WithSoapAndBread();
            phone.Run("tap stockInOutOption");
            return phone;
        }

        /// <summary>
        /// The date picker named date is set, then the item and both quantities are typed; an empty
        /// quantity argument types an empty field, and back returns to the movement list.
        /// </summary>
        private static string[] Move(string date, string item, string quantityIn, string quantityOut)
        {
            return new[] { "tap add", "date date " + date, "type item " + item, "type quantityIn " + quantityIn, "type quantityOut " + quantityOut, "tap add", "back" };
        }

        private static string Restarted(Phone phone, string option)
        {
            phone.Start();
            phone.Run(Phone.Login);
            return phone.Run("tap " + option, "show");
        }

        [Fact]
        public void StockInOutListsMovementsNewestFirstAndRefusesAtFiftyThousand()
        {
            Phone phone = WithItems();
            phone.Run(Move("2026-01-01", "Soap", "5", "0"));
            string shown = phone.Run(Move("2026-02-01", "Bread", "0", "1")) + phone.Run("show");
            // The newest date comes first, and dates show month first: 2026-02-01 reads
            // 02/01/2026.
            Assert.Contains("0: 02/01/2026 | Bread | 0 | 1 | [edit] | [delete]", shown);
            Assert.Contains("1: 01/01/2026 | Soap | 5 | 0 | [edit] | [delete]", shown);

            // 49999 movements still open the form; 50000 gives the message and no form.
            App.TransactionViewModel.TransactionsObservableCollection = new ItemTests.Filled<Transaction>(49999);
            Assert.Contains("== TransactionAddForm ==", phone.Run("tap add", "back"));
            App.TransactionViewModel.TransactionsObservableCollection = new ItemTests.Filled<Transaction>(50000);
            shown = phone.Run("tap add");
            Assert.Contains("More that 50000 transactions cannot be maintained", shown);
            Assert.DoesNotContain("TransactionAddForm", shown);
        }

        [Fact]
        public void AddMovementRefusesBadInputThenMovesTheItemTotals()
        {
            Phone phone = WithItems();
            phone.Run("tap add");
            Assert.Contains("Item required", phone.Run("tap add"));
            // Typing 5x leaves 5 in the field.
            Assert.Contains("quantityIn: 5\n", phone.Run("type quantityIn 5x", "show").Replace("\r", ""));
            Assert.Contains("Quantity in should be a number.", phone.Run("type item Soap", "type quantityIn 5%", "tap add"));
            Assert.Contains("Quantity out should be a number.", phone.Run("type quantityIn 5", "type quantityOut 1%", "tap add"));
            ((TextBox)Phone.Page.FindName("quantityIn")).Text = "-5";
            // Negative quantities are written straight to the TextBox, so they reach the add-time
            // checks.
            Assert.Contains("Quantity in cannot be negative.", phone.Run("type quantityOut 1", "tap add"));
            ((TextBox)Phone.Page.FindName("quantityOut")).Text = "-1";
            Assert.Contains("Quantity out cannot be negative.", phone.Run("type quantityIn 5", "tap add"));
            // Milk is not an item, while soap in lower case is then accepted as Soap.
            Assert.Contains("That item does not exist.", phone.Run("type item Milk", "type quantityOut 3", "tap add"));
            // type quantityOut with no value empties the field, so in 0 and out empty count as
            // both zero.
            Assert.Contains("Both quantities cannot be zero.", phone.Run("type item soap", "type quantityIn 0", "type quantityOut", "tap add"));

            // Soap: 10 + 5 in − 3 out = 12, seen in the item list and, after Restarted, as the
            // statement row 10 | 5 | 3 | 12; the add also empties the item field.
            string shown = phone.Run("type quantityIn 5", "type quantityOut 3", "tap add", "show").Replace("\r", "");
            Assert.Contains("Transaction Added", shown);
            Assert.Contains("item: \n", shown);
            Assert.Contains("1: Soap | 12 | pcs |", phone.Run("back", "back", "tap viewItemsOption", "show"));
            Assert.Contains("1: Soap | pcs | 10 | 5 | 3 | 12", Restarted(phone, "stockStatementOption"));
        }

        [Fact]
        public void EditMovementShowsResetsAndMovesTheTotalsToTheNewItem()
        {
            Phone phone = WithItems();
            phone.Run(Move("2026-01-01", "Soap", "5", "3"));
            // Reset puts back the stored date, item and quantities, and the form shows the date as
            // 2026-01-01.
            string shown = phone.Run("tap itemsListBox 0 edit", "type quantityIn 9", "type item Bread", "tap resetButton", "show").Replace("\r", "");
            Assert.Contains("date: 2026-01-01\n", shown);
            Assert.Contains("item: Soap\n", shown);
            Assert.Contains("quantityIn: 5\n", shown);
            Assert.Contains("quantityOut: 3\n", shown);

            // Moving the entry to Bread with 8 in gives Bread 0 + 8 − 3 = 5, and Soap goes back to
            // 10 with nothing in or out.
            Assert.Contains("Transaction updated", phone.Run("type item Bread", "type quantityIn 8", "tap edit"));
            Assert.Contains("0: 01/01/2026 | Bread | 8 | 3 | [edit] | [delete]", phone.Run("back", "show"));
            shown = Restarted(phone, "stockStatementOption");
            Assert.Contains("0: Bread | loaf | 0 | 8 | 3 | 5", shown);
            Assert.Contains("1: Soap | pcs | 10 | 0 | 0 | 10", shown);
        }

        [Fact]
        public void DeleteMovementAsksThenTakesItsQuantitiesOff()
        {
            Phone phone = WithItems();
            phone.Run(Move("2026-01-01", "Soap", "5", "0"));
            phone.Run(Move("2026-01-02", "Soap", "0", "2"));
            // Row 0 is the newer entry with 2 out; deleting it leaves the 5 in, so Soap ends at 10
            // + 5 = 15.
            Assert.Contains("itemsListBox: 2 rows", phone.Run("tap itemsListBox 0 delete", "cancel", "show"));
            string shown = phone.Run("tap itemsListBox 0 delete", "ok", "show");
            Assert.Contains("itemsListBox: 1 rows", shown);
            Assert.Contains("0: 01/01/2026 | Soap | 5 | 0 |", shown);
            Assert.Contains("1: Soap | pcs | 10 | 5 | 0 | 15", Restarted(phone, "stockStatementOption"));
        }

        [Fact]
        public void DeleteAllTransactionsPutsEveryTotalBackToZero()
        {
            Phone phone = WithItems();
            phone.Run("back");
            Assert.Contains("No transactions to delete", phone.Run("tap deleteAllTransactionsOption"));
            phone.Run("tap stockInOutOption");
            phone.Run(Move("2026-01-01", "Soap", "5", "1"));
            phone.Run(Move("2026-01-02", "Bread", "4", "0"));
            // Cancel keeps both movements; after ok, every in and out is 0 and each item is left
            // at its opening stock.
            phone.Run("back", "tap deleteAllTransactionsOption", "cancel");
            Assert.Equal(2, App.TransactionViewModel.TransactionsObservableCollection.Count);
            Assert.Contains("All transactions deleted.", phone.Run("tap deleteAllTransactionsOption", "ok"));

            string shown = Restarted(phone, "stockStatementOption");
            Assert.Contains("0: Bread | loaf | 0 | 0 | 0 | 0", shown);
            Assert.Contains("1: Soap | pcs | 10 | 0 | 0 | 10", shown);
            Assert.Contains("No transactions to delete", phone.Run("back", "tap deleteAllTransactionsOption"));
        }

        [Fact]
        public void ReorderListHoldsTheItemsAtOrBelowTheirLevel()
        {
            Phone phone = WithItems();
            phone.Run("back", "tap itemOption", "type item Milk", "type openingStock 9", "type unitOfMeasurement l", "type reorderLevel 4", "tap add", "back", "tap stockInOutOption");
            phone.Run(Move("2026-01-01", "Soap", "0", "9"));
            phone.Run(Move("2026-01-01", "Milk", "0", "4"));
            // Soap at 10 − 9 = 1 is at or below its level of 2, and Bread at 0 is at its level of
            // 0, so both are listed; Milk at 9 − 4 = 5 is above its level of 4 and is not.
            string shown = phone.Run("back", "tap reorderListOption", "show");
            Assert.Contains("itemsListBox: 2 rows", shown);
            Assert.Contains("0: Bread | 0 | 0 | loaf", shown);
            Assert.Contains("1: Soap | 1 | 2 | pcs", shown);
        }

        [Fact]
        public void ItemLedgerRunsTheBalanceOnFromOpeningStock()
        {
            Phone phone = WithItems();
            // Entries are made out of date order; the ledger sorts them by date, and the two 02/01
            // entries keep the order they were added in.
            phone.Run(Move("2026-02-01", "Soap", "0", "3"));
            phone.Run(Move("2026-01-01", "Soap", "5", "0"));
            phone.Run(Move("2026-01-15", "Bread", "7", "0"));
            phone.Run(Move("2026-02-01", "Soap", "4", "0"));
            phone.Run("back", "tap itemLedgerOption");
            Assert.Contains("Item not specified", phone.Run("tap generateButton"));
            Assert.Contains("Invalid item", phone.Run("type item Milk", "tap generateButton"));

            string shown = phone.Run("type item soap", "tap generateButton", "show");
            Assert.Contains("ledgerListBox: 4 rows", shown);
            // Each row runs on from the balance before it: 10, then 10 + 5 = 15, then 15 − 3 = 12,
            // then 12 + 4 = 16.
            Assert.Contains("0: Op.Stk | 0 | 10 | 0 | 10", shown);
            Assert.Contains("1: 01/01/2026 | 10 | 5 | 0 | 15", shown);
            Assert.Contains("2: 02/01/2026 | 15 | 0 | 3 | 12", shown);
            Assert.Contains("3: 02/01/2026 | 12 | 4 | 0 | 16", shown);
            // Typing another item empties the ledger until generate is tapped again.
            Assert.Contains("ledgerListBox: 0 rows", phone.Run("type item Bread", "show"));
        }

        [Fact]
        public void CloseTransactionsCarriesStockInHandIntoOpeningStock()
        {
            Phone phone = WithItems();
            // With no movements, closing refuses at once.
            Assert.Contains("No transactions to close", phone.Run("back", "tap closeTransactions"));
            phone.Run("tap stockInOutOption");
            phone.Run(Move("2026-01-01", "Soap", "5", "3"));
            phone.Run("back", "tap closeTransactions");
            // Cancel leaves the statement at 10 | 5 | 3 | 12.
            Assert.Contains("1: Soap | pcs | 10 | 5 | 3 | 12", phone.Run("tap closeButton", "cancel", "back", "tap stockStatementOption", "show"));

            // After ok, the 12 in hand becomes Soap's opening stock, in and out go to 0, Bread
            // stays at 0, and the movement list is empty.
            Assert.Contains("All transactions cleared and stock updated.", phone.Run("back", "tap closeTransactions", "tap closeButton", "ok"));
            string shown = Restarted(phone, "stockStatementOption");
            Assert.Contains("1: Soap | pcs | 12 | 0 | 0 | 12", shown);
            Assert.Contains("0: Bread | loaf | 0 | 0 | 0 | 0", shown);
            Assert.Contains("itemsListBox: 0 rows", phone.Run("back", "tap stockInOutOption", "show"));
        }
    }
}
