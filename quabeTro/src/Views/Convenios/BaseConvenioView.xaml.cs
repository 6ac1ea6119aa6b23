/*
 * A content view that checks the CPF/CNPJ entry when it loses focus, clearing the field and
 * alerting on invalid non-empty input.
 */
using quabeTro.Utils;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Convenios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseConvenioView : ContentView
    {
       
        public BaseConvenioView()
        {
            InitializeComponent();
        }


        private void CPF_CNPJEntry_Unfocused(object sender, FocusEventArgs e)
        {

            string cpf_cnpj = (sender as Entry).Text;

            bool cnpj_cpf_valido = Valida.valida_CPF_CNPJ(cpf_cnpj);

            // Blank input skips the alert even if validation rejects it.
            if (!String.IsNullOrEmpty(cpf_cnpj) && !cnpj_cpf_valido)
            {
                CPF_CNPJ.Text = string.Empty;
                // The alert is not awaited, so the handler returns at once.
                Application.Current.MainPage.DisplayAlert("Aviso !!", "CPF / CNPJ é inválido.", "OK").ConfigureAwait(true);
            }
        }


    }
}
