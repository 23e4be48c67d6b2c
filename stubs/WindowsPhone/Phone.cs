// Stand-in of the phone platform: the page and frame, the toolkit's pickers, the app bar, the
// Marketplace tasks, the ad control and the settings store. The tasks print what the phone would
// open and answer nothing; the ad control shows no ad; the settings go to a file in the running
// program's output folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public object Content { get; set; }
        public ApplicationBar ApplicationBar { get; set; }
        public PhoneApplicationFrame NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        /// <summary>
        /// The page gets empty event arguments, where the phone's carry the Uri of the page.
        /// </summary>
        internal void NavigatedTo() => OnNavigatedTo(new NavigationEventArgs());
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationPage Content { get; private set; }
        public bool CanGoBack => backStack.Count > 0;

        /// <summary>
        /// Creates the page of the x:Class that the app's XAML at this uri names.
        /// </summary>
        public void Navigate(Uri source)
        {
            var assembly = Application.Current.GetType().Assembly;
            string type = (string)Xaml.Read(assembly, source.OriginalString.TrimStart('/')).Attribute(XName.Get("Class", Xaml.X));
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(type, true));
            if (Content != null)
            {
                backStack.Push(Content);
            }
            Show(page);
        }

        public void GoBack() => Show(backStack.Pop());

        /// <summary>
        /// The page being left gets no OnNavigatedFrom call, which the phone makes before showing
        /// the next page.
        /// </summary>
        private void Show(PhoneApplicationPage page)
        {
            page.NavigationService = this;
            Content = page;
            page.NavigatedTo();
        }
    }

    /// <summary>
    /// Raises SelectionChanged on every change of SelectedIndex, also one made in code.
    /// </summary>
    public class ListPicker : FrameworkElement
    {
        private int selectedIndex = -1;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate FullModeItemTemplate { get; set; }
        public object SelectedItem => selectedIndex < 0 ? null : ItemsSource.Cast<object>().ElementAt(selectedIndex);

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                {
                    return;
                }
                object removed = SelectedItem;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Items(removed), Items(SelectedItem)));
            }
        }

        private static object[] Items(object item) => item == null ? new object[0] : new[] { item };
    }
}

namespace Microsoft.Phone.Controls.Primitives
{
    public interface ILoopingSelectorDataSource
    {
        object GetNext(object relativeTo);
        object GetPrevious(object relativeTo);
        object SelectedItem { get; set; }
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class LoopingSelector : FrameworkElement
    {
        public ILoopingSelectorDataSource DataSource { get; set; }
        public bool IsExpanded { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<ApplicationBarIconButton> Buttons { get; } = new List<ApplicationBarIconButton>();
    }

    public class ApplicationBarIconButton
    {
        public Uri IconUri { get; set; }
        public string Text { get; set; }

        public event EventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications, Music }

    public class MarketplaceReviewTask
    {
        public void Show() => Console.WriteLine("Marketplace: review of this app");
    }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }

        public void Show() => Console.WriteLine($"Marketplace: details of {ContentIdentifier ?? "this app"} ({ContentType})");
    }
}

namespace AdDuplex
{
    public class AdControl : FrameworkElement
    {
        public string AppId { get; set; }
    }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Values keep their types: each is written as key, type and invariant text, one a line.
    /// </summary>
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "ApplicationSettings.txt");
        private static IsolatedStorageSettings applicationSettings;

        public static IsolatedStorageSettings ApplicationSettings => applicationSettings ??= Load();

        public bool Contains(string key) => ContainsKey(key);

        /// <summary>
        /// Settings reach the file only when Save is called, whereas the phone also saves
        /// ApplicationSettings when the app closes.
        /// </summary>
        public void Save()
        {
            File.WriteAllLines(file, this.Select(pair => pair.Key + "\t" + pair.Value.GetType() + "\t"
                + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] fields = line.Split('\t', 3);
                settings[fields[0]] = Convert.ChangeType(fields[2], Type.GetType(fields[1]), CultureInfo.InvariantCulture);
            }
            return settings;
        }
    }
}
