/*
 * Holds one named tempo range for the preset picker; bpm is the midpoint that a pick applies, and
 * ToString returns Name for display.
 */
using System;

namespace WP7_Metronome
{
    /// <summary>
    /// Data model class for the tempo preset.
    /// </summary>
    public class TempoPresetItem
    {
        public TempoPresetItem() { }
        public TempoPresetItem(String n, ushort min, ushort max)
        {
            this.Name = n;
            this.bpm_min = min;
            this.bpm_max = max;
            // Integer division rounds down: 60 and 66 give 63, 20 and 40 give 30.
            this.bpm = bpm_min + (bpm_max - bpm_min) / 2;
        }

        public String Name { get; set; }
        public int bpm { get; set; }
        public int bpm_min { get; set; }
        public int bpm_max { get; set;}

        public override String ToString()
        {
            return Name;
        }
    }

}
