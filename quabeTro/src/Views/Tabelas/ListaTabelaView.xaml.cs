using quabeTro.ViewModels.Tabelas;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Tabelas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaTabelaView : ContentPage
    {
        ListaTabelaViewModel vm;

        public ListaTabelaView()
        {
            InitializeComponent();
            BindingContext = vm = new ListaTabelaViewModel(Navigation);
        }

        /// <summary>
        /// Reloads the list each time, so a table added, changed or deleted on the pages opened
        /// from here shows on return; the selection is cleared so the same table opens again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = CrossConnectivity.Current.IsConnected == false;
            TabelaListView.SelectedItem = null;
            vm.LoadTabelaCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => OfflineStack.IsVisible = !e.IsConnected);
        }
    }
}
