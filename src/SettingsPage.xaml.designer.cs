#pragma warning disable 1591

namespace WP7_Metronome {
    
    
    public partial class SettingsPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.ListPicker soundPicker;
        
        internal System.Windows.Controls.CheckBox highlight1stCheckBox;
        
        internal System.Windows.Controls.CheckBox showBeatNoCheckBox;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/WP7_MetronomeFree1_5;component/SettingsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.soundPicker = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("soundPicker")));
            this.highlight1stCheckBox = ((System.Windows.Controls.CheckBox)(this.FindName("highlight1stCheckBox")));
            this.showBeatNoCheckBox = ((System.Windows.Controls.CheckBox)(this.FindName("showBeatNoCheckBox")));
        }
    }
}

#pragma warning restore 1591
