/*
 * Shows and edits three saved settings: the constructor copies the sound name, the first-beat
 * highlight flag and the beat-number flag from AppSettings into the picker and check boxes, and
 * each control's handler writes its new value straight back to AppSettings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace WP7_Metronome
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        private AppSettings settings = new AppSettings();

        // the sounds of MainPage's SoundTable
        private String[] sounds = { "Tic Tac", "Sticks", "Klik Klok", "Zoom", "Zip Zap", "Blimp" };

        public SettingsPage()
        {
            InitializeComponent();

            soundPicker.ItemsSource = sounds;
            // IndexOf gives -1 when the saved name is not one of the six names in sounds.
            soundPicker.SelectedIndex = Array.IndexOf(sounds, settings.SoundSetting);
            highlight1stCheckBox.IsChecked = settings.Highlight1stSetting;
            showBeatNoCheckBox.IsChecked = settings.ShowBeatNoSetting;
        }

        private void soundPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // the first selection shows the saved sound
            if (e.RemovedItems.Count == 0)
            {
                return;
            }

            settings.SoundSetting = (String)soundPicker.SelectedItem;
        }

        private void highlight1stCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so comparing it with true turns null into false.
            settings.Highlight1stSetting = highlight1stCheckBox.IsChecked == true;
        }

        private void showBeatNoCheckBox_Click(object sender, RoutedEventArgs e)
        {
            settings.ShowBeatNoSetting = showBeatNoCheckBox.IsChecked == true;
        }
    }
}
