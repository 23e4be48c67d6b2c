/*
 * Opens About while playback runs, checks the page's ad and two buttons and the Marketplace text
 * each button prints, then goes back and checks that the main page shows the start button's play
 * icon and no running storyboard.
 */
using Xunit;

namespace Tests
{
    public class AboutTests : Phone
    {
        [Fact]
        public void AboutPageStopsPlaybackOpensTheMarketplaceTasksAndGoesBack()
        {
            string shown = Run("click start", "click appbarAboutButton", "show", "click Rate this app", "click Get the full version");
            Assert.Equal("AboutPage\nadDuplexAd: ad YOUR-ADDUPLEX-APP-ID\nbutton: Rate this app\nbutton: Get the full version\n"
                + "Marketplace: review of this app\n"
                + "Marketplace: details of 00000000-0000-0000-0000-000000000000 (Applications)\n", shown);

            shown = Run("back", "show");
            Assert.StartsWith("MainPage\n", shown);
            Assert.Contains("app bar: start /images/appbar.transport.play.rest.png", shown);
            Assert.DoesNotContain("running", shown);
        }
    }
}
