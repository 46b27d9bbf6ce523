/*
 * Lets the user edit a copy of a report's comment and operator details, so the original report
 * stays unchanged until Apply. The constructor copies fields into a separate Report and gives it a
 * new Operator; the page binds to it and the photo picker writes into it. Applying copies the
 * values back onto the original report, saves it and pops the page. Any failure shows an alert and
 * keeps the page open.
 */
using SolmedexLibrary;
using MeltaRa.Models;
using Plugin.Media;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditReportPage : ContentPage
    {
        /// <summary>
        /// Edited copy bound by the page; _oldReport is the caller's instance that Apply writes to.
        /// </summary>
        private SolmedexReport _report = new SolmedexReport();
        private SolmedexReport _oldReport;

        public EditReportPage(SolmedexReport report)
        {
            InitializeComponent();
            _oldReport = report;

            Report.Comment = report.Comment;
            Report.Operator = new SolmedexOperator();
            if (report.Operator != null)
            {
                Report.Operator.CompanyIcon = report.Operator.CompanyIcon;
                Report.Operator.CompanyName = report.Operator.CompanyName;
                Report.Operator.Name = report.Operator.Name;

                // A blank path leaves the markup's placeholder image in place.
                if (!string.IsNullOrWhiteSpace(Report.Operator.CompanyIcon))
                {
                    IconImg.Source = Report.Operator.CompanyIcon;
                }
            }

            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Apply",
                Icon = "okey.png",
                Command = new Command(() => ApplyCommand()),
                Priority = 0
            });
        }

        public SolmedexReport Report { get => _report; set => _report = value; }

        private void ApplyCommand()
        {
            try
            {
                _oldReport.Comment = Report.Comment;
                // A report without an operator gets one here, so the copies below cannot hit null.
                if (_oldReport.Operator == null)
                {
                    _oldReport.Operator = new SolmedexOperator();
                }
                _oldReport.Operator.CompanyIcon = Report.Operator.CompanyIcon;
                _oldReport.Operator.CompanyName = Report.Operator.CompanyName;
                _oldReport.Operator.Name = Report.Operator.Name;

                FileExplorer.SavePublicReport($"{_oldReport.FileName}.{FileExplorerHelper.ReportFileExtension}", _oldReport);

                Navigation.PopAsync();
            }
            catch (Exception e)
            {
                DisplayAlert("Exception", e.Message, "Cancel");
            }
        }

        private async void AddIcon_Tapped(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();

            var image = await CrossMedia.Current.PickPhotoAsync();
            // A cancelled pick returns null and leaves the previous icon unchanged.
            if (image == null) return;

            // Only the picked file's path is stored, not the image data.
            Report.Operator.CompanyIcon = image.Path;

            IconImg.Source = Report.Operator.CompanyIcon;
        }
    }
}
