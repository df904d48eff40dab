/*
 * Maps one scheduled call to a row of a LINQ to SQL table: a database-generated integer key, the
 * phone number to dial, and the date and time of the call.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CallReminder
{
    [Table]
    public class Call
    {
        private int id;
        private string phoneNumber;
        private DateTime callDateTime;

        /// <summary>
        /// Set by the database on insert; a new instance holds 0 until its insert is submitted.
        /// </summary>
        [Column(IsDbGenerated = true, IsPrimaryKey = true)]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [Column]
        public string PhoneNumber
        {
            get
            {
                return phoneNumber;
            }
            set
            {
                phoneNumber = value;
            }
        }

        [Column]
        public DateTime CallDateTime
        {
            get
            {
                return callDateTime;
            }
            set
            {
                callDateTime = value;
            }
        }
    }
}
