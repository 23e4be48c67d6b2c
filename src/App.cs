using System.Windows;
using Microsoft.Phone.Controls;

namespace WP7_Metronome
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that holds the app's pages; the phone navigates it to the DefaultTask page of
        /// WMAppManifest.xml.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            RootFrame = new PhoneApplicationFrame();
        }
    }
}
