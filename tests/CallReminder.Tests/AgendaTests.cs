/*
 * Checks Agenda against the database stub: added calls get ids 1 and 2, the rows survive a reload
 * from the file, and lookups match a call only by its exact time and number.
 */
namespace CallReminder.Tests
{
    public class AgendaTests
    {
        private readonly DateTime future = DateTime.Today.AddDays(2).AddHours(9);

        private Agenda Start()
        {
            return (Agenda)Phone.Start().Resources["agenda"];
        }

        [Fact]
        public void AddedCallsGetDistinctIdsAndAreReadBackOrderedById()
        {
            Agenda lAgenda = Start();
            lAgenda.Add(new Call { PhoneNumber = "555", CallDateTime = future });
            lAgenda.Add(new Call { PhoneNumber = "556", CallDateTime = future });

            Assert.Equal(new[] { 1, 2 }, lAgenda.Calls.Select(c => c.Id));
            // Dropping the shared context makes the next use open a new one from the file, so the
            // new Agenda reads the written rows, not the objects in memory.
            CallDataContext._DataContext = null;
            Assert.Equal(new[] { "555", "556" }, new Agenda().Calls.Select(c => c.PhoneNumber));
        }

        [Fact]
        public void LookupsMatchOnlyTheStoredCall()
        {
            Agenda lAgenda = Start();
            lAgenda.Add(new Call { PhoneNumber = "555", CallDateTime = future });

            Assert.True(lAgenda.IsRegisteredCall(future, "555"));
            Assert.False(lAgenda.IsRegisteredCall(future.AddMinutes(1), "555"));
            Assert.False(lAgenda.IsRegisteredCall(future, "556"));
            Assert.Null(lAgenda.GetCall(7).PhoneNumber);
        }
    }
}
