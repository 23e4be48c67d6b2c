/*
 * Tests playback start and pause, the timing and accent of recorded clicks, loading of the main
 * page's XAML, and back navigation.
 */
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using Xunit;

namespace Tests
{
    public class StartTests : Phone
    {
        [Fact]
        public void StartPlaysAndFlashesOneBarThenPauseStops()
        {
            string running = Run("click appbarStartButton", "show");
            Assert.Contains("app bar: pause /images/appbar.transport.pause.rest.png", running);
            // One bar of four 500 ms beats: accent blue on beat one and white on the rest, each
            // fading to black 200 ms later, ending black at 2000 ms.
            Assert.Contains("BlinkFullBar: running\n  BlinkAnimation: 0ms #FF1BA1E2 200ms #FF000000 500ms #FFFFFFFF 700ms #FF000000 "
                + "1000ms #FFFFFFFF 1200ms #FF000000 1500ms #FFFFFFFF 1700ms #FF000000 2000ms #FF000000\n", running);

            // "pause" is the same app bar button, clicked by its new label.
            string stopped = Run("click pause", "show");
            Assert.Contains("app bar: start /images/appbar.transport.play.rest.png", stopped);
            Assert.DoesNotContain("running", stopped);
        }

        [Fact]
        public void RecordingHoldsAClickEveryBeatWithTheAccentOnBeatOne()
        {
            // With 500 ms beats, 2300 ms gives onsets near 0, 500, 1000, 1500 and 2000 ms before
            // the second click stops playback.
            var clicks = Record("click appbarStartButton", "wait 2300", "click appbarStartButton");
            Assert.True(clicks.Count >= 5, clicks.Count + " clicks");
            for (int i = 1; i < clicks.Count; i++)
            {
                Assert.InRange(clicks[i].Ms - clicks[i - 1].Ms, 490, 510);
            }
            // More crossings means higher pitch: beat one beats beat two, and beat five, opening
            // the next bar, beats beat four. Index 4 exists because of the count check above.
            Assert.True(clicks[1].Crossings < clicks[0].Crossings && clicks[4].Crossings > clicks[3].Crossings);
        }

        [Fact]
        public void MainPageXamlLoadsItsElementsResourcesAndHandlers()
        {
            var page = (PhoneApplicationPage)Shell.App.RootFrame.Content;
            var picker = (ListPicker)page.FindName("tempoPresetPicker");
            // Assert.Same requires the very objects the page holds, so the template and brush were
            // resolved from resources.
            Assert.Same(page.FindName("PickerItemTemplate"), picker.ItemTemplate);
            Assert.Same(Application.Current.Resources["PhoneBackgroundBrush"], ((Rectangle)page.FindName("tap")).Fill);
            Assert.Equal(new[] { "start", "mute", "settings", "about" }, page.ApplicationBar.Buttons.Select(b => b.Text));
            Assert.Contains("tap: fill #FF1BA1E2", Run("tap tap", "show"));
        }

        [Fact]
        public void BackReturnsToThePreviousPageAndLeavesTheAppFromTheFirst()
        {
            object main = Shell.App.RootFrame.Content;
            Assert.StartsWith("AboutPage", Run("click about", "show"));
            // Shell.Run reports whether back was handled; false on the first page means the app
            // would be left.
            Assert.True(Shell.Run("back"));
            Assert.Same(main, Shell.App.RootFrame.Content);
            Assert.False(Shell.Run("back"));
        }
    }
}
