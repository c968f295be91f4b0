using System;
using System.IO;
using System.Windows;
using Microsoft.Phone.Controls;
using StockManager;
using StockManager.Model;
using Xunit;

// App and the host are static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StockManager.Tests
{
    /// <summary>
    /// Starts the example's program on a database of its own and feeds it typed lines, as a user at
    /// the example would; each call returns what the program printed.
    /// </summary>
    internal sealed class Phone
    {
        public static readonly string[] Login = { "type username ann", "type password pw", "tap loginButton" };

        private Program program;

        public Phone()
        {
            StockManagerDataContext.connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf");
        }

        /// <summary>
        /// A phone whose user ann (password pw) is stored and signed in, on OptionsPage.
        /// </summary>
        public static Phone SignedIn()
        {
            Phone phone = new Phone();
            phone.Start();
            phone.Run("type username ann", "type password pw", "type password2 pw", "tap createButton");
            phone.Run(Login);
            return phone;
        }

        /// <summary>
        /// Starts the app anew on the same database.
        /// </summary>
        public string Start()
        {
            return Capture(() => program = new Program());
        }

        public string Run(params string[] lines)
        {
            Console.SetIn(new StringReader(string.Join("\n", lines)));
            return Capture(program.Run);
        }

        public static PhoneApplicationPage Page
        {
            get { return (PhoneApplicationPage)((App)Application.Current).RootFrame.Content; }
        }

        private static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
