/*
 * Checks what a fresh App sets up, namely the agenda resource, one lifetime service and RootFrame
 * as the root visual, and that MainPage's two buttons open NewCall and SavedCalls.
 */
using Microsoft.Phone.Shell;

namespace CallReminder.Tests
{
    public class AppTests
    {
        [Fact]
        public void StartShowsMainPageWhoseButtonsOpenNewCallAndSavedCalls()
        {
            App lApp = Phone.Start();

            Assert.IsType<Agenda>(lApp.Resources["agenda"]);
            Assert.IsType<PhoneApplicationService>(Assert.Single(lApp.ApplicationLifetimeObjects));
            Assert.Same(lApp.RootFrame, lApp.RootVisual);
            Assert.IsType<MainPage>(lApp.RootFrame.Content);
            Phone.Tap(lApp, "button1");
            Assert.IsType<NewCall>(lApp.RootFrame.Content);
            // Returns to MainPage so that button2 can be found by name.
            lApp.RootFrame.GoBack();
            Phone.Tap(lApp, "button2");
            Assert.IsType<SavedCalls>(lApp.RootFrame.Content);
            lApp.RootFrame.GoBack();
            Assert.IsType<MainPage>(lApp.RootFrame.Content);
        }
    }
}
