// Stand-in of the phone's shell: starts the app on the DefaultTask page of its manifest and
// delivers the user's touches as commands typed one a line (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using AdDuplex;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Primitives;
using Microsoft.Phone.Shell;

var shell = new PhoneHost.Shell();
for (string line; (line = Console.ReadLine()) != null && shell.Run(line);) { }

namespace PhoneHost
{
    public class Shell
    {
        public readonly WP7_Metronome.App App = new WP7_Metronome.App();

        public Shell()
        {
            XElement task = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"))
                .Descendants().First(e => e.Name.LocalName == "DefaultTask");
            App.RootFrame.Navigate(new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative));
        }

        PhoneApplicationPage Page => App.RootFrame.Content;

        /// <summary>
        /// Runs one command; false once the user quits or backs out of the app.
        /// </summary>
        public bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string command = words[0], argument = words.Length > 1 ? words[1] : "";
            string[] args = argument.Split(' ');
            object element = Page.FindName(args[0]);
            switch (command)
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "back":
                    if (!App.RootFrame.CanGoBack)
                    {
                        return false;
                    }
                    App.RootFrame.GoBack();
                    return true;
                case "show":
                    Show();
                    return true;
                case "click":
                    Button pressed = Elements(Page).OfType<Button>().FirstOrDefault(b => b == element || b.Content as string == argument);
                    ApplicationBarIconButton barButton = Page.ApplicationBar?.Buttons.FirstOrDefault(b => b == element || b.Text == argument);
                    if (pressed != null)
                    {
                        pressed.RaiseClick();
                    }
                    else if (barButton != null)
                    {
                        barButton.RaiseClick();
                    }
                    else
                    {
                        return Unknown("no button " + argument);
                    }
                    return true;
                case "tap" when element is FrameworkElement touched:
                    // A tap raises only MouseLeftButtonDown here; on the phone a touch also raises
                    // MouseLeftButtonUp when the finger lifts.
                    touched.RaiseMouseLeftButtonDown();
                    return true;
                case "check" when element is CheckBox box:
                    box.IsChecked = box.IsChecked != true;
                    box.RaiseClick();
                    return true;
                case "pick" when element is ListPicker picker:
                    if (args.Length < 2 || !int.TryParse(args[1], out int index) || index < 0
                        || index >= picker.ItemsSource.Cast<object>().Count())
                    {
                        return Unknown("no item " + argument);
                    }
                    picker.RaiseManipulationStarted();
                    picker.SelectedIndex = index;
                    return true;
                case "spin" when element is LoopingSelector selector:
                    ILoopingSelectorDataSource source = selector.DataSource;
                    object value = source.SelectedItem;
                    string wanted = args.ElementAtOrDefault(1);
                    do
                    {
                        value = source.GetNext(value);
                    }
                    while (value.ToString() != wanted && !Equals(value, source.SelectedItem));
                    if (value.ToString() != wanted)
                    {
                        return Unknown("no value " + argument);
                    }
                    // The spin raises ManipulationStarted and ManipulationCompleted with no
                    // ManipulationDelta between them, whereas a real drag on the phone raises
                    // delta events as the finger moves.
                    selector.RaiseManipulationStarted();
                    source.SelectedItem = value;
                    selector.RaiseManipulationCompleted();
                    return true;
                case "tap":
                case "check":
                case "pick":
                case "spin":
                    return Unknown("no " + command + " target " + argument);
                default:
                    return Unknown("unknown command " + command);
            }
        }

        static bool Unknown(string what)
        {
            Console.WriteLine(what);
            return true;
        }

        static IEnumerable<object> Elements(object element)
        {
            IEnumerable children = element is Panel panel ? panel.Children
                : element is PhoneApplicationPage page ? new[] { page.Content } : new object[0];
            return new[] { element }.Concat(children.Cast<object>().SelectMany(Elements));
        }

        void Show()
        {
            Console.WriteLine(Page.GetType().Name);
            foreach (var (name, element) in Page.Names)
            {
                string state = element switch
                {
                    TextBlock text => text.Text,
                    CheckBox box => box.IsChecked.ToString(),
                    Button button => button.Content?.ToString(),
                    ListPicker picker => picker.SelectedItem?.ToString(),
                    LoopingSelector selector => selector.DataSource.SelectedItem?.ToString(),
                    Rectangle rectangle => "fill " + (rectangle.Fill as SolidColorBrush)?.Color,
                    AdControl ad => "ad " + ad.AppId,
                    Storyboard storyboard when storyboard.IsRunning => "running" + string.Concat(storyboard.Children.Select(
                        child => $"\n  {Page.Names.First(n => n.Value == child).Key}:" + string.Concat(((IEnumerable)((dynamic)child).KeyFrames)
                            .Cast<dynamic>().Select(f => $" {f.KeyTime.TimeSpan.TotalMilliseconds}ms {f.Value}")))),
                    _ => null
                };
                if (element is FrameworkElement framework && framework.Visibility != Visibility.Visible)
                {
                    state += " (" + framework.Visibility + ")";
                }
                if (state != null)
                {
                    Console.WriteLine($"{name}: {state}");
                }
            }
            foreach (ApplicationBarIconButton button in Page.ApplicationBar?.Buttons ?? new List<ApplicationBarIconButton>())
            {
                Console.WriteLine($"app bar: {button.Text} {button.IconUri}");
            }
            foreach (Button button in Elements(Page).OfType<Button>().Where(b => !Page.Names.ContainsValue(b)))
            {
                Console.WriteLine("button: " + button.Content);
            }
        }
    }
}
