/*
 * Drives the pages through Phone's taps and typing and checks the results in three places: the
 * page shown, the rows read back from the database file and the scheduled reminders. Saving a call
 * stores it, schedules a reminder named after its time and number, and goes back, while bad input
 * only shows a message. The chooser fills the number, deleting on SavedCalls removes the row and
 * its reminder, and opening a reminder's address dials, removes that reminder and deletes past
 * calls.
 */
using Microsoft.Phone.Tasks;

namespace CallReminder.Tests
{
    public class PageTests
    {
        /// <summary>
        /// Tomorrow at 09:30, which is in the future whatever time of day the tests run.
        /// </summary>
        private readonly DateTime future = DateTime.Today.AddDays(1).AddHours(9.5);

        [Fact]
        public void SaveStoresTheCallSchedulesItsReminderAndGoesBack()
        {
            App lApp = Phone.Start();

            Phone.Save(lApp, "5550100", future);

            // The reminder's name is day, month and year, then hour and minute, then the number.
            string lName = future.ToString("ddMMyyyy_HHmm_") + "5550100";
            Assert.Equal("5550100", Assert.Single(((Agenda)lApp.Resources["agenda"]).Calls).PhoneNumber);
            Assert.Equal(future, Assert.Single(Phone.Stored()).CallDateTime);
            Reminder lReminder = Assert.Single(ScheduledActionService.GetActions<Reminder>());
            Assert.Equal(lName, lReminder.Name);
            Assert.Equal(future, lReminder.BeginTime);
            Assert.Equal("/MakeCall.xaml?Number=5550100&TaskName=" + lName, lReminder.NavigationUri.OriginalString);
            Assert.IsType<MainPage>(lApp.RootFrame.Content);
        }

        [Fact]
        public void ChecksShowTheirMessageAndSaveNothing()
        {
            App lApp = Phone.Start();
            Phone.Save(lApp, "5550100", future);

            // The empty number stops the save, so the app stays on NewCall, where the next steps
            // fill in the form again.
            Phone.Save(lApp, "", future);
            Assert.Equal("A number is required", Phone.Find<TextBlock>(lApp, "TXBError").Text);
            Phone.Find<TextBox>(lApp, "TXTPhoneNumber").Text = "5550100";
            Phone.Find<DatePicker>(lApp, "DPKScheduledDate").Value = DateTime.Today.AddDays(-1);
            Phone.Tap(lApp, "BTNSave");
            Assert.Equal("时间必须在未来", Phone.Find<TextBlock>(lApp, "TXBError").Text);
            // The date picker now holds only the date, while the time picker still holds 09:30
            // from the save just above, so together they give future again, the time of the call
            // already saved.
            Phone.Find<DatePicker>(lApp, "DPKScheduledDate").Value = future.Date;
            Phone.Tap(lApp, "BTNSave");
            Assert.Equal("", Phone.Find<TextBlock>(lApp, "TXBError").Text);
            Assert.Equal("That call has already been registered.", Phone.Find<TextBlock>(lApp, "TXBDuplicated").Text);

            Assert.IsType<NewCall>(lApp.RootFrame.Content);
            Assert.Single(Phone.Stored());
            Assert.Single(ScheduledActionService.GetActions<Reminder>());
        }

        [Fact]
        public void ChooserFillsTheNumberOnOkAndLeavesItOnCancel()
        {
            App lApp = Phone.Start();
            Phone.Tap(lApp, "button1");

            // On NewCall, button1 opens the number chooser; the first chooser is answered with a
            // number and the second is cancelled.
            Phone.Tap(lApp, "button1");
            PhoneNumberChooserTask.Answer("5550199");
            Phone.Tap(lApp, "button1");
            PhoneNumberChooserTask.Answer(null);

            Assert.Equal("5550199", Phone.Find<TextBox>(lApp, "TXTPhoneNumber").Text);
        }

        [Fact]
        public void DeleteRemovesTheSelectedCallAndItsReminder()
        {
            App lApp = Phone.Start();
            Phone.Save(lApp, "5550100", future);
            Phone.Save(lApp, "5550101", future);
            Phone.Tap(lApp, "button2");
            ListBox lCalls = Phone.Find<ListBox>(lApp, "LBXCalls");
            Assert.Equal(2, lCalls.ItemsSource.Cast<Call>().Count());

            lCalls.SelectedIndex = 0;
            // Deletion takes the selected row out of the list, the file and the reminders at once.
            Phone.Tap(lApp, "BTNDelete");

            Assert.Equal("5550101", Assert.Single(lCalls.ItemsSource.Cast<Call>()).PhoneNumber);
            Assert.Equal("5550101", Assert.Single(Phone.Stored()).PhoneNumber);
            Assert.EndsWith("5550101", Assert.Single(ScheduledActionService.GetActions<Reminder>()).Name);

            // A call whose reminder is gone, dismissed or from an earlier run, is deleted too.
            ScheduledActionService.Remove(ScheduledActionService.GetActions<Reminder>().First().Name);
            lCalls.SelectedIndex = 0;
            Phone.Tap(lApp, "BTNDelete");
            Assert.Empty(lCalls.ItemsSource.Cast<Call>());
            Assert.Empty(Phone.Stored());
        }

        [Fact]
        public void DeleteWithoutSelectionChangesNothing()
        {
            App lApp = Phone.Start();
            Phone.Save(lApp, "5550100", future);
            Phone.Tap(lApp, "button2");

            Phone.Tap(lApp, "BTNDelete");

            Assert.Single(Phone.Find<ListBox>(lApp, "LBXCalls").ItemsSource.Cast<Call>());
            Assert.Single(Phone.Stored());
            Assert.Single(ScheduledActionService.GetActions<Reminder>());
        }

        [Fact]
        public void ReminderDialsRemovesItselfCleansPastCallsAndGoesBack()
        {
            App lApp = Phone.Start();
            Phone.Save(lApp, "5550100", future);
            Phone.Save(lApp, "5550101", future);
            ((Agenda)lApp.Resources["agenda"]).Add(new Call { PhoneNumber = "5550102", CallDateTime = DateTime.Now.AddMinutes(-1) });
            Reminder[] lReminders = ScheduledActionService.GetActions<Reminder>().OrderBy(r => r.Name).ToArray();
            // Console output is captured because dialling shows up only as the stub's "Dialling"
            // line.
            TextWriter lConsole = Console.Out;
            var lOutput = new StringWriter();
            Console.SetOut(lOutput);

            lApp.RootFrame.Navigate(lReminders[0].NavigationUri);
            Assert.Equal(new[] { "5550100", "5550101" }, ((Agenda)lApp.Resources["agenda"]).Calls.Select(c => c.PhoneNumber));
            Assert.IsType<MainPage>(lApp.RootFrame.Content);
            // The phone may also start the app on the reminder, with no page to go back to.
            new App().RootFrame.Navigate(lReminders[1].NavigationUri);

            Console.SetOut(lConsole);
            Assert.Contains("Dialling 5550100", lOutput.ToString());
            Assert.Contains("Dialling 5550101", lOutput.ToString());
            Assert.Empty(ScheduledActionService.GetActions<Reminder>());
            // The two future calls stay in the file; only the past one was removed.
            Assert.Equal(2, Phone.Stored().Count);
        }
    }
}
