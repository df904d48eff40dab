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
    public partial class MakeCall : PhoneApplicationPage
    {
        string Number;
        
        // Constructor
        public MakeCall()
        {
            InitializeComponent();
            Number = String.Empty;
        }

        /// <summary>
        /// Opened from the reminder. It starts the call when a number is present, removes the
        /// reminder by name, deletes past calls, and returns when there is a page to go back to.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.TryGetValue("Number", out Number))
            {
                TXBInstruction.Text = "您的电话在几秒钟内将开始... ";
                PhoneCallTask phoneTask = new PhoneCallTask();
                phoneTask.PhoneNumber = Number;
                phoneTask.Show();

            }
            {
                String TaskName = string.Empty;
                if (NavigationContext.QueryString.TryGetValue("TaskName", out TaskName))
                {
                    ScheduledActionService.Remove(TaskName);
                    Agenda lAgenda = Application.Current.Resources["agenda"] as Agenda;
                    lAgenda.CleanPastCalls();
                }

                base.OnNavigatedTo(e);
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
        }
    }
}
