/*
 * Code-behind for a page that asks for location permission, restarts the shared Bluetooth adapter
 * and listens to its NewData event while the page is visible. Each packet is passed to the main
 * thread, where ListUpdate may add a newly seen address to the list and GridUpdate may refresh the
 * readings for the chosen address. Tapping a row stores the choice in both
 * BluetoothUtils.SelectedDevice and Address, and GridUpdate parses packets against Address. The
 * next-step label opens LiteMeasurementPage only once a device is chosen and refreshing has
 * stopped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SolmedexLibrary;
using JalvaRel.BLE;
using System.Collections.ObjectModel;
using System.Linq;
using MeltaRa.Models;
using System.Windows.Input;
using Ble = JalvaRel.BLE;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceStatusPage : ContentPage
    {
        public DeviceStatusPage()
        {
            InitializeComponent();
            LabelNextStep.IsVisible = false ;
            
        }
   
        /// <summary>
        /// isNextStep decides whether the label leading to measurements is shown.
        /// </summary>
        public DeviceStatusPage(bool isNextStep)
        {
            InitializeComponent();
        
            LabelNextStep.IsVisible = isNextStep;
        }

        /// <summary>
        /// The XAML grid uses Sample as its BindingContext, so replacing the object raises a change
        /// and rebinds the grid, while GridUpdate only sets its inner Sample.
        /// </summary>
        SolmedexSamleUnits _sample = new SolmedexSamleUnits();
        public SolmedexSamleUnits Sample
        {
            get => _sample;
            set
            {
                _sample = value;
                OnPropertyChanged(nameof(Sample));
            }
        }

        /// <summary>
        /// Device whose packets GridUpdate parses; the header label shows its AddressString.
        /// </summary>
        SolmedexBluetoothAddress _address = new SolmedexBluetoothAddress();
        public SolmedexBluetoothAddress Address
        {
            get => _address;
            set
            {
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
         
        /// <summary>
        /// The ListView shows this collection; refresh empties it and ListUpdate refills it.
        /// </summary>
        ObservableCollection<SolmedexBluetoothAddress> _items = new ObservableCollection<SolmedexBluetoothAddress>();
        public ObservableCollection<SolmedexBluetoothAddress> Items
        {
            get => _items;
            set => _items = value;
        }
         
        /// <summary>
        /// Starts true so the spinner shows until the first address arrives, and while true the
        /// next-step label refuses to navigate.
        /// </summary>
        bool _isRefreshing = true;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }
      
        /// <summary>
        /// Each read of this property builds a new Command. IsRefreshing stays true until
        /// ListUpdate next gets a non-null address.
        /// </summary>
        public ICommand RefreshCommand => new Command(() =>
        {
            try
            {
                IsRefreshing = true;
                BluetoothUtils.Adapter.Restart();
                Items.Clear();
            }
            catch(Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }

        });

        bool _isStart = true;
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                _isStart = false;
 
                var locationStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
 
                if (locationStatus != PermissionStatus.Granted)
                {
                    // The adapter is restarted whatever the result of this request.
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                }
                BluetoothUtils.Adapter.Restart();
                // Attached on every appearance and detached in OnDisappearing, so the two calls
                // must stay paired to avoid duplicate handlers.
                BluetoothUtils.Adapter.NewData += Adapter_NewData;
                
                // Keeps a device chosen earlier, so readings resume for it when the page is shown
                // again.
                if (BluetoothUtils.SelectedDevice != null)
                {
                    Address = BluetoothUtils.SelectedDevice;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
            finally
            {
                _isStart = false;
            }

        }

        private void Adapter_NewData(object sender, BleDataEventArgs e)
        {
            try
            {
                // The try here covers only the scheduling; errors inside the lambda are caught by
                // ListUpdate and GridUpdate themselves.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ListUpdate(e);
                    GridUpdate(e);
                });

            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        /// <summary>
        /// A null address means the packet names no device. The first non-null address ends the
        /// spinner even if already listed, and IsEqual rather than reference equality prevents
        /// adding one device twice.
        /// </summary>
        void ListUpdate(BleDataEventArgs e)
        {
            try
            {
                var item = BluetoothUtils.GetDeviceAddress(e);
                if(item == null )
                { return; }

                IsRefreshing = false;

                if (Items.Any(p => p.IsEqual(item)))
                { return; }

                Items.Add(item);
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        /// <summary>
        /// A null parse result leaves the previous readings on screen.
        /// </summary>
        void GridUpdate(BleDataEventArgs e)
        {
            try
            {
                var Result = BluetoothUtils.ParseNewData(e, Address);
                if(Result == null )
                { return; }

               Sample.Sample = Result;
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        private void AddressListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                { return; }

                    // The as cast gives null for an item of another type, which clears the
                    // selection.
                    BluetoothUtils.SelectedDevice = e.Item as SolmedexBluetoothAddress;
                Address = BluetoothUtils.SelectedDevice;
                
                if (BluetoothUtils.SelectedDevice != null)
                {
                    // Selects the list entry equal to the stored device, which may be a different
                    // instance.
                    AddressListView.SelectedItem = Items.FirstOrDefault(p => p.IsEqual(BluetoothUtils.SelectedDevice));
                }
                else { AddressListView.SelectedItem = null; }
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        /// <summary>
        /// Reapplies the selection as rows appear, for example after a refresh clears and refills
        /// the list.
        /// </summary>
        private void AddressListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                 

                if (BluetoothUtils.SelectedDevice != null)
                {
                    AddressListView.SelectedItem = Items.FirstOrDefault(p => p.IsEqual(BluetoothUtils.SelectedDevice));
                }
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        protected override void OnDisappearing()
        {
            // Without this the shared adapter would keep calling this page after it is left.
            BluetoothUtils.Adapter.NewData -= Adapter_NewData;


            base.OnDisappearing();
        }

        /// <summary>
        /// The label is disabled while the alert or navigation is awaited so repeated taps do
        /// nothing.
        /// </summary>
        private async void LabelNextStep_Tapped(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).IsEnabled = false;
                // Navigation needs a finished refresh, a stored device and a selected row; an
                // unselected row after a refresh also blocks it.
                if (IsRefreshing || BluetoothUtils.SelectedDevice == null || AddressListView.SelectedItem == null)
                {
                    await DisplayAlert(Resource.NoDeviceSelected, null, "OK");
                    (sender as Label).IsEnabled = true; return;
                }

                await Navigation.PushAsync(  new LiteMeasurementPage( ) ) ;
                (sender as Label).IsEnabled = true;
                return;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }
    }
}
