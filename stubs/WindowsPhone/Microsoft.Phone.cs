// Stand-in for the Windows Phone platform (Microsoft.Phone and its toolkit), written from the app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : NavigationService
    {
    }

    public class PhoneApplicationPage
    {
        /// <summary>
        /// The x:Name elements of the page's view, in their order.
        /// </summary>
        public Dictionary<string, object> Names { get; } = new Dictionary<string, object>();
        public object Content { get; set; }
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();

        public object FindName(string name)
        {
            return Names.GetValueOrDefault(name);
        }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    public class DatePicker
    {
        public DateTime? Value { get; set; } = DateTime.Today;
    }

    public class TimePicker
    {
        public DateTime? Value { get; set; } = DateTime.Now;
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        /// <summary>
        /// This stub never raises any of these four events, while the platform raises them as the
        /// app starts, resumes, is deactivated and closes.
        /// </summary>
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        public PhoneApplicationService()
        {
            Current = this;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum TaskResult
    {
        OK,
        Cancel
    }

    public class PhoneNumberResult : EventArgs
    {
        public TaskResult TaskResult { get; set; }
        public string PhoneNumber { get; set; }
    }

    public class PhoneCallTask
    {
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Only writes a line to standard output, where the platform starts a phone call to the
        /// number.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("Dialling " + PhoneNumber);
        }
    }

    public class PhoneNumberChooserTask
    {
        /// <summary>
        /// The chooser on the screen, until the phone answers it.
        /// </summary>
        public static PhoneNumberChooserTask Open { get; private set; }
        public event EventHandler<PhoneNumberResult> Completed;

        /// <summary>
        /// Only records the chooser for Answer, where the platform shows the contacts list and
        /// raises Completed itself.
        /// </summary>
        public void Show()
        {
            Open = this;
        }

        /// <summary>
        /// The phone answers the open chooser: OK with a number, Cancel with null.
        /// </summary>
        public static void Answer(string phoneNumber)
        {
            PhoneNumberChooserTask lTask = Open;
            Open = null;
            TaskResult lResult = phoneNumber == null ? TaskResult.Cancel : TaskResult.OK;
            lTask.Completed?.Invoke(lTask, new PhoneNumberResult { TaskResult = lResult, PhoneNumber = phoneNumber });
        }
    }
}

namespace Microsoft.Phone.Scheduler
{
    public enum RecurrenceInterval
    {
        None
    }

    public class Reminder
    {
        public Reminder(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime BeginTime { get; set; }
        public RecurrenceInterval RecurrenceType { get; set; }
        public Uri NavigationUri { get; set; }
    }

    /// <summary>
    /// The reminders scheduled in this run, by name.
    /// </summary>
    public static class ScheduledActionService
    {
        private static readonly Dictionary<string, Reminder> actions = new Dictionary<string, Reminder>();

        public static void Add(Reminder action)
        {
            actions.Add(action.Name, action);
        }

        /// <summary>
        /// As on the phone, no action with that name is an error.
        /// </summary>
        public static void Remove(string name)
        {
            if (!actions.Remove(name))
                throw new InvalidOperationException("No action named " + name);
        }

        public static Reminder Find(string name)
        {
            return actions.GetValueOrDefault(name);
        }

        public static IEnumerable<T> GetActions<T>() where T : Reminder
        {
            return actions.Values.OfType<T>().ToList();
        }
    }
}
