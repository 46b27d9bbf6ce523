/*
 * Edits the operator shared through StaticSettings: the XAML binds its entries to the Operator
 * property, tapping the image stores a gallery photo's path as the company icon, and leaving the
 * page saves the operator.
 */
using SolmedexLibrary;
using MeltaRa.Models;
using System;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using System.IO;
using Xamarin.Forms.Xaml;
using PdfSharpCore.Pdf;
using PdfSharpCore.Drawing;
using PdfSharpCore.Fonts;
using SkiaSharp;
using Plugin.Media;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorPage : ContentPage
    {
        public OperatorPage()
        {
            InitializeComponent();
            // Keeps the XAML placeholder image until an icon path has been stored.
            if (!string.IsNullOrWhiteSpace(Operator.CompanyIcon))
            {
                IconImg.Source = Operator.CompanyIcon;
            }
        }

        protected override void OnDisappearing()
        {
            // Saves the edits the bindings wrote into the shared operator.
            StaticSettings.SaveOperator();
            base.OnDisappearing();
        }

        public SolmedexOperator Operator { get => StaticSettings.Operator; set { StaticSettings.Operator = value; OnPropertyChanged(nameof(Operator)); } }

        private async void AddIcon_Tapped(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.PickPhotoAsync();
            // The picker returns null when the user cancels, leaving the icon unchanged.
            if (null == file)
                return;

            // Stores only the file path, not the image data.
            Operator.CompanyIcon = file.Path;
            IconImg.Source = Operator.CompanyIcon;
        }
    }
}
