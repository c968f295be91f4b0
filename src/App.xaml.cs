using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using StockManager.ViewModel;
using StockManager.Model;
using System.IO.IsolatedStorage;


namespace StockManager
{
    public partial class App : Application
    {
        private bool _contentLoaded;

        /// <summary>
        /// Set elsewhere at sign-in; cleared to null when the user leaves the options page.
        /// </summary>
        public static string Username { get; set; }

        // View Model
        private static ViewModel.ViewModel _viewModel = null;
        /// <summary>
        /// The view models are static so every page shares one instance, created once in the App
        /// constructor.
        /// </summary>
        public static ViewModel.ViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        private static ItemViewModel _ItemViewModel = null;
        public static ItemViewModel ItemViewModel
        {
            get
            {
                return _ItemViewModel;
            }
        }

        private static UserViewModel _UserViewModel = null;
        public static UserViewModel UserViewModel
        {
            get
            {
                return _UserViewModel;
            }
        }

        private static TransactionViewModel _TransactionViewModel = null;
        public static TransactionViewModel TransactionViewModel
        {
            get
            {
                return _TransactionViewModel;
            }
        }

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }


        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Disable the application idle detection by setting the UserIdleDetectionMode property of the
                // application's PhoneApplicationService object to Disabled.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            // The local database must exist before any view model loads from it, so this runs
            // before they are created.
            using (StockManagerDataContext db = new StockManagerDataContext(StockManagerDataContext.connectionString))
            {
                if (db.DatabaseExists() == false)
                {
                    db.CreateDatabase();
                }
            }

            // Create the view model      
            _viewModel = new ViewModel.ViewModel(StockManagerDataContext.connectionString);
            // The item view model is created first; later steps and pages read App.ItemViewModel
            // and expect it already set.
            _ItemViewModel = new ItemViewModel();
            _UserViewModel = new UserViewModel();
            _TransactionViewModel = new TransactionViewModel();

            // All three collections are filled at startup; launch-time navigation below reads the
            // user count and needs it loaded.
            _ItemViewModel.LoadItemsFromDatabase();
            _UserViewModel.LoadUsersFromDatabase();
            _TransactionViewModel.LoadTransactionsFromDatabase();
        }

        /// <summary>
        /// With no stored users the first screen is user creation, otherwise the login form; there
        /// is no path that skips both.
        /// </summary>
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // controls user access, first user must be created
            if (_UserViewModel.UsersObservableCollection.Count == 0)
            {
                ((App)App.Current).RootFrame.Navigate(new Uri("/CreateUserForm.xaml", UriKind.Relative));
            }
            else
            {
                ((App)App.Current).RootFrame.Navigate(new Uri("/LoginForm.xaml", UriKind.Relative)); 
            }
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {            
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Message and stack trace are only shown under a debugger; otherwise the exception
            // stays unhandled and the platform ends the app.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger.
                MessageBox.Show(e.ExceptionObject.Message);
                MessageBox.Show(e.ExceptionObject.StackTrace);
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // The constructor calls this once; the flag keeps a second call from creating another
            // frame.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is only set after the first navigation, so the splash screen stays until
            // a page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/StockManager;component/App.xaml", System.UriKind.Relative));
        }
    }
}
