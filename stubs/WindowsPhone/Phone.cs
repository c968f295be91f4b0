// Stand-in for the Windows Phone page, frame and toolkit controls (Microsoft.Phone.Controls) and the
// navigation types (System.Windows.Navigation). The frame keeps the shown page and a back stack of
// page instances; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        public ApplicationBar ApplicationBar { get; set; }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        private readonly NavigationService navigationService;

        public PhoneApplicationFrame()
        {
            navigationService = new NavigationService(this);
        }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Makes the page that "/X.xaml" names by its x:Class and shows it; the current page goes on
        /// the back stack.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Type type = XamlLoader.PageType(Application.Current.GetType().Assembly, source.OriginalString.TrimStart('/'));
            if (type == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source, new InvalidOperationException("No XAML for " + source)));
                return false;
            }
            PhoneApplicationPage page;
            try
            {
                page = (PhoneApplicationPage)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (Content is PhoneApplicationPage)
            {
                backStack.Push((PhoneApplicationPage)Content);
            }
            // Here the page is shown and Navigated is raised before Navigate returns, whereas
            // Windows Phone navigates asynchronously and raises Navigated later.
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("There is no page to go back to.");
            Show(backStack.Pop(), null);
        }

        /// <summary>
        /// Returns nothing here, unlike Windows Phone, where RemoveBackEntry returns the removed
        /// JournalEntry.
        /// </summary>
        public void RemoveBackEntry()
        {
            backStack.Pop();
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = navigationService;
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs(page, source));
            page.RaiseLoaded();
        }
    }

    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("Text");

        public string Text { get; set; } = "";

        public IEnumerable ItemsSource { get; set; }

        public event RoutedPropertyChangedEventHandler<bool> DropDownClosed;

        internal void RaiseDropDownClosed()
        {
            DropDownClosed?.Invoke(this, new RoutedPropertyChangedEventArgs<bool>(true, false));
        }
    }

    public class DatePicker : Control
    {
        public static readonly DependencyProperty ValueProperty = new DependencyProperty("Value");

        public DateTime? Value { get; set; }
    }
}

namespace System.Windows.Navigation
{
    using Microsoft.Phone.Controls;

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack
        {
            get { return frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }

        public void RemoveBackEntry()
        {
            frame.RemoveBackEntry();
        }
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
}
