// Stand-in for the Xamarin.Forms platform that a phone gives, since no phone platform runs on this
// host and no renderer draws the pages. It holds what Forms asks its platform for: the main thread
// (a queue that Run works through on the thread that calls it), timers, named font sizes, a rough
// text size and a picture's pixel size in place of a native control's, the system resources and
// the store of Application.Properties, kept in a file. In place of the renderers and the touch
// screen, Show lays pages out on a phone-sized screen and tells them when they appear and
// disappear, Print writes a page's texts, a web view's page among them, to the console and
// numbers what can be tapped or typed into, Touch taps or types into one of them, and alerts and
// action sheets are written there: those that ask a question wait for Answer, the others are
// closed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public class HostPlatform : SynchronizationContext, IPlatformServices, ISystemResourcesProvider, IDeserializer
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly string _propertiesFile;
        readonly List<object> _controls = new List<object>();
        (string[] Buttons, Action<string> Choose) _question;
        Thread _mainThread;

        /// <summary>The size of a phone's screen, on which pages are laid out.</summary>
        public static readonly Rectangle Screen = new Rectangle(0, 0, 360, 640);

        /// <summary>
        /// Puts the platform in place for Forms, before any page or DependencyService is used.
        /// Application.Properties are kept in propertiesFile.
        /// </summary>
        public HostPlatform(string propertiesFile)
        {
            _propertiesFile = propertiesFile;
            _mainThread = Thread.CurrentThread;
            Device.PlatformServices = this;
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new HostDeviceInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDeserializer>(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
            {
                Console.WriteLine($"Alert: {alert.Title} {alert.Message}");
                if (alert.Accept == null)
                    alert.SetResult(false);
                else
                    Ask(new[] { alert.Accept, alert.Cancel }, answer => alert.SetResult(answer == alert.Accept));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (page, sheet) =>
            {
                Console.WriteLine($"Choose: {sheet.Title}");
                Ask(sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(button => button != null).ToArray(), sheet.SetResult);
            });
        }

        void Ask(string[] buttons, Action<string> choose)
        {
            for (int i = 0; i < buttons.Length; i++)
                Console.WriteLine($"{i + 1}: {buttons[i]}");
            _question = (buttons, choose);
        }

        /// <summary>
        /// Answers the open alert or action sheet with the number of one of its buttons, or asks
        /// again; false when none is open.
        /// </summary>
        public bool Answer(string input)
        {
            var question = _question;
            if (question.Buttons == null)
                return false;
            if (int.TryParse(input, out int number) && number >= 1 && number <= question.Buttons.Length)
            {
                _question = default;
                question.Choose(question.Buttons[number - 1]);
            }
            else
                Ask(question.Buttons, question.Choose);
            return true;
        }

        /// <summary>
        /// Shows the page as the main page, with the detail and navigation pages that come to the
        /// front in it later.
        /// </summary>
        public void Show(Page page)
        {
            Application.Current.PageAppearing += (sender, shown) =>
            {
                if (!string.IsNullOrEmpty(shown.Title))
                    Console.WriteLine($"Page: {shown.Title}");
            };
            Appear(page);
        }

        void Appear(Page page)
        {
            // As a renderer does the first time, so that Forms measures the page's views through
            // this platform and shows the page's alerts.
            if (!page.IsPlatformEnabled)
            {
                foreach (var visual in new[] { page }.Concat(page.Descendants()).OfType<VisualElement>())
                    visual.IsPlatformEnabled = true;
                page.DescendantAdded += (sender, e) =>
                {
                    if (e.Element is VisualElement visual)
                        visual.IsPlatformEnabled = true;
                };
            }
            page.Layout(Screen);
            page.SendAppearing();
            if (page is FlyoutPage flyout)
            {
                Appear(flyout.Detail);
                flyout.PropertyChanging += (sender, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                        flyout.Detail.SendDisappearing();
                };
                flyout.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                        Appear(flyout.Detail);
                };
            }
            if (page is NavigationPage navigation)
            {
                Appear(navigation.CurrentPage);
                navigation.Pushed += (sender, e) =>
                {
                    navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault()?.SendDisappearing();
                    Appear(e.Page);
                };
                navigation.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    Appear(navigation.CurrentPage);
                };
            }
        }

        /// <summary>
        /// Writes the texts of the page and all within it that is shown and enabled, and numbers
        /// its toolbar items, entries, list rows and the views that take taps, marking those
        /// that are disabled.
        /// </summary>
        public void Print(Page page)
        {
            _controls.Clear();
            foreach (var item in page.ToolbarItems)
                PrintControl(item, item.Text);
            Print((Element)page);
        }

        void Print(Element element)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible)
                return;
            // A disabled control keeps its number, so that it can be tapped once it is enabled.
            var disabled = visual != null && !visual.IsEnabled ? " (disabled)" : "";
            var text = (element as Label)?.Text ?? ((element as Image)?.Source as FileImageSource)?.File;
            if (element is InputView input)
                PrintControl(input, $"{input.Text} ({input.Placeholder}){disabled}");
            else if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                PrintControl(view, text + disabled);
            else if (disabled.Length > 0)
                return;
            else if (element is Label && !string.IsNullOrEmpty(text))
                Console.WriteLine(text);
            else if ((element as WebView)?.Source is HtmlWebViewSource page)
                Console.WriteLine(TextOf(page.Html));
            if (element is ListView list)
            {
                if (list.IsPullToRefreshEnabled)
                    PrintControl(list, "(pull to refresh)");
                for (int i = 0; i < list.TemplatedItems.Count; i++)
                {
                    var cell = list.TemplatedItems[i];
                    PrintControl((list, i, cell), $"- {cell.BindingContext}");
                    if (cell is ViewCell row)
                        Print(row.View);
                }
            }
            else
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Print(child);
        }

        /// <summary>
        /// The text of an HTML page: headings, paragraphs, breaks and table rows on lines of their
        /// own, cells apart, and a picture as its file name.
        /// </summary>
        static string TextOf(string html)
        {
            var text = Regex.Replace(html, "<style>.*?</style>|<(/?\\w*)(?:[^>]*?src=\"([^\"]*)\")?[^>]*>", tag =>
                tag.Groups[1].Value == "img" ? $" {Path.GetFileName(tag.Groups[2].Value)} " :
                tag.Groups[1].Value.TrimStart('/') is "h2" or "p" or "br" or "tr" ? "\n" : tag.Groups[1].Value == "/td" ? " | " : "");
            return string.Join("\n", WebUtility.HtmlDecode(text).Split('\n').Select(line => line.Trim(' ', '|', '\u00a0')).Where(line => line.Length > 0));
        }

        void PrintControl(object control, string text)
        {
            _controls.Add(control);
            Console.WriteLine($"[#{_controls.Count}] {text}");
        }

        /// <summary>
        /// Takes "#N" or "#N text" for the control numbered N by the last Print: taps it, or types
        /// the text into it.
        /// </summary>
        public void Touch(string input)
        {
            var parts = input.TrimStart('#').Split(' ', 2);
            if (!int.TryParse(parts[0], out int number) || number < 1 || number > _controls.Count)
            {
                Console.WriteLine("No such control; an empty line lists them.");
                return;
            }
            switch (_controls[number - 1])
            {
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case InputView field:
                    Type(field, parts.Length > 1 ? parts[1] : "");
                    break;
                case ListView list:
                    list.BeginRefresh();
                    break;
                case ValueTuple<ListView, int, Cell> row:
                    ((IListViewController)row.Item1).NotifyRowTapped(row.Item2, row.Item3);
                    break;
                case View view:
                    Tap(view);
                    break;
            }
        }

        /// <summary>
        /// Types the text into the entry or editor and finishes an entry, as with the Enter key; a
        /// disabled one takes no text.
        /// </summary>
        public static void Type(InputView input, string text)
        {
            if (!input.IsEnabled)
                return;
            input.Text = text;
            (input as Entry)?.SendCompleted();
        }

        /// <summary>
        /// Taps the view, or double taps it where a double tap is awaited; a disabled view takes
        /// no taps.
        /// </summary>
        public static void Tap(View view)
        {
            if (!view.IsEnabled)
                return;
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        /// <summary>
        /// Makes the calling thread the main thread and runs what is posted to it until the token
        /// is cancelled or the application quits.
        /// </summary>
        public void Run(CancellationToken token)
        {
            _mainThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            try
            {
                foreach (var action in _queue.GetConsumingEnumerable(token))
                    action();
            }
            catch (OperationCanceledException)
            {
            }
        }

        public override void Post(SendOrPostCallback d, object state) => BeginInvokeOnMainThread(() => d(state));

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread;

        public string RuntimePlatform => "Host";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public Ticker CreateTicker() => new HostTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium:
                case NamedSize.Body: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Title: return 22;
                case NamedSize.Header: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("The app loads no images from URIs.");

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("This host has no isolated storage.");

        public void OpenUriAction(Uri uri) => throw new NotSupportedException("This host opens no URIs.");

        public void QuitApplication() => _queue.CompleteAdding();

        /// <summary>
        /// With no native control to measure, a picture takes its pixel size, a text 0.6 of its
        /// font size a character and 1.4 of it a line; other views ask for no room of their own.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            if ((view as Image)?.Source is FileImageSource picture)
                using (var codec = SKCodec.Create(picture.File))
                    return new SizeRequest(codec == null ? new Size(0, 0) : new Size(codec.Info.Width, codec.Info.Height));
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            if (text == null)
                return new SizeRequest(new Size(0, 0));
            var fontSize = (view as Label)?.FontSize ?? GetNamedSize(NamedSize.Default, null, false);
            var width = text.Length * fontSize * 0.6;
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : Math.Ceiling(width / widthConstraint);
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * fontSize * 1.4));
        }

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(_propertiesFile))
                using (var stream = File.OpenRead(_propertiesFile))
                    properties = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_propertiesFile)));
            using (var stream = File.Create(_propertiesFile))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            return Task.CompletedTask;
        }

        /// <summary>The phone's screen, at one pixel a unit.</summary>
        class HostDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => Screen.Size;

            public override Size ScaledScreenSize => Screen.Size;

            public override double ScalingFactor => 1;
        }

        /// <summary>Drives Forms animations at about 60 frames a second.</summary>
        class HostTicker : Ticker
        {
            readonly HostPlatform _platform;
            Timer _timer;

            public HostTicker(HostPlatform platform)
            {
                _platform = platform;
            }

            protected override void EnableTimer() => _timer = new Timer(_ => _platform.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }
    }
}
