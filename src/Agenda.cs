/*
 * Keeps an in-memory, observable list of Call records in step with the Call table of the shared
 * CallDataContext. The Calls getter fills the list on first read: in the designer it adds two
 * sample calls, otherwise it loads the stored calls ordered by Id. Add, Delete and CleanPastCalls
 * change the list and the table together and submit at once, so bound views and storage agree.
 * IsRegisteredCall checks the database table rather than the in-memory list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CallReminder
{
    public class Agenda : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<Call> calls;

        public ObservableCollection<Call> Calls
        {
            get
            {
                // Lazy fill: Load assigns through the Calls setter, which replaces this new empty
                // collection and raises PropertyChanged, so the getter then returns the loaded
                // list.
                if (calls == null)
                {
                    calls = new ObservableCollection<Call>();
    
                   // Designer-only sample rows let a bound view show data without opening the
                   // database.
                   if (DesignerProperties.IsInDesignTool)
                    {
                        calls.Add(new Call { CallDateTime = DateTime.Now, Id = 1, PhoneNumber = "55501234"});
                        calls.Add(new Call { CallDateTime = DateTime.Now, Id = 2, PhoneNumber = "55505678"});
                    }
                    else
                    {
                        Load();
                    }
                }

                return calls;
            }
            set
            {
                calls = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Calls"));
                }
            }
        }

        private void Load()
        {
            var calls = (from call in CallDataContext._DataContext.Calls
                        orderby call.Id
                        select call).ToList();

            Calls = new ObservableCollection<Call>(calls);
        }

        /// <summary>
        /// Returns a new empty Call rather than null when no Id matches, so callers can read its
        /// properties without a null check; those properties then hold default values.
        /// </summary>
        public Call GetCall(int Id)
        {
            Call call = (from c in Calls
                         where c.Id == Id
                         select c).FirstOrDefault();
            if (call != null)
                return call;
            else
                return new Call();
        }
        /// <summary>
        /// A match needs the exact same date-time and the exact same number string, so "555-01234"
        /// and "55501234" count as different calls.
        /// </summary>
        public Boolean IsRegisteredCall(DateTime callDatetime, string PhoneNumber)
        {
            var calls = (from call in CallDataContext._DataContext.Calls
                           where DateTime.Compare(call.CallDateTime, callDatetime) == 0 && call.PhoneNumber.Equals(PhoneNumber)
                         select call).ToList();

            if (calls.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The call goes into the bound list first, then into the table; its database-generated Id
        /// is filled in only when SubmitChanges runs.
        /// </summary>
        public void Add(Call call)
        {
            Calls.Add(call);
            CallDataContext._DataContext.Calls.InsertOnSubmit(call);
            CallDataContext._DataContext.SubmitChanges();
        }

        public void Delete(int id)
        {
            Call call = (from c in Calls
                         where c.Id == id
                         select c).FirstOrDefault();
            if (call != null)
            {
                Calls.Remove(call);
                CallDataContext._DataContext.Calls.DeleteOnSubmit(call);
                CallDataContext._DataContext.SubmitChanges();
            }
        }

        /// <summary>
        /// Removes every call whose time is before now from both the list and the table, queuing
        /// each deletion and submitting once at the end.
        /// </summary>
        public void CleanPastCalls()
        {
            // Copied into a separate list so that removing from Calls inside the loop does not
            // change the collection being enumerated.
            List<Call> CallsToBeRemoved = (from c in Calls
                                           where c.CallDateTime < DateTime.Now
                                           select c).ToList();

            foreach(Call call in CallsToBeRemoved)
            {
                if (call != null)
                {
                    Calls.Remove(call);
                    CallDataContext._DataContext.Calls.DeleteOnSubmit(call);
                }
            }
            CallDataContext._DataContext.SubmitChanges();
        }
    }
}
