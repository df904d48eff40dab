// Stand-in for the Windows Phone platform (System.Windows.Navigation), written from the app's callers.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// The frame's navigation: the page shown and the pages to go back to.
    /// </summary>
    public class NavigationService
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationPage Content { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page of the view "/Name.xaml?key=value&amp;…" and shows it.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] lParts = source.OriginalString.Split('?');
            Assembly lAssembly = Application.Current.GetType().Assembly;
            XElement lView = Application.View(lAssembly, lParts[0].TrimStart('/'));
            if (lView == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            var lPage = (PhoneApplicationPage)Activator.CreateInstance(lAssembly.GetType(lView.Attribute(Application.X + "Class").Value));
            foreach (string[] lPair in lParts.Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=')))
            {
                lPage.NavigationContext.QueryString[lPair[0]] = Uri.UnescapeDataString(lPair[1]);
            }
            if (Content != null)
                backStack.Push(Content);
            Show(lPage);
            return true;
        }

        public bool CanGoBack => backStack.Count > 0;

        public void GoBack()
        {
            Show(backStack.Pop());
        }

        /// <summary>
        /// The page being left gets no OnNavigatedFrom call here, unlike on the platform.
        /// </summary>
        private void Show(PhoneApplicationPage page)
        {
            Content = page;
            page.NavigationService = this;
            var lArgs = new NavigationEventArgs();
            Navigated?.Invoke(this, lArgs);
            page.OnNavigatedTo(lArgs);
        }
    }
}
