// The phone's part in a console: creates App, raises Launching, prints each page as it is shown and
// passes typed commands to the pages until the end of input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using StockManager;
using WindowsPhoneHost;

public class Program
{
    /// <summary>
    /// Created once; its RootFrame holds the current page that every command reads through Page.
    /// </summary>
    private readonly App app;

    public static void Main()
    {
        new Program().Run();
    }

    public Program()
    {
        app = new App();
        // Subscribed before Launching is raised, so a navigation that launching starts is printed
        // as well; the header shows the page's type name.
        app.RootFrame.Navigated += (sender, e) => Console.WriteLine("== " + e.Content.GetType().Name + " ==");
        PhoneApplicationService.Current.RaiseLaunching();
    }

    private PhoneApplicationPage Page
    {
        // The cast is not checked: while the frame shows anything other than a
        // PhoneApplicationPage, this throws InvalidCastException.
        get { return (PhoneApplicationPage)app.RootFrame.Content; }
    }

    /// <summary>
    /// Reads commands from standard input, which also answers the OK/Cancel message boxes, until
    /// the end of input or quit.
    /// </summary>
    public void Run()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Execute answers false only for quit, or for back with no page to go back to, and
            // Closing has already been raised in both cases.
            if (!Execute(line.Trim()))
                return;
        }
    }

    private bool Execute(string line)
    {
        // The line splits into at most three pieces, so the third keeps its inner spaces: "tap
        // Items 2 Delete" gives tap, Items and "2 Delete".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        string rest = words.Length > 2 ? words[2] : "";
        // The name is looked up in the current page's name scope. An unknown or empty name gives
        // null, so every branch that needs an element is passed over.
        object element = name.Length > 0 ? Page.FindName(name) : null;
        // Branch order matters. A ListBox is also a UIElement, so the row tap is tried before the
        // plain tap. A tap whose name finds no element falls through to the app bar, which is
        // matched against all the text after "tap", so a button's text may contain spaces.
        if (command == "show")
            Show();
        else if (command == "type" && element is Control)
            HostInput.Type((Control)element, rest);
        else if (command == "date" && element is DatePicker)
            ((DatePicker)element).Value = DateTime.ParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        else if (command == "tap" && element is ListBox && rest.Contains(' '))
            TapRow((ListBox)element, rest);
        else if (command == "tap" && element is UIElement)
            HostInput.Tap((UIElement)element);
        else if (command == "tap" && HostInput.TapAppBar(Page, line.Substring(4).Trim()))
            return true;
        else if (command == "back" && app.RootFrame.CanGoBack)
            app.RootFrame.GoBack();
        else if (command == "back" || command == "quit")
        {
            // Back on the first page ends the session exactly like quit.
            PhoneApplicationService.Current.RaiseClosing();
            return false;
        }
        else if (command.Length > 0)
            Console.WriteLine("? " + line);
        // Anything else keeps the loop reading, including a failed app-bar tap, which is reported
        // with "? ", and a blank line, which prints nothing.
        return true;
    }

    private static void TapRow(ListBox list, string rowAndButton)
    {
        // The caller passes only text that contains a space, so words always has two entries: "2
        // Delete" gives row 2 and button text Delete.
        string[] words = rowAndButton.Split(' ', 2);
        int row;
        Button button = null;
        // A non-number, a negative or too large index, or a list with no items leaves button null.
        // Otherwise the row is built anew from the template, and its first Button whose Content
        // equals the text is taken.
        if (int.TryParse(words[0], out row) && row >= 0 && list.ItemsSource != null && row < list.ItemsSource.Cast<object>().Count())
            button = HostInput.Descendants(HostInput.Row(list, row)).OfType<Button>().FirstOrDefault(b => (string)b.Content == words[1]);
        if (button == null)
            Console.WriteLine("? no row " + rowAndButton);
        else
            HostInput.Tap(button);
    }

    /// <summary>
    /// Each named element with its text or value, and each list's rows with what they show.
    /// </summary>
    private void Show()
    {
        // Only named elements are visited, in document order. A ListBox's rows are not among its
        // logical children, so they are built and printed separately below.
        foreach (FrameworkElement element in HostInput.Descendants(Page).Where(e => e.Name != null))
        {
            if (element is ListBox)
            {
                ListBox list = (ListBox)element;
                int count = list.ItemsSource == null ? 0 : list.ItemsSource.Cast<object>().Count();
                Console.WriteLine(list.Name + ": " + count + " rows");
                // Each row is made fresh from the ItemTemplate, and its descendants' texts are
                // joined with " | ", leaving out those that have no text.
                for (int i = 0; i < count; i++)
                    Console.WriteLine("  " + i + ": " + string.Join(" | ", HostInput.Descendants(HostInput.Row(list, i)).Select(Text).Where(t => t != null)));
            }
            else if (Text(element) != null)
                Console.WriteLine(element.Name + ": " + Text(element));
        }
        // Only icon buttons are listed, by their Text, in the order of the Buttons collection.
        if (Page.ApplicationBar != null)
            Console.WriteLine("app bar: " + string.Join(", ", Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => b.Text)));
    }

    /// <summary>
    /// Null marks an element with no shown value, which Show skips. A DatePicker with no date gives
    /// an empty string and is still printed, and a date is written in the same yyyy-MM-dd form that
    /// the date command parses.
    /// </summary>
    private static string Text(FrameworkElement element)
    {
        if (element is TextBlock)
            return ((TextBlock)element).Text;
        if (element is TextBox)
            return ((TextBox)element).Text;
        if (element is PasswordBox)
            return ((PasswordBox)element).Password;
        if (element is AutoCompleteBox)
            return ((AutoCompleteBox)element).Text;
        if (element is DatePicker)
            return ((DatePicker)element).Value.HasValue ? ((DatePicker)element).Value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
        if (element is Button)
            return "[" + ((Button)element).Content + "]";
        return null;
    }
}
