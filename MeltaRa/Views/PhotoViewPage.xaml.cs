/*
 * Toggles the photo on each double tap between a page-width view that scrolls vertically and a
 * natural-size view that scrolls both ways; ImgPath notifies the XAML binding that supplies the
 * image source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoViewPage : ContentPage
    {
        private string _imgPath;

        public PhotoViewPage()
        {
            InitializeComponent();
        }

        private void Image_Tapped(object sender, System.EventArgs e)
        {
            if (ImagePhoto.Aspect == Aspect.AspectFill)
            {
                ImagePhoto.WidthRequest = ImagePhoto.Width;
                ImagePhoto.WidthRequest = -1;
                // Clearing both size requests lets the image lay out at its natural size.
                ImagePhoto.HeightRequest = -1;
                ImagePhoto.Aspect = Aspect.Fill;
                ScrollPhoto.Orientation = ScrollOrientation.Both;
            }
            else
            {
                ScrollPhoto.Orientation = ScrollOrientation.Vertical;
                ImagePhoto.Aspect = Aspect.AspectFill;
                // The ratio comes from the current rendered size, before the new requests apply;
                // for example, 800x400 on a 360-wide page gives a height of 180.
                var aspect = ImagePhoto.Width / ImagePhoto.Height;
                ImagePhoto.WidthRequest = this.Width;
                ImagePhoto.HeightRequest = this.Width / aspect;
            }
        }

        public string ImgPath
        {
            get => _imgPath;
            set
            {
                _imgPath = value;
                OnPropertyChanged("ImgPath");
            }
        }
    }
}
