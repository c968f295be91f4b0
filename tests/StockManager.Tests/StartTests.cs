/*
 * Runs the first-start flow on a fresh Phone, which has its own temporary database: Start prints
 * the opening page, and each Run feeds typed commands and returns everything printed, which the
 * asserts search for page headers and messages.
 */
using System.Linq;
using Xunit;

namespace StockManager.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensOnUserCreationUntilAUserIsStored()
        {
            Phone phone = new Phone();
            Assert.Contains("== CreateUserForm ==", phone.Start());
            Assert.Contains("== LoginForm ==", phone.Run("type username ann", "type password pw", "type password2 pw", "tap createButton"));

            string restart = phone.Start();
            Assert.Contains("== LoginForm ==", restart);
            Assert.DoesNotContain("CreateUserForm", restart);
            // Single throws unless exactly one user row exists, so one create must store one row,
            // and its Password must differ from the typed text.
            Assert.NotEqual("pw", App.ViewModel.StockManagerDatabase.Users.Single().Password);
        }

        [Fact]
        public void FirstUserNeedsANameAndTheSamePasswordTwice()
        {
            Phone phone = new Phone();
            phone.Start();
            Assert.Contains("Username required", phone.Run("tap createButton"));
            Assert.Contains("Password required", phone.Run("type username ann", "tap createButton"));

            string shown = phone.Run("type password pw1", "type password2 pw2", "tap createButton", "show");
            Assert.Contains("Retype password correctly", shown);
            // Removing carriage returns makes the match independent of line endings; nothing after
            // the label means the refused create left the password field empty.
            Assert.Contains("password: \n", shown.Replace("\r", ""));
            Assert.DoesNotContain("LoginForm", shown);

            Assert.Contains("== LoginForm ==", phone.Run("type password pw1", "type password2 pw1", "tap createButton"));
            Assert.Contains("== OptionsPage ==", phone.Run("type username ann", "type password pw1", "tap loginButton"));
        }
    }
}
