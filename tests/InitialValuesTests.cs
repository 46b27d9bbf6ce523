/*
 * Drives the initial values page of a newly started app through typing, the toolbar menu, the
 * save-as overlay, the file explorer and the photo actions. It checks the files written under
 * AppHost.DataFolder and the values in StaticSettings. Entries are found by their order on the
 * page: 0 is Distance0, 1 is Distance1, 3 is AngularError and 5 is IdEngine, as the saved model
 * shows. The picture from AppHost.UsePicture is what both the camera and the gallery give.
 */
using System.IO;
using System.Linq;
using FormsHost;
using MeltaRa.Models;
using MeltaRa.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using SolmedexLibrary;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class InitialValuesTests
    {
        [Fact]
        public void ValuesAreEditedDrawnSavedAsAModelLoadedBackAndLeadToDeviceStatus()
        {
            var main = AppHost.Start();
            var page = (LiteInitialPage)AppHost.Open(main, 0);
            var entries = AppHost.Entries(page);
            // painted keeps the count from the latest paint, so the check below holds only if the
            // canvas painted after this handler was attached.
            var painted = 0;
            page.FindByName<SKCanvasView>("SkiaCanvasView").PaintSurface += (sender, e) =>
            {
                using (var bitmap = SKBitmap.FromImage(e.Surface.Snapshot()))
                    painted = bitmap.Pixels.Count(pixel => pixel.Alpha != 0);
            };

            HostPlatform.Type(entries[0], "120");
            HostPlatform.Type(entries[1], "300");
            HostPlatform.Type(entries[3], "2");
            HostPlatform.Type(entries[5], "Pump-1");
            AppHost.Menu(page);
            // The answer "2" opens the save-as overlay, as the empty-name test checks through
            // FrameSaveAs.
            AppHost.Platform.Answer("2");
            HostPlatform.Type(page.FindByName<Entry>("entryFileName"), "pump");
            AppHost.Tap(page, "Ok");

            Assert.True(painted > 0);
            // The model is written to Models under the data folder, named by the typed name with
            // ".civ" added.
            var model = SerializeHelper.DeserializeFile<SolmedexInitialValues>(Path.Combine(AppHost.DataFolder, "Models", "pump.civ"));
            Assert.Equal((120, 300, 2, "Pump-1"), (model.Distance0, model.Distance1, model.AngularError, model.IdEngine));

            // Changed and not saved, so the load below must bring 120 back.
            HostPlatform.Type(entries[0], "5");
            AppHost.Menu(page);
            // The answer "1" opens the file explorer.
            AppHost.Platform.Answer("1");
            var explorer = (FileExplorerPage)AppHost.Front(main);
            var list = explorer.FindByName<ListView>("FileListView");
            var row = explorer.FileNames.ToList().FindIndex(file => file.Name == "pump.civ");
            ((IListViewController)list).NotifyRowTapped(row, list.TemplatedItems[row]);
            // The explorer's toolbar item loads the tapped model and returns to the page.
            AppHost.Menu(explorer);

            Assert.Same(page, AppHost.Front(main));
            Assert.Equal(120, StaticSettings.InitialValues.Distance0);
            Assert.Equal("120", entries[0].Text);

            AppHost.Tap(page, "LabelNextStep");

            Assert.IsType<DeviceStatusPage>(AppHost.Front(main));
        }

        [Fact]
        public void SaveAsWithAnEmptyNameWritesNoModelAndClosesTheOverlay()
        {
            var main = AppHost.Start();
            var page = AppHost.Open(main, 0);
            // Counted first, since earlier tests share the data folder and may have saved models.
            var models = FileExplorer.LoadPublicModels().Length;

            AppHost.Menu(page);
            AppHost.Platform.Answer("2");
            Assert.True(page.FindByName<Frame>("FrameSaveAs").IsVisible);
            HostPlatform.Type(page.FindByName<Entry>("entryFileName"), " ");
            AppHost.Tap(page, "Ok");

            Assert.Equal(models, FileExplorer.LoadPublicModels().Length);
            Assert.False(page.FindByName<Frame>("FrameSaveAs").IsVisible);
        }

        [Fact]
        public void PhotoIsTakenViewedZoomedByDoubleTapAndRemoved()
        {
            AppHost.UsePicture();
            var main = AppHost.Start();
            var page = AppHost.Open(main, 0);

            AppHost.Tap(page, "ImagePhoto");
            // The answer "1" takes a photo, which ends up in "DS-2 Images" under the data folder.
            AppHost.Platform.Answer("1");
            var photo = StaticSettings.InitialValues.ImageUrl;
            Assert.Equal(Path.Combine(AppHost.DataFolder, "DS-2 Images"), Path.GetDirectoryName(photo));
            Assert.True(File.Exists(photo));

            AppHost.Tap(page, "ImagePhoto");
            // The answer "3" opens the photo view.
            AppHost.Platform.Answer("3");
            var view = Assert.IsType<PhotoViewPage>(AppHost.Front(main));
            var image = view.FindByName<Image>("ImagePhoto");
            Assert.Equal(photo, ((FileImageSource)image.Source).File);
            AppHost.Tap(view, "ImagePhoto");
            // The first tap fills the view and lets the scroll view scroll both ways.
            Assert.Equal((Aspect.Fill, ScrollOrientation.Both), (image.Aspect, view.FindByName<ScrollView>("ScrollPhoto").Orientation));
            AppHost.Tap(view, "ImagePhoto");
            // The second tap gives AspectFill at 360 by 240, half of the 720 by 480 picture.
            Assert.Equal((Aspect.AspectFill, 360, 240), (image.Aspect, image.WidthRequest, image.HeightRequest));

            main.SendBackButtonPressed();
            AppHost.Tap(page, "ImagePhoto");
            // The answer "4" removes the photo from the settings.
            AppHost.Platform.Answer("4");

            Assert.Null(StaticSettings.InitialValues.ImageUrl);
        }

        [Fact]
        public void APhotoLoadedFromTheGalleryIsCopiedAndTheGalleryKeepsIt()
        {
            var picture = AppHost.UsePicture();
            var main = AppHost.Start();
            var page = AppHost.Open(main, 0);

            AppHost.Tap(page, "ImagePhoto");
            AppHost.Platform.Answer("2");

            Assert.Equal(Path.Combine(AppHost.DataFolder, "DS-2 Images", "picture.png"), StaticSettings.InitialValues.ImageUrl);
            // The gallery picture is copied, not moved.
            Assert.True(File.Exists(picture));
        }
    }
}
