/*
 * Hosts the side menu and replaces the detail pane when a menu entry is picked, building a new
 * page from that entry's type. When the page appears, initial values and operator data are read
 * from the application property store into StaticSettings. When it disappears, they are written
 * back through StaticSettings. Any exception in these steps is shown as an alert instead of
 * propagating.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MeltaRa.Models;
using MeltaRa.Views;
using SolmedexLibrary;

namespace MeltaRa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMDPage : MasterDetailPage
    {
        public MainMDPage()
        {
            InitializeComponent();
	        MasterPage.ListView.ItemSelected += ListView_ItemSelected;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = e.SelectedItem as MDPageMenuItem;
                if (item == null)
                    return;
                // A new instance is created on every pick, so the previous detail page and its
                // state are dropped.
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(page);
                IsPresented = false;
                // Clearing the selection lets the same entry fire ItemSelected again on the next
                // tap; it also raises the event with a null item, which the check above ignores.
                MasterPage.ListView.SelectedItem = null;
            }
            catch (Exception er)
            {
                DisplayAlert(Resource.Exception, er.Message, Resource.Cancel);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
	            base.OnAppearing();

                string key = "InitialValues";
                // A missing key leaves the current StaticSettings value unchanged.
                if (Application.Current.Properties.ContainsKey(key))
                    StaticSettings.InitialValues = SerializeHelper.DeserializeString<SolmedexInitialValues>(Application.Current.Properties[key] as string);

                key = "Operator";
                if (Application.Current.Properties.ContainsKey(key))
                    StaticSettings.Operator = SerializeHelper.DeserializeString<SolmedexOperator>(Application.Current.Properties[key] as string);
	        }
            catch (Exception er)
            {
                DisplayAlert(Resource.Exception, er.Message, Resource.Cancel);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                StaticSettings.SaveInitialValues();
                StaticSettings.SaveOperator();
	            base.OnDisappearing();
            }
            catch (Exception er)
            {
                DisplayAlert(Resource.Exception, er.Message, Resource.Cancel);
            }
        }
    }
}
