#pragma warning disable 1591

namespace WP7_Metronome {
    
    
    public partial class AboutPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal AdDuplex.AdControl adDuplexAd;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/WP7_MetronomeFree1_5;component/AboutPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.adDuplexAd = ((AdDuplex.AdControl)(this.FindName("adDuplexAd")));
        }
    }
}

#pragma warning restore 1591
