/*
 * Schedules a new call reminder from user input. Saving combines the picked day with the picked
 * hour and minute, and rejects a past time, an empty number or a call already stored. It then
 * stores the call through the shared Agenda and registers a one-time system Reminder; tapping that
 * reminder opens MakeCall with the number and the reminder name in the query string. The contacts
 * button fills the number field from the phone's number chooser.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Scheduler;

namespace CallReminder
{
    public partial class NewCall : PhoneApplicationPage
    {
        // Constructor
        public NewCall()
        {
            InitializeComponent();    
        }
        private void BTNSave_Click(object sender, EventArgs e)
        {
            DateTime lDate;
            DateTime lTime;
            DateTime lCallDateTime;

            // Both picker values are nullable; the cast and .Value throw if either picker is
            // empty.
            lDate = (DateTime)DPKScheduledDate.Value;
            lTime = DPKScheduledTime.Value.Value;

            // Only the day from the date picker and the hour and minute from the time picker are
            // used. For example, a date of 5 March plus a time of 14:30 gives 5 March 14:30.
            lCallDateTime = lDate.Date + new TimeSpan(lTime.Hour, lTime.Minute, 0);

            // Validation runs first; because && short-circuits, a failed validation skips the
            // duplicate check and leaves its message unchanged.
            if (VerifyData(lCallDateTime) && !IsDuplicatedCall(lCallDateTime, TXTPhoneNumber.Text))
            {
                Call lCall = new Call();
                lCall.PhoneNumber = TXTPhoneNumber.Text;
                lCall.CallDateTime = lCallDateTime;

                Agenda lAgenda = Application.Current.Resources["agenda"] as Agenda;
                lAgenda.Add(lCall);

                // A call at 14:30 to 55501234 gives ddMMyyyy_1430_55501234 with the day filled in;
                // SavedCalls rebuilds the same name to find and remove the reminder, so the two
                // formats must stay identical.
                string lActionName = lCallDateTime.ToString("ddMMyyyy_HHmm_") + TXTPhoneNumber.Text;

                // Both values are escaped so that characters such as & or + in the number cannot
                // break the query string that MakeCall reads.
                Uri lNavigateUri = new Uri(String.Format("/MakeCall.xaml?Number={0}&TaskName={1}", Uri.EscapeDataString(lCall.PhoneNumber),Uri.EscapeDataString(lActionName)), UriKind.Relative);

                // Create the data to be passed to the notification.
                Reminder lReminder = new Reminder(lActionName);
                lReminder.Title = "记住你要打一个电话!";
                lReminder.Content = "你要拨打电话 " + lCall.PhoneNumber;

                // The notification fires once, at the call time.
                lReminder.BeginTime = lCallDateTime;
                lReminder.RecurrenceType = RecurrenceInterval.None;

                lReminder.NavigationUri = lNavigateUri;

                // Scheduled action names must be unique; the duplicate check above keeps one name
                // for each stored time and number.
                ScheduledActionService.Add(lReminder);

                NavigationService.GoBack();
            }
        }
        private bool IsDuplicatedCall(DateTime callDatetime, String phoneNumber)
        {
            Boolean lIsDuplicatedCall = false;
            Agenda lAgenda = Application.Current.Resources["agenda"] as Agenda;
            if (lAgenda.IsRegisteredCall(callDatetime, phoneNumber))
            {
                lIsDuplicatedCall = true;
                TXBDuplicated.Text = "That call has already been registered.";
            }
            else
            {
                TXBDuplicated.Text = String.Empty;
            }
            return lIsDuplicatedCall;
        }

        /// <summary>
        /// When both checks fail, the number message is written last, so it is the one shown.
        /// </summary>
        private bool VerifyData(DateTime callDateTime)
        {
            Boolean CanSave = true;

            if ((String.IsNullOrEmpty(TXTPhoneNumber.Text)) || (callDateTime < DateTime.Now))
            {
                if (callDateTime < DateTime.Now)
                {
                    TXBError.Text = "时间必须在未来";
                }
                if (String.IsNullOrEmpty(TXTPhoneNumber.Text))
                {
                    TXBError.Text = "A number is required";
                }
                CanSave = false;
            }
            else
            {
                TXBError.Text = String.Empty;
            }
            return CanSave;
        }
        /// <summary>
        /// Completed is attached after Show; the handler copies the chosen number only when the
        /// user confirmed a choice.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PhoneNumberChooserTask lTsk = new PhoneNumberChooserTask();
            lTsk.Show();
            lTsk.Completed += new EventHandler<PhoneNumberResult>(contactsTask_Completed);
        }
        void contactsTask_Completed(object sender, PhoneNumberResult e)
        {
            if (e.TaskResult == TaskResult.OK)
            {
                TXTPhoneNumber.Text = e.PhoneNumber;
            }
        }
    }
}
