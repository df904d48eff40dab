// The start: does the phone's part for CallReminder. It creates App, opens MainPage, then reads one
// command a line from standard input and prints the page after each.
using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Tasks;
using CallReminder;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            // Creating App sets Application.Current, which the frame's Navigate uses to find the
            // assembly holding the views, so it has to come before the first Navigate.
            App lApp = new App();
            lApp.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Print(lApp.RootFrame.Content);
            string lLine;
            // The loop ends only when standard input is exhausted; each line is one command, and
            // the page is printed after every command, including failed or unknown ones.
            while ((lLine = Console.ReadLine()) != null)
            {
                // At most three parts: the command, an element name, and the rest of the line kept
                // whole, so "type TXTPhoneNumber 555 0100" sets the text to "555 0100".
                string[] lWords = lLine.Trim().Split(' ', 3);
                // FindName gives null for an unknown name; a command that then uses the element
                // throws, and the catch below prints the error.
                object lElement = lWords.Length > 1 ? lApp.RootFrame.Content.FindName(lWords[1]) : null;
                try
                {
                    switch (lWords[0])
                    {
                        case "tap": ((Button)lElement).Tap(); break;
                        case "type": ((TextBox)lElement).Text = lWords.Length > 2 ? lWords[2] : string.Empty; break;
                        // Sets Value through reflection, so any element with a Value property
                        // works, as DatePicker and TimePicker both do; the date text is parsed
                        // with the current culture.
                        case "pick": lElement.GetType().GetProperty("Value").SetValue(lElement, DateTime.Parse(lWords[2])); break;
                        case "select": ((ListBox)lElement).SelectedIndex = int.Parse(lWords[2]); break;
                        // With no number the open chooser is answered Cancel; if no chooser has
                        // been shown, Answer fails and the error is printed.
                        case "contact": PhoneNumberChooserTask.Answer(lWords.Length > 1 ? lWords[1] : null); break;
                        case "back": lApp.RootFrame.GoBack(); break;
                        case "remind":
                            // Takes the reminder that begins soonest; with none scheduled, First
                            // throws and the error is printed.
                            Reminder lReminder = ScheduledActionService.GetActions<Reminder>().OrderBy(r => r.BeginTime).First();
                            TimeSpan lWait = lReminder.BeginTime - DateTime.Now;
                            // Waits until the reminder's BeginTime, or not at all if it has
                            // passed, then opens its NavigationUri.
                            Thread.Sleep(lWait > TimeSpan.Zero ? lWait : TimeSpan.Zero);
                            lApp.RootFrame.Navigate(lReminder.NavigationUri);
                            break;
                        default: Console.WriteLine("Unknown command: " + lLine); break;
                    }
                }
                catch (Exception lException)
                {
                    // Errors are printed as type and message, so one bad command does not end the
                    // run.
                    Console.WriteLine(lException.GetType().Name + ": " + lException.Message);
                }
                Print(lApp.RootFrame.Content);
            }
        }

        /// <summary>
        /// The page's class, its named elements, then the scheduled reminders.
        /// </summary>
        private static void Print(PhoneApplicationPage page)
        {
            Console.WriteLine("== " + page.GetType().Name);
            foreach (var lNamed in page.Names)
            {
                if (lNamed.Value is ListBox lList)
                {
                    Console.WriteLine("  " + lNamed.Key + " (selected " + lList.SelectedIndex + ")");
                    foreach (object lRow in lList.ItemsSource)
                        Console.WriteLine("    " + string.Join(", ", lRow.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(lRow))));
                }
                else
                {
                    // Shows the first of Text, Value or Content that the element's type has; with
                    // none of them, only the type name is printed.
                    var lValue = lNamed.Value.GetType().GetProperty("Text") ?? lNamed.Value.GetType().GetProperty("Value") ?? lNamed.Value.GetType().GetProperty("Content");
                    Console.WriteLine("  " + lNamed.Key + ": " + lNamed.Value.GetType().Name + " " + lValue?.GetValue(lNamed.Value));
                }
            }
            foreach (Reminder lReminder in ScheduledActionService.GetActions<Reminder>())
                Console.WriteLine("  reminder " + lReminder.Name + " at " + lReminder.BeginTime + " -> " + lReminder.NavigationUri);
        }
    }
}
