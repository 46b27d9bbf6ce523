/*
 * Builds the side-menu page: its view model supplies the menu entries bound to the list. The list
 * is exposed through a public field so the owning page can handle selection. Each entry pairs a
 * localized title with the page type to instantiate.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MeltaRa.Views;
using MeltaRa.Models;

namespace MeltaRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMDPageMaster : ContentPage
    {
        /// <summary>
        /// Set in the constructor after InitializeComponent, so it is null before then.
        /// </summary>
        public ListView ListView;

        public MainMDPageMaster()
        {
            InitializeComponent();

            BindingContext = new MainMDPageMasterViewModel();
            ListView = MenuItemsListView;
        }

        class MainMDPageMasterViewModel : INotifyPropertyChanged
        {
            public ObservableCollection<MDPageMenuItem> MenuItems { get; set; }

            public MainMDPageMasterViewModel()
            {
                // Titles are read from Resource when the view model is built, so they follow the
                // culture set at app startup.
                MenuItems = new ObservableCollection<MDPageMenuItem>(new[]
                {
                    new MDPageMenuItem { Id = 0, Title = Resource.Initialvalues, TargetType = typeof(LiteInitialPage) },
                    new MDPageMenuItem { Id = 1, Title = Resource.Status, TargetType = typeof(DeviceStatusPage) },
                    new MDPageMenuItem { Id = 2, Title = Resource.Operator, TargetType = typeof(OperatorPage) },
                    new MDPageMenuItem { Id = 3, Title = Resource.Reports, TargetType = typeof(FileExplorerPage) }
                });
            }

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// The early return avoids invoking the event when nothing is subscribed.
            /// </summary>
            void OnPropertyChanged([CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged == null)
                    return;

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
