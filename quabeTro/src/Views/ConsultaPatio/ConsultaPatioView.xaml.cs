using quabeTro.ViewModels.ConsultaPatio;
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.ConsultaPatio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaPatioView : ContentPage
    {
        ConsultaPatioViewModel vm;

        public ConsultaPatioView()
        {
            InitializeComponent();

            // The view model is created here, so the XAML bindings have nothing to resolve until
            // this runs.
            BindingContext = vm = new ConsultaPatioViewModel(Navigation);
            // Hides the navigation bar when the page is pushed inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Reloads the lot each time the page shows, so a car let out or deleted on another screen
        /// is gone when coming back; the selection is cleared so the same car can be picked again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            CarroPatioListView.SelectedItem = null;
            vm.LoadCarrosCommand.Execute(null);
        }

        /// <summary>
        /// Handler that sizes a label by its text: the listed status phrases get font size 12, any
        /// other text gets 15. Null text leaves the font size as it was.
        /// </summary>
        private void Label_SizeChanged(object sender, EventArgs e)
        {
            var lbl = (Label)sender;
            if (lbl.Text != null)
            {
                if (lbl.Text == "AGUARDANDO RETIRADA"
                    || lbl.Text == "EM PROCESSO DE RETIRADA"
                    || lbl.Text == "EM PROCESSO DE ENTRADA"
                    || lbl.Text == "AGUARDANDO GUARDA-NOTURNO"
                    || lbl.Text == "EM PROCESSO DE SAIDA AUTORIZADA"
                    || lbl.Text == "CARRO EM PÁTIO"
                    || lbl.Text == "EM PROCESSO DE ESTORNO")
                    lbl.FontSize = 12;
                else
                    lbl.FontSize = 15;
            }
        }
    }
}
