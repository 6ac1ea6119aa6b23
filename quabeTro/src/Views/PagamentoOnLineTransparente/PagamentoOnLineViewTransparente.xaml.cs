/*
 * Code-behind for a payment page that hides the Shell navigation bar, blocks the hardware back
 * button and gives two of its named views to the view model each time it appears. Tapping a
 * payment image copies the generated Pix code to the clipboard. Checking a month radio button
 * parses the leading number of its label into the view model and then runs the month command.
 */
using System;
using quabeTro.ViewModels.PagamentoOnLineTransparenteViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagamentoOnLineTransparente
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagamentoOnLineViewTransparente : ContentPage
    {
        PagamentoOnLineTransparenteViewModel vm;
        public PagamentoOnLineViewTransparente()
        {
            Shell.SetNavBarIsVisible(this, false);
            InitializeComponent();
            // The view model receives this page's Navigation so it can push or pop pages itself.
            BindingContext= vm = new PagamentoOnLineTransparenteViewModel(Navigation);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so the back button never leaves this page.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after InitializeComponent has created the named views.
            vm.ESTE_PANCAKE = HelpView;
            vm.PANCAKE_DADOS_PAGADOR = DadosPagadorView;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// The payment images: a tap copies the Pix code of the charge already generated, to be
        /// pasted in the bank app ("Copia e Cola").
        /// </summary>
        private async void OnTapped(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(vm.CODIGO_CHAVE_PIX))
            {
                await DisplayAlert("PIX", "Código PIX ainda não foi gerado. Faça o pagamento por Pix.", "Ok").ConfigureAwait(true);
                return;
            }
            await Xamarin.Essentials.Clipboard.SetTextAsync(vm.CODIGO_CHAVE_PIX).ConfigureAwait(true);
            await DisplayAlert("PIX", "Código PIX foi Copiado\r\n\r\nAbra o app do Banco para pagar na opção 'Copia e Cola'.", "Ok").ConfigureAwait(true);
        }

        private void OnItauTapped(object sender, EventArgs e)
        {
            OnTapped(sender, e);
        }

        private void MES_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var rb = (sender as RadioButton);
            // CheckedChanged also fires on the button being unchecked, so only the newly checked
            // one is handled.
            if(rb.IsChecked)
            {
                var qte_meses= rb.Content.ToString();
                // Keeps the text before the first space: a label "12 meses" yields "12", so
                // QTE_MESES becomes 12.
                int v = qte_meses.IndexOf(' ');
                qte_meses = qte_meses.Substring(0, v);
                vm.QTE_MESES = Convert.ToInt32(qte_meses);
                // QTE_MESES is set first so the command sees the new count.
                vm.MesSelecionadoCommand.Execute(null);
            }
        }
    }
}
