/*
 * Lets a user edit the alignment setup held in StaticSettings.InitialValues, which is shared and
 * outlives this page. The three distance properties write through to that shared object and
 * invalidate the Skia canvas, and its paint handler redraws the profile from the current
 * distances. A toolbar menu opens a file explorer for loading, or a save-as overlay that blocks
 * the rest of the page until OK or Cancel closes it. Another page can send "RefreshInitialValues"
 * to make the bindings re-read replaced values. The values are saved each time the page
 * disappears.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using SolmedexLibrary;

using CallaRen;

using Plugin.Media;
using Plugin.Media.Abstractions;

using System.IO;

using MeltaRa.Models;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiteInitialPage : ContentPage
    {
        #region Public Constructors

        public LiteInitialPage()
        {
            InitializeComponent();

            ToolbarItems.Add(new ToolbarItem
            {
                Text = "menu",
                Icon = "menu.png",
                Priority = 0,
                Command = new Command(() => { MenuCommand(); })
            });
            
            // Any Page can send this after it replaces StaticSettings.InitialValues. Raising the
            // notifications by name makes the Entry bindings, and the frames whose BindingContext
            // is InitialValues, read the new object, and the sketch is drawn with its distances.
            MessagingCenter.Subscribe<Page>(this, "RefreshInitialValues", (sender) =>
            {
                OnPropertyChanged("InitialValues");
                OnPropertyChanged("Distance0");
                OnPropertyChanged("Distance1");
                OnPropertyChanged("Distance2");
                UpdateCanvas();
            });
            
            // Requests a first paint so the sketch shows the distances already stored.
            UpdateCanvas();
        }

        #endregion Public Constructors

        /// <summary>
        /// Both getter and setter go to the static settings, so every instance of this page edits
        /// the same object. The setter also raises the distance notifications because those
        /// properties read through this one.
        /// </summary>
        public SolmedexInitialValues InitialValues
        {
            get => StaticSettings.InitialValues;
            set
            {
                StaticSettings.InitialValues = value;
                OnPropertyChanged("InitialValues");
                OnPropertyChanged("Distance0");
                OnPropertyChanged("Distance1");
                OnPropertyChanged("Distance2");

                UpdateCanvas();
            }
        }

        /// <summary>
        /// Bound two-way from the first Entry. Each accepted value invalidates the canvas, so the
        /// sketch follows the user's typing.
        /// </summary>
        public double Distance0
        {
            get => InitialValues.Distance0;
            set
            {
                InitialValues.Distance0 = value;
                OnPropertyChanged("Distance0");

                UpdateCanvas();
            }
        }

        public double Distance1
        {
            get => InitialValues.Distance1;
            set
            {
                InitialValues.Distance1 = value;
                OnPropertyChanged("Distance1");

                UpdateCanvas();
            }
        }

        public double Distance2
        {
            get => InitialValues.Distance2;
            set
            {
                InitialValues.Distance2 = value;
                OnPropertyChanged("Distance2");

                UpdateCanvas();
            }
        }

        #region Private Methods
        
        private async void MenuCommand()
        {
            try
            {
                // DisplayActionSheet returns the text of the tapped button, so the result is
                // matched against the same Resource strings.
                string action = await DisplayActionSheet(Resource.File, Resource.Cancel, null, Resource.Load, Resource.SaveAs);
                if (action == Resource.Load)
                {
                    // Load pushes FileExplorerPage with the list of saved models and reports.
                    await Navigation.PushAsync(new FileExplorerPage(FileExplorer.LoadPublicModelsAndReports()));
                }
                else if (action == Resource.Save)
                {
                    string filename = string.Format("{0}.{1}", DateTime.Now.ToString("yyyyMMdd_HHmmss"), FileExplorerHelper.InitValuesFileExtension);
                    string new_filename = FileExplorer.SavePublicModel(filename, InitialValues);
                    await DisplayAlert(Resource.FileLocation, new_filename, "OK");
                }
                else if (action == Resource.SaveAs)
                {
                    // Shows the overlay and disables the scroll area and next-step label so only
                    // the overlay responds. LabelOk_Tapped or LabelCancel_Tapped restore all
                    // three.
                    FrameSaveAs.IsVisible = true;
                    ScrollMain.IsEnabled = false;
                    LabelNextStep.IsEnabled = false;
                }
            }
            catch (Exception exc)
            {
                await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Persists the shared values whenever the page leaves view, including when
                // DeviceStatusPage or a photo page is pushed on top.
                StaticSettings.SaveInitialValues();

                base.OnDisappearing();
            }
            catch (Exception exc)
            {
                DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }
    
        /// <summary>
        /// Disabling the tapped label while PushAsync runs keeps repeated taps from pushing several
        /// pages. It is re-enabled once the push completes.
        /// </summary>
        private async void LabelNextStep_Tapped(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).IsEnabled = false;

                await Navigation.PushAsync(new DeviceStatusPage(true));

                (sender as Label).IsEnabled = true;
            }
            catch (Exception exc)
            {
                await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }

        private async void ImagePhoto_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Disabled while the sheet and photo actions run. The finally block re-enables it
                // whether the action ends normally, is cancelled or throws.
                ImagePhoto.IsEnabled = false;

                string action;
                // View and Remove are offered only when a photo path with non-whitespace text is
                // already stored.
                if (!string.IsNullOrWhiteSpace(InitialValues.ImageUrl))
                {
                    action = await DisplayActionSheet(null, Resource.Cancel, null, Resource.TakePhoto, Resource.LoadPhoto, Resource.ViewPhoto, Resource.RemovePhoto);
                }
                else
                {
                    action = await DisplayActionSheet(null, Resource.Cancel, null, Resource.TakePhoto, Resource.LoadPhoto);
                }

                if (action == Resource.ViewPhoto)
                {
                    await Navigation.PushAsync(new PhotoViewPage() { ImgPath = InitialValues.ImageUrl });
                }
                else if (action == Resource.TakePhoto)
                {
                    await TakePhoto();
                }
                else if (action == Resource.LoadPhoto)
                {
                    await LoadPhoto();
                }
                else if (action == Resource.RemovePhoto)
                {
                    // Clears only the stored path. The image file itself is left where it is.
                    InitialValues.ImageUrl = null;
                }
            }
            catch (Exception exc)
            {
                await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
            finally
            {
                ImagePhoto.IsEnabled = true;
            }
        }

        private async Task TakePhoto()
        {
            try
            {
                // The plugin must be initialized before its availability flags are read.
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    SaveToAlbum = false,
                    Name = string.Format("{0}.jpg", DateTime.Now.ToString("yyyyMMdd_HHmmss"))
                });

                // The plugin returns null when the user cancels the camera.
                if (file == null) return;

                // The path returned by ReplaceToPublicImage is the one kept. The plugin's own file
                // at file.Path is then deleted.
                string new_filename = FileExplorer.ReplaceToPublicImage(file.Path);
                File.Delete(file.Path);
                
                InitialValues.ImageUrl = new_filename;
                await DisplayAlert(Resource.FileLocation, new_filename, "OK");
            }
            catch (Exception exc)
            {
                await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }

        /// <summary>
        /// Follows the same steps as TakePhoto, but picks an existing image from the gallery
        /// instead of using the camera. The gallery's image is the user's, so it is kept.
        /// </summary>
        private async Task LoadPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                var file = await CrossMedia.Current.PickPhotoAsync();
                if (file == null) return;
                string new_filename = FileExplorer.ReplaceToPublicImage(file.Path);
                
                InitialValues.ImageUrl = new_filename;
                await DisplayAlert(Resource.FileLocation, new_filename, "OK");
            }
            catch (Exception exc)
            {
                await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }

        private void LabelOk_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Returning here still runs the finally block, so the overlay closes after an
                // empty name and Save As must be reopened.
                if (string.IsNullOrWhiteSpace(entryFileName.Text))
                {
                    DisplayAlert(Resource.EmptyFileName, Resource.EnterFileName, "OK");
                    return;
                }

                // The file name is the entered text plus InitValuesFileExtension. For example,
                // "pump" becomes "pump." followed by that extension.
                string new_filename = FileExplorer.SavePublicModel(string.Format("{0}.{1}", entryFileName.Text, FileExplorerHelper.InitValuesFileExtension), InitialValues);
                DisplayAlert(Resource.FileLocation, new_filename, "OK");
            }
            catch (Exception exc)
            {
                DisplayAlert("Exception", exc.Message, "Cancel");
            }
            finally
            {
                FrameSaveAs.IsVisible = false;
                ScrollMain.IsEnabled = true;
                LabelNextStep.IsEnabled = true;
            }
        }
    
        private void LabelCancel_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Restores the same three controls that the Save As branch of MenuCommand changed.
                FrameSaveAs.IsVisible = false;
                ScrollMain.IsEnabled = true;
                LabelNextStep.IsEnabled = true;
            }
            catch (Exception exc)
            {
                DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }
        
        /// <summary>
        /// Refresh canvases...
        /// </summary>
        private void UpdateCanvas()
        {
            try
            {
                // Only marks the view as invalid. The actual drawing happens later in
                // OnSkiaCanvasViewPaintSurface.
                SkiaCanvasView.InvalidateSurface();
            }
            catch (Exception exc)
            {
                DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }

        /// <summary>
        /// Event handler for the paint event (draw on canvas).
        /// </summary>
        private void OnSkiaCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                // Info holds the surface's pixel size, which DrawModel needs to scale the profile.
                SKImageInfo info = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

                // Clearing first removes the previous sketch, so the new one is not drawn over it.
                canvas.Clear();

                // Passes the current property values, so each paint shows whatever the entries
                // last set.
                SolmedexModelProfile.DrawModel(canvas, info, Distance0, Distance1, Distance2);
            }
            catch (Exception exc)
            {
                DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
            }
        }
        #endregion Private Methods
    }
}
