// Host-side input for the stand-in of the Windows Phone host: what a user's keys and taps do to the
// app's elements, for the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhoneHost
{
    public static class HostInput
    {
        /// <summary>
        /// Replaces the box's text key by key: each key goes to the KeyDown handlers first and is
        /// entered only if none handled it. An AutoCompleteBox then closes its drop-down.
        /// </summary>
        public static void Type(Control box, string text)
        {
            SetText(box, "");
            foreach (char c in text)
            {
                KeyEventArgs e = new KeyEventArgs(KeyOf(c));
                box.RaiseKeyDown(e);
                if (!e.Handled)
                    SetText(box, GetText(box) + c);
            }
            if (box is AutoCompleteBox)
                ((AutoCompleteBox)box).RaiseDropDownClosed();
        }

        private static string GetText(Control box)
        {
            if (box is TextBox)
                return ((TextBox)box).Text;
            if (box is PasswordBox)
                return ((PasswordBox)box).Password;
            if (box is AutoCompleteBox)
                return ((AutoCompleteBox)box).Text;
            throw new ArgumentException(box.Name + " takes no text");
        }

        private static void SetText(Control box, string text)
        {
            if (box is TextBox)
                ((TextBox)box).Text = text;
            else if (box is PasswordBox)
                ((PasswordBox)box).Password = text;
            else if (box is AutoCompleteBox)
                ((AutoCompleteBox)box).Text = text;
            else
                throw new ArgumentException(box.Name + " takes no text");
        }

        private static Key KeyOf(char c)
        {
            char upper = char.ToUpperInvariant(c);
            if (c >= '0' && c <= '9')
                return Key.D0 + (c - '0');
            if (upper >= 'A' && upper <= 'Z')
                return Key.A + (upper - 'A');
            switch (c)
            {
                case ' ': return Key.Space;
                case '.': return Key.Decimal;
                case '-': return Key.Subtract;
                case '+': return Key.Add;
                case '/': return Key.Divide;
                case '*': return Key.Multiply;
                default: return Key.Unknown;
            }
        }

        /// <summary>
        /// A Button's Click, or any other element's Tap.
        /// </summary>
        public static void Tap(UIElement element)
        {
            if (element is Button)
                ((Button)element).RaiseClick();
            else
                element.RaiseTap();
        }

        /// <summary>
        /// Clicks the page's app-bar button with that text; false where there is none.
        /// </summary>
        public static bool TapAppBar(PhoneApplicationPage page, string text)
        {
            ApplicationBarIconButton button = page.ApplicationBar == null ? null : page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == text);
            if (button == null)
                return false;
            button.RaiseClick();
            return true;
        }

        /// <summary>
        /// Row N of the list, made from its ItemTemplate with that row's item as DataContext.
        /// </summary>
        public static FrameworkElement Row(ListBox list, int index)
        {
            FrameworkElement row = (FrameworkElement)list.ItemTemplate.LoadContent();
            row.DataContext = list.ItemsSource.Cast<object>().ElementAt(index);
            return row;
        }

        /// <summary>
        /// The element and all that it holds, in document order.
        /// </summary>
        public static IEnumerable<FrameworkElement> Descendants(FrameworkElement element)
        {
            yield return element;
            foreach (FrameworkElement child in element.LogicalChildren)
            {
                foreach (FrameworkElement descendant in Descendants(child))
                    yield return descendant;
            }
        }
    }
}
