// The phone's part in the tests: a fresh run of App, and taps and typing on the page shown.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CallReminder.Tests
{
    public static class Phone
    {
        /// <summary>
        /// An empty database, no reminders, and a new App on MainPage.
        /// </summary>
        public static App Start()
        {
            if (Directory.Exists("isostore"))
                Directory.Delete("isostore", true);
            CallDataContext._DataContext = null;
            foreach (Reminder lReminder in ScheduledActionService.GetActions<Reminder>())
                ScheduledActionService.Remove(lReminder.Name);
            App lApp = new App();
            lApp.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            return lApp;
        }

        public static T Find<T>(App app, string name)
        {
            return (T)app.RootFrame.Content.FindName(name);
        }

        public static void Tap(App app, string name)
        {
            Find<Button>(app, name).Tap();
        }

        /// <summary>
        /// Opens NewCall from MainPage, fills it and taps BTNSave. The date picker's value keeps a time of
        /// day, as the phone's does.
        /// </summary>
        public static void Save(App app, string number, DateTime time)
        {
            Tap(app, "button1");
            Find<TextBox>(app, "TXTPhoneNumber").Text = number;
            Find<DatePicker>(app, "DPKScheduledDate").Value = time;
            Find<TimePicker>(app, "DPKScheduledTime").Value = time;
            Tap(app, "BTNSave");
        }

        /// <summary>
        /// The calls read back from the database file by a context of their own; the app keeps its one.
        /// </summary>
        public static List<Call> Stored()
        {
            CallDataContext lContext = CallDataContext._DataContext;
            CallDataContext._DataContext = null;
            List<Call> lStored = CallDataContext._DataContext.Calls.ToList();
            CallDataContext._DataContext = lContext;
            return lStored;
        }
    }
}
