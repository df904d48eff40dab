/*
 * Gives the whole app one lazily created LINQ to SQL context over a database file in isolated
 * storage, creating the database on first use when it does not exist. The private constructor
 * makes the static _DataContext property the way to obtain it.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CallReminder
{
    public class CallDataContext : DataContext
    {
        public Table<Call> Calls;

        private CallDataContext(string connectionString)
            : base(connectionString) 
        { 
        }
        private static CallDataContext dataContext;
        public static CallDataContext _DataContext
        {
            get
            {
                if (dataContext == null)
                {
                   dataContext = new CallDataContext("isostore:/callremainder.sdf");

                    // Create the database if it does not exist.
                    if (!dataContext.DatabaseExists())
                    {
                        dataContext.CreateDatabase();
                    }
                }

                return dataContext;
            }
            set
            {
                dataContext = value;
            }
        }
    }
}
