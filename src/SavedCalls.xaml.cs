/*
 * Deletes the call selected in the list, both from the Agenda and as its matching system reminder.
 * The list's SelectedValue is taken as the call Id. The call is read before it is deleted so that
 * its time and number can rebuild the reminder name that was used when it was scheduled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Scheduler;

namespace CallReminder
{
    public partial class SavedCalls : PhoneApplicationPage
    {
        // Constructor
        public SavedCalls()
        {
            InitializeComponent();
        }
        private void BTNDelete_Click(object sender, EventArgs e)
        {
            if (LBXCalls.SelectedIndex > -1)
            {
                Agenda lAgenda = Application.Current.Resources["agenda"] as Agenda;
                Call lCall = lAgenda.GetCall(Convert.ToInt32(LBXCalls.SelectedValue));
                lAgenda.Delete(Convert.ToInt32(LBXCalls.SelectedValue));
                // Uses the same name format that NewCall uses, so the reminder created for this
                // call is found.
                String TaskName = lCall.CallDateTime.ToString("ddMMyyyy_HHmm_") + lCall.PhoneNumber;
                if (ScheduledActionService.Find(TaskName) != null)
                {
                    ScheduledActionService.Remove(TaskName);
                }
            }
        }
    }
}
