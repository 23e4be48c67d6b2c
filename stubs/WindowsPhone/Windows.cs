// Stand-in of the phone platform: the Silverlight elements, brushes, input events and storyboards
// that the app and its XAML use. They hold their state and raise their events; nothing is laid out,
// drawn or animated.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public class DataTemplate { }

    /// <summary>
    /// A lookup that finds nothing falls back to the parent: a page's resources to the
    /// application's, and those to the phone's theme.
    /// </summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
        internal ResourceDictionary Parent;

        public new object this[object key]
        {
            get { return TryGetValue(key, out object value) ? value : Parent?[key]; }
            set { base[key] = value; }
        }
    }

    public class FrameworkElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        private ResourceDictionary resources;

        public ResourceDictionary Resources
        {
            get { return resources ??= new ResourceDictionary { Parent = Application.Current?.Resources ?? Application.Theme }; }
        }

        public Visibility Visibility { get; set; }

        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Names are registered only on the root that LoadComponent filled, so FindName on any
        /// other element gives null, where Silverlight searches the element's namescope.
        /// </summary>
        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object element) ? element : null;
        }

        internal void RaiseMouseLeftButtonDown() => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
        internal void RaiseManipulationStarted() => ManipulationStarted?.Invoke(this, new ManipulationStartedEventArgs());
        internal void RaiseManipulationCompleted() => ManipulationCompleted?.Invoke(this, new ManipulationCompletedEventArgs());
    }
}

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<object> Children { get; } = new List<object>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    /// <summary>
    /// CheckBox derives from Button here, not from ToggleButton and ButtonBase as in Silverlight,
    /// so a search for Button elements also finds check boxes.
    /// </summary>
    public class CheckBox : Button
    {
        public bool? IsChecked { get; set; } = false;
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }
        public IList RemovedItems { get; }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public abstract class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
        public List<object> Children { get; } = new List<object>();
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Begin only marks the storyboard running; no key frame is applied and it never completes,
        /// unlike Silverlight, which animates its targets over time.
        /// </summary>
        public void Begin() => IsRunning = true;
        public void Stop() => IsRunning = false;
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }

        public static KeyTime FromTimeSpan(TimeSpan timeSpan) => new KeyTime { TimeSpan = timeSpan };
    }

    public class KeyFrame<T>
    {
        public KeyTime KeyTime { get; set; }
        public T Value { get; set; }
    }

    public class DiscreteColorKeyFrame : KeyFrame<Color> { }

    public class DiscreteObjectKeyFrame : KeyFrame<object> { }

    public class AnimationUsingKeyFrames<T>
    {
        public List<KeyFrame<T>> KeyFrames { get; } = new List<KeyFrame<T>>();
    }

    public class ColorAnimationUsingKeyFrames : AnimationUsingKeyFrames<Color> { }

    public class ObjectAnimationUsingKeyFrames : AnimationUsingKeyFrames<object> { }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs { }

    public class ManipulationStartedEventArgs : RoutedEventArgs { }

    public class ManipulationDeltaEventArgs : RoutedEventArgs { }

    public class ManipulationCompletedEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }
}
