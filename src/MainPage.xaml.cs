/*
 * Drives the metronome page: it loads click sounds into a table, fills the tempo preset and time
 * signature pickers, and takes the starting tempo from saved settings. Tapping, picking a preset,
 * turning the dial, changing the time signature and pressing start all end in updateTempo, which
 * builds one bar of audio as a "hi" click and then "lo" clicks, each padded to one beat, plays it
 * in a loop and rebuilds the blink and beat-number key frames to the same length. isInitialized
 * keeps the change handlers idle while the constructor fills the controls, and isUpdating tells
 * them that updateTempo itself is moving the dial or preset picker. The lists, sound table and
 * silence buffer must be filled before updateTempo runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using Color = System.Windows.Media.Color;


namespace WP7_Metronome
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Bounds that tap tempos are clamped to; they are also the outer ends of the first and
        /// last presets.
        /// </summary>
        private const int mintempo = 20;
        private const int maxtempo = 240;
        /// <summary>
        /// At most this many intervals between taps are averaged, so at most five taps count.
        /// </summary>
        private const int maxtaps = 4;
        /// <summary>
        /// readTicAudio rejects any WAV file that does not match these three values, which is what
        /// lets updateTempo reckon 4 bytes per stereo frame.
        /// </summary>
        private const int audioSampleRate = 44100;
        private const int audioNofChannels = 2;
        private const int audioSampleSize = 16;

        /// <summary>
        /// Kept as a double because tapping yields fractional tempos; the dial and mockup labels
        /// use the rounded value.
        /// </summary>
        private double tempo = 120;

        private AppSettings settings = new AppSettings();

        /// <summary>
        /// ticeffect owns the bar's audio buffer and ticsound is its looping instance; updateTempo
        /// replaces both together.
        /// </summary>
        private SoundEffect ticeffect;
        private SoundEffectInstance ticsound;
        /// <summary>
        /// Toggled between 1 and 0 by Mute_Click and copied onto every new instance, so muting
        /// survives a rebuild.
        /// </summary>
        private float volume = 1.0f;
        private bool isInitialized = false;
        private bool isRunning = false;
        private bool isUpdating = false;

        /// <summary>
        /// Keys are a sound name plus " lo" or " hi"; updateTempo looks up both for the saved
        /// sound.
        /// </summary>
        public Dictionary<String, byte[]> SoundTable = new Dictionary<String, byte[]>();
        /// <summary>
        /// 4 * 2646000 / 20 = 529200 bytes, one beat at the slowest tempo, so it can pad any click
        /// shorter than a beat.
        /// </summary>
        private byte[] silencebuffer = new byte[4 * 2646000 / mintempo];

        /// <summary>
        /// Newest tap on top: First() and ElementAt(0) give the most recent time.
        /// </summary>
        private Stack<DateTime> tapmemory = new Stack<DateTime>();

        private List<TempoPresetItem> tempoPresets =new List<TempoPresetItem>();
        private List<TimeSignatureItem> timeSignatureItems = new List<TimeSignatureItem>();

        // Constructor
        public MainPage()
        {
            InitializeComponent();
            
            // Falls back to 120 when nothing is saved.
            tempo = settings.BpmSetting;
            
            // load the wav data for each sound...
            SoundTable.Add("Tic Tac lo", readTicAudio("Resources\\s1_lo.wav"));
            // The saved SoundSetting must name a sound that has both entries here, or the
            // dictionary lookup in updateTempo throws; the default "Tic Tac" matches the first
            // pair.
            SoundTable.Add("Tic Tac hi", readTicAudio("Resources\\s1_hi.wav"));
            SoundTable.Add("Sticks lo", readTicAudio("Resources\\s2a_lo.wav"));
            SoundTable.Add("Sticks hi", readTicAudio("Resources\\s2a_hi.wav"));
            SoundTable.Add("Klik Klok lo", readTicAudio("Resources\\s6_lo.wav"));
            SoundTable.Add("Klik Klok hi", readTicAudio("Resources\\s6_hi.wav"));
            SoundTable.Add("Zoom lo", readTicAudio("Resources\\s7_lo.wav"));
            SoundTable.Add("Zoom hi", readTicAudio("Resources\\s7_hi.wav"));
            SoundTable.Add("Zip Zap lo", readTicAudio("Resources\\s8_lo.wav"));
            SoundTable.Add("Zip Zap hi", readTicAudio("Resources\\s8_hi.wav"));
            SoundTable.Add("Blimp lo", readTicAudio("Resources\\s9_lo.wav"));
            SoundTable.Add("Blimp hi", readTicAudio("Resources\\s9_hi.wav"));

            // populate the tempo preset picker
            tempoPresets.Add(new TempoPresetItem("Grave (<40)",mintempo, 40));
            // Neighbouring ranges share their end values, and findTempo takes the first match, so
            // 40 selects Grave, not Largo.
            tempoPresets.Add(new TempoPresetItem("Largo (40-60)",40, 60));
            tempoPresets.Add(new TempoPresetItem("Larghetto (60-66)",60, 66));
            tempoPresets.Add(new TempoPresetItem("Adagio (67-76)",66, 76));
            tempoPresets.Add(new TempoPresetItem("Andante (76-108)",76, 108));
            tempoPresets.Add(new TempoPresetItem("Moderato (108-120)",108, 120));
            tempoPresets.Add(new TempoPresetItem("Allegro (120-140)",120, 140));
            tempoPresets.Add(new TempoPresetItem("Vivace (140-168)",140, 168));
            tempoPresets.Add(new TempoPresetItem("Presto (168-200)",168, 200));
            tempoPresets.Add(new TempoPresetItem("Prestissimo (>200)",200, maxtempo));

            tempoPresetPicker.ItemsSource = tempoPresets;
            // Picks the preset whose range holds the saved tempo, or -1 if none does.
            tempoPresetPicker.SelectedIndex = findTempo(tempo);

            // populate the time signature picker
            timeSignatureItems.Add(new TimeSignatureItem(2,4));
            // A list position is what TimeSignatureSetting stores, so the saved default of 2
            // selects 4/4; reordering this list changes what saved values mean.
            timeSignatureItems.Add(new TimeSignatureItem(3,4));
            timeSignatureItems.Add(new TimeSignatureItem(4, 4));
            timeSignatureItems.Add(new TimeSignatureItem(5, 4));
            timeSignatureItems.Add(new TimeSignatureItem(6, 8));
            timeSignatureItems.Add(new TimeSignatureItem(7, 8));
            timeSignatureItems.Add(new TimeSignatureItem(8, 8));
            timeSignatureItems.Add(new TimeSignatureItem(9, 8));
            timeSignaturePicker.ItemsSource = timeSignatureItems;
            // The picker's first selection removes nothing, so
            // timeSignaturePicker_SelectionChanged ignores it.
            timeSignaturePicker.SelectedIndex = settings.TimeSignatureSetting;

            // init the bpm selector
            bpmSelector.IsExpanded = true;
            // If this reaches BpmDataSource_SelectionChanged, it returns at once because
            // isInitialized is still false.
            bpmSelector.DataSource.SelectedItem = (int)tempo;

            // to enable/disable buttons       
            this.appbarStartButton = this.ApplicationBar.Buttons[0] as ApplicationBarIconButton;
            // Buttons are taken by position, so the app bar must list start, mute, settings and
            // about in that order.
            this.appbarMuteButton = this.ApplicationBar.Buttons[1] as ApplicationBarIconButton;
            this.appbarSettingsButton = this.ApplicationBar.Buttons[2] as ApplicationBarIconButton;
            this.appbarAboutButton = this.ApplicationBar.Buttons[3] as ApplicationBarIconButton;

            // for no sound...
            Array.Clear(silencebuffer, 0, silencebuffer.Length);

            // Set last so selections made above do not start playback.
            isInitialized = true;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs args)
        {
            // Refreshes the neighbour labels for the current tempo; playback is rebuilt only when
            // isRunning is still set on arrival.
            updateLoopingSelectorMockup();

            if (isRunning)
            {
                updateTempo();
            }
        }

        private void updateLoopingSelectorMockup()
        {
            // The "minus" labels show GetPrevious and the "plus" labels show GetNext, so the
            // numbers wrap through 240 and 20 just as the dial does.
            object rel = (int)Math.Round(tempo);
            // For 120 the labels read 119, 118, 121 and 122; for 240 the plus labels read 20 and
            // 21.
            mockminus1.Text = String.Format("{0}", bpmSelector.DataSource.GetPrevious(rel));
            mockminus2.Text = String.Format("{0}", bpmSelector.DataSource.GetPrevious(bpmSelector.DataSource.GetPrevious(rel)));
            mockplus1.Text = String.Format("{0}", bpmSelector.DataSource.GetNext(rel));
            mockplus2.Text = String.Format("{0}", bpmSelector.DataSource.GetNext(bpmSelector.DataSource.GetNext(rel)));
        }

        #region local model management / playback

        /// <summary>
        /// Linear scan with inclusive bounds that returns the first match: 66 lies in both
        /// Larghetto and Adagio and yields index 2.
        /// </summary>
        private int findTempo(double bpm)
        {
            for (int t = 0; t < tempoPresets.Count; t++)
            {
                if ((bpm <= tempoPresets[t].bpm_max) && (bpm >= tempoPresets[t].bpm_min))
                {
                    return t;
                }
            }
            return -1;
        }

        private void updateTempo()
        {
            // Raised for the whole rebuild so the dial and preset handlers, triggered by the next
            // two lines, do not rebuild again.
            isUpdating = true;

            // If the dial value changes and BpmDataSource_SelectionChanged runs, it sets tempo to
            // this rounded integer before the lines below read it, so a tapped 123.4 is saved as
            // 123.
            bpmSelector.DataSource.SelectedItem = (int)(Math.Round(tempo));
            tempoPresetPicker.SelectedIndex = findTempo(tempo);
            settings.BpmSetting = tempo;

            // The old instance must stop before a new buffer is built; it and its SoundEffect are
            // disposed only after the replacement SoundEffect has been created.
            stopTic();

            byte[] h = SoundTable[settings.SoundSetting + " hi"];
            byte[] l = SoundTable[settings.SoundSetting + " lo"];

            // At 120 BPM: 2646000 / 120 = 22050 frames, times 4 gives 88200 bytes, half a second
            // of audio.
            int tiklen = 4 * (int) Math.Round(2646000f / tempo);      // 4 bytes per stereo frame, 60s with 44,1kHz

            // Clicks per bar come from the saved time signature: 6/8 gives six beats.
            int beat= timeSignatureItems[settings.TimeSignatureSetting].Beat;

            // One whole bar; looping it repeats the bar.
            byte[] buffer = new byte[tiklen * beat];

            int pos = 0;
            // A click longer than a beat is cut to the beat length.
            int len = Math.Min(h.Length, tiklen);
            Buffer.BlockCopy(h, 0, buffer, pos, len);
            pos += len;
            if (len < tiklen)
            {
                // Pads the click with zeros up to the beat length. The silence buffer holds a whole
                // beat at 20 BPM, so even an empty click fits.
                Buffer.BlockCopy(silencebuffer, 0, buffer, pos, tiklen - len);
                pos += tiklen - len;
            }

            // The plain click is trimmed the same way, once, and reused for beats 2 to the last.
            len = Math.Min(l.Length, tiklen);

            for (int b=1;b<beat;b++)
            {
                Buffer.BlockCopy(l, 0, buffer, pos, len);
                pos += len;
                if (len < tiklen)
                {
                    Buffer.BlockCopy(silencebuffer, 0, buffer, pos, tiklen - len);
                    pos += tiklen - len;
                }
            }


            // The buffer is 16-bit stereo PCM at 44100 Hz, matching what readTicAudio accepted.
            SoundEffect se = new SoundEffect(buffer, audioSampleRate, AudioChannels.Stereo);
            // Only the very first call finds nothing to dispose; after that both old objects are
            // released together.
            if (ticsound!=null) 
            {
                ticsound.Dispose();
                ticeffect.Dispose();
            }
            ticeffect = se;
            ticsound = se.CreateInstance();
            // Looping the bar keeps the clicks going with no timer.
            ticsound.IsLooped = true;
            ticsound.Volume = volume;

            // The storyboard is stopped before its key frames are cleared and rebuilt.
            BlinkFullBar.Stop();

            BlinkAnimation.KeyFrames.Clear();
            BeatAnimation.KeyFrames.Clear();

            // do this later for changes of the accent color while running...
            Color cHigh = (Color)Resources["PhoneAccentColor"];
            Color cLow = (Color)Resources["PhoneForegroundColor"];
            Color cNone = (Color)Resources["PhoneBackgroundColor"];

            // At 120 BPM each beat lasts 500 ms: lit for 200 ms, then dark for lowMs = 300 ms; at
            // 240 BPM the dark part shrinks to 50 ms.
            double highMs = 200; //max 4 beats per second ! maximum of 240bpm accepted
            double lowMs = 60000f / tempo - highMs;
            double pp = 0;

            // Each beat adds a lit frame at pp and a dark frame 200 ms later, and pp advances by
            // one full beat of 60000 / tempo ms.
            for (int b=1;b<=beat;b++)
            {
                DiscreteColorKeyFrame ckfHigh = new DiscreteColorKeyFrame();
                DiscreteColorKeyFrame ckfLow = new DiscreteColorKeyFrame();

                DiscreteObjectKeyFrame okfText = new DiscreteObjectKeyFrame();
                  
                ckfHigh.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(pp));
                // Only the first beat can take the accent color, and only when Highlight1st is on.
                ckfHigh.Value = b==1 && settings.Highlight1stSetting ? cHigh : cLow;

                // The beat number changes at the same moment the beat lights up.
                okfText.KeyTime = ckfHigh.KeyTime;
                okfText.Value = String.Format("{0}",b);

                pp += highMs;

                ckfLow.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(pp));
                ckfLow.Value = cNone;

                pp += lowMs;

                BlinkAnimation.KeyFrames.Add(ckfHigh);
                BlinkAnimation.KeyFrames.Add(ckfLow);
                if (settings.ShowBeatNoSetting)
                {
                    // With ShowBeatNo off, BeatAnimation is left with no key frames.
                    BeatAnimation.KeyFrames.Add(okfText);
                }
            }

            // A closing dark frame at the end of the bar puts the last key time at the full bar
            // length, so the color cycle lasts about as long as the audio bar.
            DiscreteColorKeyFrame lastckfLow = new DiscreteColorKeyFrame();
            lastckfLow.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(pp));
            lastckfLow.Value = cNone;
            BlinkAnimation.KeyFrames.Add(lastckfLow);


            // Sound and animation start together so the flashes line up with the clicks.
            ticsound.Play();
            BlinkFullBar.Begin();

            // Shows the pause icon and sets isRunning.
            resetStartButton();
            isUpdating = false;
        }

        /// <summary>
        /// Stops but keeps the instance; updateTempo disposes it when it builds the next one.
        /// </summary>
        private void stopTic()
        {
            if (ticsound!=null) 
            {
                ticsound.Stop();
            }
            BlinkFullBar.Stop();
            isRunning = false;
            this.appbarStartButton.IconUri = new Uri("/images/appbar.transport.play.rest.png", UriKind.Relative);
            this.appbarStartButton.Text = "start";
        }
        #endregion

        #region the tempo TAP
        /// <summary>
        /// Every tap stops playback. A first tap, or one more than 3 s after the previous tap,
        /// starts a new series and sets no tempo. Otherwise the up to four newest intervals are
        /// averaged: taps 500 ms apart give 60000 / 500 = 120 BPM, and taps 200 ms apart give 300,
        /// clamped to 240.
        /// </summary>
        private void tap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // stop it, if running
            DateTime now = DateTime.Now;

            stopTic();
            
            tap.Fill = Resources["PhoneAccentBrush"] as Brush;

            if (tapmemory.Count == 0)
            {
                tapmemory.Push(now);
                return;
            }

            // Measured from the previous tap, since now has not been pushed yet.
            TimeSpan diff = now - tapmemory.First();
            if (diff.TotalSeconds > 3)
            {
                tapmemory.Clear();
                tapmemory.Push(now);
                return;
            }

            tapmemory.Push(now);

            double t = 0;
            int n = 0;
            for (int i = 0; i < maxtaps; i++)
            {
                // Ends when no older tap is left to pair with; at least two taps are stored here,
                // so n is at least 1 and the division below is defined.
                if (i + 2 > tapmemory.Count)
                {
                    break;
                }
                // Newer minus older, so each interval is positive.
                TimeSpan d = tapmemory.ElementAt(i) - tapmemory.ElementAt(i + 1);
                t += d.TotalMilliseconds;
                n+=1;
            }
            t /= n;

            double b = 60000f / t; // = beats per minute
            if (b < mintempo)
            {
                b = mintempo;
            }
            if (b > maxtempo)
            {
                b = maxtempo;
            }
            tempo = b;
                    
            updateLoopingSelectorMockup();
            updateTempo();
            return;
        }

        #endregion

        #region picker handling
        /// <summary>
        /// A picked preset sets the tempo to its range midpoint: Allegro (120, 140) gives 130.
        /// </summary>
        private void tempoPresetPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInitialized) { return; }

            // Skips the first selection, which removes nothing, so loading the picker does not
            // start playback, and the move that updateTempo makes to the range of the tempo, so
            // only a preset that the user picks sets its midpoint.
            if (e.RemovedItems.Count == 0 || isUpdating)
            {
                return;
            }

            tempo = ((TempoPresetItem)e.AddedItems[0]).bpm;
            updateLoopingSelectorMockup();

            updateTempo();
        }

        private void timeSignaturePicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInitialized) { return; }

            if (e.RemovedItems.Count == 0)
            {
                return;
            }

            // Stores the list position, which updateTempo reads back to get the beat count.
            settings.TimeSignatureSetting = timeSignaturePicker.SelectedIndex ;

            updateTempo();
        }


        #endregion

        /// <summary>
        /// Dial values are whole numbers, so tempo loses any fraction here; during updateTempo only
        /// tempo is updated, with no second rebuild.
        /// </summary>
        private void BpmDataSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isInitialized) { return; }

            tempo = (int)e.AddedItems[0];
            if (!isUpdating)
            {
                updateTempo();
            }
        }

        /// <summary>
        /// Touching a picker stops playback until a new value rebuilds it.
        /// </summary>
        private void listPicker_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            stopTic();
        }


        private void bpmSelector_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
        }

        private void bpmSelector_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Shows the static neighbour labels once the dial has been moved.
            lsMock.Visibility = System.Windows.Visibility.Visible;
        }

        private void bpmSelector_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            lsMock.Visibility = System.Windows.Visibility.Visible;
        }

        private void Info_Click(object sender, EventArgs e)
        {
            // Playback stops before the page is left.
            stopTic();

            NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative));
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            stopTic();

            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
            
        }

        private void Mute_Click(object sender, EventArgs e)
        {
            // Toggles on the exact value 1, the only non-zero value this page assigns; the running
            // instance is changed at once when one exists.
            if (volume == 1f)
            {
                this.volume = 0;
                this.appbarMuteButton.IconUri = new Uri("/images/appbar.speaker.png", UriKind.Relative);
                if (ticsound != null)
                {
                    ticsound.Volume = this.volume;
                }
            }
            else 
            {
                this.volume = 1f;
                this.appbarMuteButton.IconUri = new Uri("/images/appbar.mute.png", UriKind.Relative);
                if (ticsound != null)
                {
                    ticsound.Volume = this.volume;
                }
            }
        }

        private void Start_Click(object sender, EventArgs e)
        {
            // Start rebuilds from the current settings rather than resuming the old buffer.
            if (isRunning)
            {
                stopTic();
            }
            else
            {
                updateTempo();
            }
        }

        private void resetStartButton()
        {
            // Sets isRunning, which stopTic clears.
            this.appbarStartButton.IconUri = new Uri("/images/appbar.transport.pause.rest.png", UriKind.Relative);
            this.appbarStartButton.Text = "pause";
            isRunning = true;
        }

        // this function reads the wav files

        private byte[] readTicAudio(string resourceName)
        {
            
            using Stream stream = TitleContainer.OpenStream(resourceName);
            using BinaryReader rdr = new BinaryReader(stream);

            // Reads a RIFF/WAVE header field by field in file order; the RIFF and fmt values are
            // read only to move past them.
            int riffString = rdr.ReadInt32();
            int riffLength = rdr.ReadInt32();
            int riffTag = rdr.ReadInt32();
            int fmtString = rdr.ReadInt32();
            int fmtLength = rdr.ReadInt32();
            short fmtAudioFormat = rdr.ReadInt16();

            int channels = rdr.ReadInt16();
            // Any file that is not stereo, 44100 Hz, 16-bit throws, so every entry in SoundTable
            // shares the format updateTempo assumes.
            if (channels != audioNofChannels)
            {
                throw new Exception(String.Format("Invalid nof channels {0} in {1}",channels,resourceName));
            }
            int sampleRate = rdr.ReadInt32();
            if (sampleRate != audioSampleRate)
            {
                throw new Exception(String.Format("Invalid sample rate {0} in {1}", sampleRate, resourceName));
            }
            int byteRate = rdr.ReadInt32();
            short blockAlign = rdr.ReadInt16();
            short bitsPerSample = rdr.ReadInt16();
            if (bitsPerSample != audioSampleSize) 
            {
                throw new Exception(String.Format("Invalid sample size {0} in {1}", bitsPerSample, resourceName));
            }
            // An 18-byte fmt chunk carries a size field plus that many extra bytes, both skipped
            // to reach the next chunk.
            if (fmtLength == 18)
            {
                Int16 fmtExtraSize = rdr.ReadInt16();
                rdr.ReadBytes(fmtExtraSize);
            }
            // The chunk after fmt is taken as the data chunk, and its declared length of raw PCM
            // bytes is returned.
            int dataString = rdr.ReadInt32();
            int dataLength = rdr.ReadInt32();
            byte[] AudioData = rdr.ReadBytes(dataLength);
            return AudioData;
        }

    }
}
