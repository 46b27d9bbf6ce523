/*
 * Lists files as FileInfo items in a bound collection, in one of two modes chosen by the
 * constructor. The parameterless constructor sets report-list mode. On first appearance it
 * requests permissions and loads the public reports, and a tapped row can be opened as a report
 * page. The constructor that takes paths fills the list directly and adds an Apply toolbar item,
 * which copies starting values from the selected file into StaticSettings and pops the page. In
 * both modes, a row's delete image removes the file from disk and from the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using SolmedexLibrary;
using MeltaRa.Models;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileExplorerPage : ContentPage
    {
        /// <summary>
        /// Items added here appear in the list at once because the collection raises change
        /// notifications to the bound ListView.
        /// </summary>
        private ObservableCollection<FileInfo> _fileNames = new ObservableCollection<FileInfo>();
        /// <summary>
        /// The path-list constructor leaves this false, which lets Apply proceed and makes row taps
        /// only select.
        /// </summary>
        private bool _isReportList;
        /// <summary>
        /// The path-list constructor leaves this false, so that mode skips the permission requests
        /// and the report loading.
        /// </summary>
        private bool _isStart;

        public FileExplorerPage()
        {
            InitializeComponent();
            _isStart = true;
            _isReportList = true;
            Title = Resource.Reports;
        }

        protected override async void OnAppearing()
        {
            try
            {
                // OnAppearing runs again when the user comes back from a pushed report page, and
                // this check stops the reports from being added a second time.
                if (!_isStart)
                {
                    return;
                }

                // This is cleared before the first await, so a reappearance during the permission
                // prompts cannot start a second load.
                _isStart = false;

                // A permission is requested only when it is not already granted, and loading goes
                // ahead whatever the user answers.
                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                }

                if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                }

                string[] fileNames = FileExplorer.LoadPublicReports();
                foreach (string fileName in fileNames)
                {
                    FileNames.Add(new FileInfo(fileName));
                }
            }
            catch (Exception e)
            {
                await DisplayAlert(Resource.Exception, e.Message, Resource.Cancel);
            }
            finally
            {
                _isStart = false;
            }
        }

        public FileExplorerPage(IEnumerable<string> fileNames)
        {
            InitializeComponent();

            // With null, the list stays empty and no Apply toolbar item is added.
            if (fileNames == null)
            {
                return;
            }

            foreach (string f in fileNames)
            {
                FileNames.Add(new FileInfo(f));
            }

            ToolbarItems.Add(
                new ToolbarItem
                {
                    Command = new Command(ApplyCommand),
                    Icon = "okey.png",
                    Priority = 0,
                    Text = "Apply",
                });
        }

        public ObservableCollection<FileInfo> FileNames
        {
            get => _fileNames;

            set
            {
                _fileNames = value;
                // The notification matters only when the whole collection is replaced, because the
                // binding then has to switch to the new instance.
                OnPropertyChanged("FileNames");
            }
        }

        private async void ApplyCommand()
        {
            try
            {
                if (!(FileListView.SelectedItem is FileInfo fileInfo))
                {
                    await DisplayAlert("No file selected", null, "OK");
                    return;
                }

                if (_isReportList)
                {
                    return;
                }

                SolmedexInitialValues initialValues = null;
                // FileInfo.Extension includes the leading dot, and the == comparison is
                // case-sensitive. Any other extension leaves initialValues null, so nothing is
                // applied and the page stays open.
                if (fileInfo.Extension == $".{FileExplorerHelper.InitValuesFileExtension}")
                {
                    initialValues = SerializeHelper.DeserializeFile<SolmedexInitialValues>(fileInfo.FullName);
                }
                else if (fileInfo.Extension == $".{FileExplorerHelper.ReportFileExtension}")
                {
                    // A report gives only its embedded starting values. A null report or null
                    // InitialValues also leaves the page open.
                    initialValues = SerializeHelper.DeserializeFile<SolmedexReport>(fileInfo.FullName)?.InitialValues;
                }

                if (initialValues != null)
                {
                    StaticSettings.InitialValues = initialValues;
                    StaticSettings.SaveInitialValues();
                    MessagingCenter.Send<Page>(this, "RefreshInitialValues");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception e)
            {
                await DisplayAlert(Resource.Exception, e.Message, Resource.Cancel);
            }
        }

        private async void Delete_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The row's BindingContext is passed to the image, so it holds the FileInfo shown
                // in that row.
                var file = (sender as Image).BindingContext as FileInfo;
                if (file == null)
                {
                    return;
                }

                if (await DisplayAlert(Resource.DeleteFile, null, "OK", Resource.Cancel))
                {
                    // The file is deleted before the row is removed, so if deletion throws, the
                    // row stays and the error is shown.
                    File.Delete(file.FullName);
                    FileNames.Remove(file);
                    FileListView.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        private async void FileListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }

                if (_isReportList)
                {
                    FileListView.SelectedItem = null;
                    // The list stays disabled during the prompt, deserialization and navigation,
                    // so further taps cannot open a second report. The finally block re-enables it
                    // on every path.
                    FileListView.IsEnabled = false;

                    if (e.Item is FileInfo file)
                    {
                        if (await DisplayAlert(null, Resource.OpenReport, Resource.Open, Resource.Cancel))
                        {
                            SolmedexReport report = SerializeHelper.DeserializeFile<SolmedexReport>(file.FullName);
                            if (report != null)
                            {
                                await Navigation.PushAsync(new ReportWebPage(report));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
            finally
            {
                FileListView.IsEnabled = true;
            }
        }
    }
}
