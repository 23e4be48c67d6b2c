#pragma warning disable 1591

namespace WP7_Metronome {
    
    
    public partial class MainPage {
        
        internal System.Windows.Media.Animation.Storyboard BlinkFullBar;
        
        internal System.Windows.Media.Animation.ColorAnimationUsingKeyFrames BlinkAnimation;
        
        internal System.Windows.Media.Animation.ObjectAnimationUsingKeyFrames BeatAnimation;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel TitlePanel;
        
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        
        internal System.Windows.Controls.TextBlock PageTitle;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.DataTemplate PickerItemTemplate;
        
        internal System.Windows.DataTemplate PickerFullModeItemTemplate;
        
        internal System.Windows.Controls.Grid bpmSelectorGrid;
        
        internal Microsoft.Phone.Controls.Primitives.LoopingSelector bpmSelector;
        
        internal System.Windows.Controls.Grid lsMock;
        
        internal System.Windows.Controls.TextBlock mockminus1;
        
        internal System.Windows.Controls.TextBlock mockminus2;
        
        internal System.Windows.Controls.TextBlock mockplus1;
        
        internal System.Windows.Controls.TextBlock mockplus2;
        
        internal Microsoft.Phone.Controls.ListPicker tempoPresetPicker;
        
        internal Microsoft.Phone.Controls.ListPicker timeSignaturePicker;
        
        internal System.Windows.Shapes.Rectangle tap;
        
        internal System.Windows.Controls.TextBlock beatNo;
        
        internal AdDuplex.AdControl adDuplexAd;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton appbarStartButton;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton appbarMuteButton;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton appbarSettingsButton;
        
        internal Microsoft.Phone.Shell.ApplicationBarIconButton appbarAboutButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/WP7_MetronomeFree1_5;component/MainPage.xaml", System.UriKind.Relative));
            this.BlinkFullBar = ((System.Windows.Media.Animation.Storyboard)(this.FindName("BlinkFullBar")));
            this.BlinkAnimation = ((System.Windows.Media.Animation.ColorAnimationUsingKeyFrames)(this.FindName("BlinkAnimation")));
            this.BeatAnimation = ((System.Windows.Media.Animation.ObjectAnimationUsingKeyFrames)(this.FindName("BeatAnimation")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.PickerItemTemplate = ((System.Windows.DataTemplate)(this.FindName("PickerItemTemplate")));
            this.PickerFullModeItemTemplate = ((System.Windows.DataTemplate)(this.FindName("PickerFullModeItemTemplate")));
            this.bpmSelectorGrid = ((System.Windows.Controls.Grid)(this.FindName("bpmSelectorGrid")));
            this.bpmSelector = ((Microsoft.Phone.Controls.Primitives.LoopingSelector)(this.FindName("bpmSelector")));
            this.lsMock = ((System.Windows.Controls.Grid)(this.FindName("lsMock")));
            this.mockminus1 = ((System.Windows.Controls.TextBlock)(this.FindName("mockminus1")));
            this.mockminus2 = ((System.Windows.Controls.TextBlock)(this.FindName("mockminus2")));
            this.mockplus1 = ((System.Windows.Controls.TextBlock)(this.FindName("mockplus1")));
            this.mockplus2 = ((System.Windows.Controls.TextBlock)(this.FindName("mockplus2")));
            this.tempoPresetPicker = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("tempoPresetPicker")));
            this.timeSignaturePicker = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("timeSignaturePicker")));
            this.tap = ((System.Windows.Shapes.Rectangle)(this.FindName("tap")));
            this.beatNo = ((System.Windows.Controls.TextBlock)(this.FindName("beatNo")));
            this.adDuplexAd = ((AdDuplex.AdControl)(this.FindName("adDuplexAd")));
            this.appbarStartButton = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("appbarStartButton")));
            this.appbarMuteButton = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("appbarMuteButton")));
            this.appbarSettingsButton = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("appbarSettingsButton")));
            this.appbarAboutButton = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("appbarAboutButton")));
        }
    }
}

#pragma warning restore 1591
