/*
 * Checks the settings page's defaults, that its choices reshape the main page's flash and
 * beat-number animations, and that they carry over to a newly started host and its audio.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    public class SettingsTests : Phone
    {
        [Fact]
        public void SettingsChooseSoundFlashAndBeatNumbersOfTheMainPageAndAreKept()
        {
            string shown = Run("click appbarSettingsButton", "show");
            Assert.Contains("soundPicker: Tic Tac\nhighlight1stCheckBox: True\nshowBeatNoCheckBox: True\n", shown);

            // "check" toggles the box; with the first-beat highlight off, beat one flashes white
            // rather than the accent blue.
            shown = Run("pick soundPicker 3", "check highlight1stCheckBox", "back", "click start", "show");
            Assert.Contains("BlinkAnimation: 0ms #FFFFFFFF 200ms", shown);
            Assert.Contains("BeatAnimation: 0ms 1 500ms 2 1000ms 3 1500ms 4\n", shown);

            shown = Run("click settings", "check showBeatNoCheckBox", "back", "click start", "show");
            // Turning beat numbers off leaves the animation with no keyframes.
            Assert.Contains("BeatAnimation:\n", shown);

            // Host is a new process reading the stored settings, so these values prove the choices
            // were saved.
            Assert.Contains("soundPicker: Zoom\nhighlight1stCheckBox: False\nshowBeatNoCheckBox: False\n",
                Host(new Dictionary<string, string>(), "click settings", "show"));
            // Zoom's accent sweeps from 1 to 2 kHz, Tic Tac's stays at 2 kHz: 400 crossings in 100 ms.
            Assert.InRange(Record("click start", "wait 600")[0].Crossings, 220, 320);
        }
    }
}
