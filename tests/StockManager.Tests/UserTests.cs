/*
 * Signs a user in through Phone.SignedIn and checks login, sign-out, the options menu, password
 * change and the sample data. Field values typed in one Run persist into the next, so later steps
 * retype only what they change. Start rebuilds the program on the same database, which shows which
 * results outlast a restart.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace StockManager.Tests
{
    public class UserTests
    {
        [Fact]
        public void LoginNamesTheMissingFieldAndTakesTheUsernameInAnyCase()
        {
            Phone phone = Phone.SignedIn();
            phone.Run("tap exitOption");
            Assert.Contains("Username required", phone.Run("tap loginButton"));
            Assert.Contains("Password required", phone.Run("type username ann", "tap loginButton"));
            Assert.Contains("Invalid Username/Password", phone.Run("type password PW", "tap loginButton"));
            Assert.Contains("Invalid Username/Password", phone.Run("type username bob", "type password pw", "tap loginButton"));
            Assert.Contains("== OptionsPage ==", phone.Run("type username ANN", "type password pw", "tap loginButton"));

            // A row stored before passwords were hashed holds plain text.
            App.ViewModel.StockManagerDatabase.Users.InsertOnSubmit(new Model.User { Username = "old", Password = "plain" });
            App.ViewModel.StockManagerDatabase.SubmitChanges();
            // Restarts on the same database so the plain-text row inserted above is in place
            // before that login is tried.
            phone.Start();
            Assert.Contains("== OptionsPage ==", phone.Run("type username old", "type password plain", "tap loginButton"));
        }

        [Fact]
        public void SignOutFromTheEntryOrTheAppBarReturnsToLogin()
        {
            Phone phone = Phone.SignedIn();
            Assert.Contains("== LoginForm ==", phone.Run("tap exitOption"));
            phone.Run(Phone.Login);
            Assert.Contains("== LoginForm ==", phone.Run("tap sign out"));
            Assert.Null(App.Username);
        }

        [Fact]
        public void OptionsOpenTheirPagesAndTheReportsNeedItems()
        {
            Phone phone = Phone.SignedIn();
            string shown = phone.Run("tap stockInOutOption", "tap stockStatementOption", "tap reorderListOption", "tap itemLedgerOption", "tap closeTransactions");
            // Each of the five report options prints this message once, and no page header appears
            // in the output, so none of them opened a page.
            Assert.Equal(5, Regex.Matches(shown, "Item master is empty.").Count);
            Assert.DoesNotContain("==", shown);

            // Each run ends with back, and the next run relies on that to tap from the options
            // page again.
            Assert.Contains("== CreateItemForm ==", phone.Run("tap itemOption", "back"));
            Assert.Contains("== UpdateUserForm ==", phone.Run("tap updatePasswordOption", "back"));
            Assert.Contains("== ItemsViewPage ==", phone.Run("tap viewItemsOption", "back"));
            Assert.Contains("== About ==", phone.Run("tap aboutOption", "back"));
        }

        [Fact]
        public void ChangePasswordRefusesThenKeepsTheNewPassword()
        {
            Phone phone = Phone.SignedIn();
            phone.Run("tap updatePasswordOption");
            Assert.Contains("Current username required", phone.Run("tap updateUserButton"));
            Assert.Contains("Current password required", phone.Run("type username ann", "tap updateUserButton"));
            Assert.Contains("New password required", phone.Run("type password pw", "tap updateUserButton"));
            Assert.Contains("Password not confirmed correctly", phone.Run("type newPassword new", "type reenterPassword neu", "tap updateUserButton"));
            // newPassword still holds "new" from the previous run, so retyping reenterPassword as
            // "new" makes the pair match; only the wrong current password remains to be refused.
            Assert.Contains("Invalid Username/Password", phone.Run("type password bad", "type reenterPassword new", "tap updateUserButton"));
            Assert.Contains("Invalid Username/Password", phone.Run("type password PW", "type newPassword new", "type reenterPassword new", "tap updateUserButton"));

            string shown = phone.Run("type password pw", "type newPassword new", "type reenterPassword new", "tap updateUserButton");
            Assert.Contains("Password updated successfully.", shown);
            Assert.Contains("== OptionsPage ==", shown);

            phone.Run("tap exitOption");
            // The old password now fails, both in this session and after the restart below, so the
            // change was stored in the database.
            Assert.Contains("Invalid Username/Password", phone.Run(Phone.Login));
            phone.Start();
            Assert.Contains("Invalid Username/Password", phone.Run(Phone.Login));
            Assert.Contains("== OptionsPage ==", phone.Run("type username ann", "type password new", "tap loginButton"));
            Assert.NotEqual("new", App.ViewModel.StockManagerDatabase.Users.Single().Password);
        }

        [Fact]
        public void SampleDataStoresTwoUsersAndTwentySixItems()
        {
            Phone phone = new Phone();
            phone.Start();
            // Called directly after Start, which has set up the app's database; the next Start
            // reopens it and shows the login form because users now exist.
            Model.DataPopulator.PopulateUser();
            Model.DataPopulator.PopulateItem();

            Assert.Contains("== LoginForm ==", phone.Start());
            Assert.Contains("== OptionsPage ==", phone.Run("type username bbb", "type password bbb", "tap loginButton"));
            phone.Run("tap exitOption");
            string shown = phone.Run("type username aaa", "type password aaa", "tap loginButton", "tap viewItemsOption", "show");
            Assert.Contains("itemsListBox: 26 rows", shown);
            // Rows 0 and 25 are the first and last of the 26 listed items.
            Assert.Contains("0: AAAA | 11 | AA |", shown);
            Assert.Contains("25: ZZZZ | 36 | ZZ |", shown);
            Assert.Equal(4, App.ItemViewModel.ItemsObservableCollection.First().ReorderLevel);
        }
    }
}
