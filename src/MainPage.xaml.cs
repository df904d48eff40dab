/*
 * Start page whose two buttons navigate to the page for scheduling a new call and to the page
 * listing saved calls; it holds no state of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace CallReminder
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();            
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/NewCall.xaml", UriKind.RelativeOrAbsolute));
        }
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/SavedCalls.xaml", UriKind.RelativeOrAbsolute));
        }
    }
}
