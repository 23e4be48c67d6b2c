/*
 * Checks the main page through typed shell commands and the text that show prints: the tempo dial
 * and its neighbour labels, the preset and time-signature pickers, the beat and bar key frames,
 * tapped tempos, mute and settings kept across starts. Timed tests sleep between commands, so
 * tempos measured from taps are checked within a range.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    public class MainPageTests : Phone
    {
        int Tempo() => int.Parse(Regex.Match(Run("show"), @"bpmSelector: (\d+)").Groups[1].Value);

        [Fact]
        public void DialSetsTempoPresetAndPlayback()
        {
            string shown = Run("spin bpmSelector 100", "spin bpmSelector 110", "show");
            Assert.Contains("bpmSelector: 110\n", shown);
            Assert.Contains("tempoPresetPicker: Moderato (108-120)\n", shown);
            // At 110 bpm a beat lasts 60000 / 110 ≈ 545.45 ms, so the four beat key frames fall at
            // 0, 545.45, 1090.91 and 1636.36 ms.
            Assert.Contains("BeatAnimation: 0ms 1 545.4545ms 2 1090.909ms 3 1636.3636ms 4\n", shown);
        }

        [Fact]
        public void PresetSetsItsMidpointOnDialLabelsAndPlayback()
        {
            string shown = Run("pick tempoPresetPicker 7", "show");
            // Vivace spans 140 to 168, so its midpoint is (140 + 168) / 2 = 154, and the four
            // labels show 154 plus and minus 1 and 2.
            Assert.Contains("bpmSelector: 154\nmockplus2: 156\nmockplus1: 155\nmockminus1: 153\nmockminus2: 152\n", shown);
            Assert.Contains("tempoPresetPicker: Vivace (140-168)\n", shown);
            Assert.Contains("BlinkFullBar: running", shown);
        }

        [Fact]
        public void TimeSignatureSetsTheBeatsOfABar()
        {
            string shown = Run("pick timeSignaturePicker 1", "show");
            Assert.Contains("timeSignaturePicker: 3/4\n", shown);
            // Three frames 500 ms apart make a 3/4 bar at 60000 / 500 = 120 bpm.
            Assert.Contains("BeatAnimation: 0ms 1 500ms 2 1000ms 3\n", shown);
        }

        [Fact]
        public void TapsSetTheirTempoEvenOutsideThePresetShown()
        {
            Run("tap tap");
            for (int tap = 1; tap < 5; tap++)
            {
                Thread.Sleep(600);
                Run("tap tap");
                // Taps 600 ms apart make 60000 / 600 = 100 bpm; the range allows for the time that
                // sleeping and the commands add.
                Assert.InRange(Tempo(), 98, 102);
            }
        }

        [Fact]
        public void ATapAloneOrAfterThreeSecondsStartsANewSeries()
        {
            Run("spin bpmSelector 90", "tap tap");
            Assert.Equal(90, Tempo());
            Thread.Sleep(3100);
            // The 3.1 s pause is over three seconds, so this tap starts a new series and the tempo
            // stays at 90.
            Run("tap tap");
            Assert.Equal(90, Tempo());
            Thread.Sleep(500);
            Run("tap tap");
            // A 500 ms gap gives 60000 / 500 = 120 bpm; a slightly longer measured gap gives a
            // little less, down to the 115 allowed.
            Assert.InRange(Tempo(), 115, 120);
        }

        [Fact]
        public void DialLabelsWrapAtBothEnds()
        {
            // At 240 the labels above wrap to 20 and 21, and at 20 the labels below wrap to 240
            // and 239.
            Assert.Contains("mockplus2: 21\nmockplus1: 20\n", Run("spin bpmSelector 240", "click about", "back", "show"));
            Assert.Contains("mockminus1: 240\nmockminus2: 239\n", Run("spin bpmSelector 20", "click about", "back", "show"));
        }

        [Fact]
        public void ASharedEndPointShowsTheLowerPreset()
        {
            // 60 and 108 are each an end of two presets, and the lower preset is the one shown.
            Assert.Contains("tempoPresetPicker: Largo (40-60)\n", Run("spin bpmSelector 60", "show"));
            Assert.Contains("tempoPresetPicker: Andante (76-108)\n", Run("spin bpmSelector 108", "show"));
            Assert.Contains("tempoPresetPicker: Prestissimo (>200)\n", Run("spin bpmSelector 240", "show"));
        }

        [Theory]
        [InlineData(20, 7, "9/8", "27000ms #FF000000\n")]
        [InlineData(240, 0, "2/4", "500ms #FF000000\n")]
        public void PlaysAtTheEndsOfTheTempoRange(int tempo, int timeSignature, string name, string barEnd)
        {
            // At 20 bpm a beat lasts 3000 ms, so a 9/8 bar of nine beats ends at 27000 ms; at 240
            // bpm a 2/4 bar of two 250 ms beats ends at 500 ms.
            string shown = Run("spin bpmSelector " + tempo, "pick timeSignaturePicker " + timeSignature, "show");
            Assert.Contains("timeSignaturePicker: " + name, shown);
            Assert.Contains(barEnd, shown);
        }

        [Fact]
        public void MuteSilencesTheClicksAndSwapsTheIcon()
        {
            var clicks = Record("click start", "wait 1100", "click mute", "wait 1100", "click mute", "wait 1100");
            // Mute is on from about 1100 to 2200 ms, so no click may fall between 1200 and 2100
            // ms, which leaves 100 ms margins.
            Assert.DoesNotContain(clicks, click => click.Ms > 1200 && click.Ms < 2100);
            Assert.Contains(clicks, click => click.Ms > 2200);
            Assert.Contains("app bar: mute /images/appbar.speaker.png\n", Run("click mute", "show"));
            Assert.Contains("app bar: mute /images/appbar.mute.png\n", Run("click mute", "show"));
        }

        [Fact]
        public void ANewStartKeepsTempoAndTimeSignature()
        {
            Host(new Dictionary<string, string>(), "spin bpmSelector 90", "pick timeSignaturePicker 1");
            string shown = Host(new Dictionary<string, string>(), "show");
            Assert.Contains("bpmSelector: 90\n", shown);
            Assert.Contains("timeSignaturePicker: 3/4\n", shown);
        }
    }
}
