/*
 * Payment page code-behind that ties a view model to its navigation, blocks hardware back, gives
 * it two named views on each appearance, and runs its month command when a radio button is
 * checked.
 */
using System;
using quabeTro.ViewModels.PagamentoOnLineViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagamentoOnLineView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagamentoOnLineView : ContentPage
    {
        private PagamentoOnLineViewModel vm;

        public PagamentoOnLineView()
        {
            InitializeComponent();
            this.BindingContext = vm = new PagamentoOnLineViewModel(this.Navigation);

        }

        protected override bool OnBackButtonPressed()
        {           
                // Returning true consumes the hardware back press, so the page stays open.
                return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.ESTE_PANCAKE = HelpView;
            vm.PANCAKE_DADOS_CARTAO = DadosCartaoView;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        private void MES_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

            var rb = sender as RadioButton;
            if (rb.IsChecked == true)
            {
                var x = rb.Content.ToString();
                // The text before the first space becomes the month count; for example, a label
                // "12 x" gives 12, while a label without a space makes IndexOf return -1 and
                // Substring throw.
                int i = x.IndexOf(' ');
                x = x.Substring(0, i);
                vm.QTE_MESES = Convert.ToInt32(x);
                vm.MesSelecionadoCommand.Execute(null);
            }

        }
    }
}
