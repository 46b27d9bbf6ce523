using System;
using System.IO;
using System.Linq;
using System.Threading;
using FormsHost;
using MeltaRa;
using MeltaRa.Models;
using MeltaRa.Start;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the app as Program does, on one platform and data folder for the whole run, as a
    /// phone keeps its platform while the app restarts.
    /// </summary>
    static class AppHost
    {
        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        /// <summary>The broadcasts of the sample feed that the start ships, replayed as a radio hears them.</summary>
        public static readonly HostPlatform Platform = Program.CreatePlatform(DataFolder, Path.Combine(AppContext.BaseDirectory, "broadcasts.txt"), null);

        /// <summary>
        /// Starts a new App with the test's thread as the main thread. Without a synchronization
        /// context the app's awaits go on at once when an alert or action sheet is answered.
        /// </summary>
        public static MainMDPage Start()
        {
            Platform.Run(new CancellationToken(true));
            SynchronizationContext.SetSynchronizationContext(null);
            return (MainMDPage)Program.StartApp(Platform).MainPage;
        }

        /// <summary>
        /// Runs what comes to the main thread, as broadcasts do, until done holds or ten seconds
        /// have passed.
        /// </summary>
        public static void Pump(Func<bool> done)
        {
            var stop = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            void Check()
            {
                if (stop.IsCancellationRequested)
                    return;
                if (done())
                    stop.Cancel();
                else
                    Platform.BeginInvokeOnMainThread(Check);
            }
            Platform.BeginInvokeOnMainThread(Check);
            Platform.Run(stop.Token);
            SynchronizationContext.SetSynchronizationContext(null);
            Assert.True(done());
        }

        /// <summary>Picks the menu entry, as Program does for its number.</summary>
        public static Page Open(MainMDPage main, int id)
        {
            var menu = ((MainMDPageMaster)main.Master).ListView;
            menu.SelectedItem = menu.ItemsSource.Cast<MDPageMenuItem>().Single(item => item.Id == id);
            return Front(main);
        }

        public static Page Front(MainMDPage main) => ((NavigationPage)main.Detail).CurrentPage;

        /// <summary>
        /// A 720 by 480 picture, set as the one that the camera takes and the gallery gives.
        /// </summary>
        public static string UsePicture()
        {
            var path = Path.Combine(DataFolder, "picture.png");
            Directory.CreateDirectory(DataFolder);
            using (var bitmap = new SKBitmap(720, 480))
            using (var file = File.Create(path))
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            Environment.SetEnvironmentVariable("MELTARA_PICTURE", path);
            return path;
        }

        /// <summary>Taps the view of that x:Name, or else the label or picture shown by that name.</summary>
        public static void Tap(Element page, string name)
        {
            var view = page.FindByName<View>(name) ?? page.Descendants().OfType<View>()
                .First(shown => (shown as Label)?.Text == name || ((shown as Image)?.Source as FileImageSource)?.File == name);
            HostPlatform.Tap(view);
        }

        /// <summary>Paints the page's canvas, as a renderer does when it redraws, and counts the pixels drawn.</summary>
        public static int Paint(Page page)
        {
            var painted = 0;
            var canvas = page.FindByName<SKCanvasView>("SkiaCanvasView");
            EventHandler<SKPaintSurfaceEventArgs> count = (sender, e) =>
            {
                using (var bitmap = SKBitmap.FromImage(e.Surface.Snapshot()))
                    painted = bitmap.Pixels.Count(pixel => pixel.Alpha != 0);
            };
            canvas.PaintSurface += count;
            canvas.InvalidateSurface();
            canvas.PaintSurface -= count;
            return painted;
        }

        public static void Menu(Page page) => ((IMenuItemController)page.ToolbarItems[0]).Activate();

        /// <summary>The page's entries from top to bottom.</summary>
        public static Entry[] Entries(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => child is Entry entry ? new[] { entry } : Entries(child)).ToArray();
    }
}
