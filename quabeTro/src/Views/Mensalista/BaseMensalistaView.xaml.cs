/*
 * A content view that checks the CPF/CNPJ entry when it loses focus, clearing an invalid value and
 * warning the user.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

using quabeTro.Services;
using Xamarin.Essentials;

namespace quabeTro.Views.Mensalista
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BaseMensalistaView : ContentView
	{
        public BaseMensalistaView ()
		{
			InitializeComponent ();
		}       

        private void CPF_CNPJEntry_Unfocused(object sender, FocusEventArgs e)
        {
            Entry tst = sender as Entry;

            string scpf_cnpj = tst.Text;

            bool ValidarCPFCNPJ = quabeTro.Utils.Valida.valida_CPF_CNPJ(scpf_cnpj);

            // Empty input is left alone with no alert; only non-empty text that fails validation
            // is rejected.
            if (!(String.IsNullOrEmpty(scpf_cnpj)) && !ValidarCPFCNPJ)
            {
                CPF_CNPJ.Text = String.Empty;
                // The alert task is not awaited, so the handler returns before the user dismisses
                // it.
                App.Current.MainPage.DisplayAlert("Aviso !!", "CPF / CNPJ é inválido.", "OK").ConfigureAwait(true);
            }
        }
    }


}
