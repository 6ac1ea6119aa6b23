/*
 * Binds the page to an operator list view model and reloads it each time the page appears, showing
 * an offline panel while there is no connection. The connectivity handler is attached on appearing
 * and removed on disappearing, so it only updates the panel while the page is shown.
 */
using quabeTro.Models;
using quabeTro.ViewModels.Operadores;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Oper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperadorList : ContentPage
    {
        OperadorListViewModel vm;
        public OperadorList()
        {
            InitializeComponent();
            // The view model is kept in a field so OnAppearing can run its load command.
            BindingContext = vm = new OperadorListViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            // Sets the starting state, because the event only reports later changes.
            OfflineStack.IsVisible = CrossConnectivity.Current.IsConnected == false;
            vm.LoadOperadorCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // The event may arrive off the UI thread, so the change is run on the main thread.
            Device.BeginInvokeOnMainThread(() => OfflineStack.IsVisible = !e.IsConnected);
        }
    }
}
