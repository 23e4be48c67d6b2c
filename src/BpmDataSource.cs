/*
 * Supplies a looping selector with integer tempo values computed on demand, wrapping between
 * Minimum and Maximum (20 and 240 as set here) instead of holding a list. The selection is kept as
 * an int; assigning SelectedItem a different value raises SelectionChanged with the old and new
 * values. Moving a bound past the current selection puts the selection on the new bound through
 * the same setter, so that change is reported too.
 */
using Microsoft.Phone.Controls.Primitives;
using System;
using System.Windows.Controls;

namespace WP7_Metronome
{
    /// <summary>
    /// Class for run-time generated BPM value (20-240).
    /// Based on a Microsoft example for the LoopingSelector.
    /// </summary>
    public class BpmDataSource : ILoopingSelectorDataSource
    {
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Copies the delegate to a local first so a handler removed between the null check and the
        /// call cannot leave a null to invoke.
        /// </summary>
        protected virtual void OnSelectedChanged(SelectionChangedEventArgs e)
        {
            EventHandler<SelectionChangedEventArgs> handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// relativeTo must be a boxed int. Stepping past Maximum wraps: 240 gives 241, which
        /// exceeds 240, so 20 is returned.
        /// </summary>
        public object GetNext(object relativeTo)
        {
            int bpm = (int)relativeTo + 1;
            return bpm <= Maximum ? bpm : Minimum;
        }

        /// <summary>
        /// Mirror of GetNext: 20 gives 19, below Minimum, so 240 is returned.
        /// </summary>
        public object GetPrevious(object relativeTo)
        {
            int bpm =(int)relativeTo - 1;
            return bpm >= Minimum ? bpm : Maximum;        
        }

        private int minimum = 20;
        private int maximum = 240;
        private int selectedItem = 1;


        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                int oldValue = selectedItem;
                // The cast throws unless value is a boxed int; an equal value raises no event.
                int newValue = (int)value;

                if (oldValue != newValue)
                {
                    selectedItem = newValue;
                    this.OnSelectedChanged(new SelectionChangedEventArgs(
                    new[] { oldValue }, new[] { newValue }));
                }
            }
        }

        public int Minimum
        {
            get
            {
                return minimum;
            }
            // If the selection is 30 and Minimum becomes 40, the selection moves to 40 and
            // SelectionChanged fires with 30 removed and 40 added.
            set
            {
                minimum = value;
                if (selectedItem < minimum)
                {
                    SelectedItem = value;
                }
            }
        }

        public int Maximum
        {
            get
            {
                return maximum;
            }
            // Same rule at the top: lowering Maximum below the selection moves the selection down
            // to it.
            set
            {
                maximum = value;
                if (selectedItem > maximum)
                {
                    SelectedItem = value;
                }
            }
        }

    }
}
