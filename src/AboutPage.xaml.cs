/*
 * About page whose two button handlers open the marketplace: one to review this app, one to show
 * an application's details listing.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using AdDuplex;
  
namespace WP7_Metronome
{
    public partial class AboutPage : PhoneApplicationPage
    {
        /// <summary>
        /// Both tasks are created once with the page and reused on every click.
        /// </summary>
        MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
        MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
        public AboutPage()
        {
            InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            marketplaceReviewTask.Show();
        }
 
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The identifier and content type are set before Show, which uses them to pick the
            // listing to open.
            marketplaceDetailTask.ContentIdentifier = "00000000-0000-0000-0000-000000000000";
            marketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
            marketplaceDetailTask.Show();
        }

    }
}
