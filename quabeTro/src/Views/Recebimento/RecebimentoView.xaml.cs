/*
 * Shows the payment page for an entry record and its service list, both handed straight to the
 * RecebimentoViewModel with the page's Navigation. On each appearance it subscribes to
 * connectivity changes, sets the offline banner from the current state and runs the load command.
 * On disappearing it unsubscribes, so a hidden page keeps no handler attached.
 */
using System.Collections.Generic;
using quabeTro.Models;
using quabeTro.ViewModels.Recebimento;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Recebimento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecebimentoView : ContentPage
    {
        RecebimentoViewModel vm;

        /// <summary>
        /// Payment of the car being let out, with the services launched on it.
        /// </summary>
        public RecebimentoView(TAB_ENTRADA ENTRADA, List<TAB_ENTRADA_SERVICOS> EntradaServicosList)
        {
            InitializeComponent();
            BindingContext = vm = new RecebimentoViewModel(Navigation, ENTRADA, EntradaServicosList);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CrossConnectivity.Current.ConnectivityChanged += ConnecitvityChanged;
            OfflineStack.IsVisible = (CrossConnectivity.Current.IsConnected == false);

            // Loads cards and convênios and works out the bill.
            vm.CarregaViewsCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossConnectivity.Current.ConnectivityChanged -= ConnecitvityChanged;
        }

        private void ConnecitvityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Connectivity events may arrive off the UI thread, so the banner update is marshalled
            // to the main thread.
            Device.BeginInvokeOnMainThread(() => OfflineStack.IsVisible = !e.IsConnected);
        }
    }
}
