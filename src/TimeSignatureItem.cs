/*
 * Holds a time signature as beats per bar and note value, displayed as "Beat/Note"; two items are
 * equal when both numbers match.
 */
using System;

namespace WP7_Metronome
{
    /// <summary>
    /// Data model class for the time signature (bars)
    /// </summary>
    public class TimeSignatureItem
    {
        public TimeSignatureItem() { }

        public TimeSignatureItem(int b, int n)
        {
            this.Beat = b;
            this.Note = n;
        }

        /// <summary>
        /// Beat is the number of clicks per bar that the page's audio and animation are built from.
        /// </summary>
        public int Beat { get; set; }
        public int Note { get; set; }

        public String Name
        {
            get { return ToString(); }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            TimeSignatureItem other = (TimeSignatureItem) obj;
            return (Beat == other.Beat && Note == other.Note);
        }

        public override int GetHashCode()
        {
            // Swapped pairs hash alike, such as 3/4 and 4/3, and Equals still tells them apart.
            return Beat ^ Note;
        }

        public override string ToString()
        {
            return String.Format("{0}/{1}",Beat,Note);
        }
    }
}
