/*
 * Validates a CPF/CNPJ entry when it loses focus and, for non-empty text that fails validation,
 * shows a warning alert on the application's main page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.ClienteRPS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseClienteRPSView : ContentView
    {

        public BaseClienteRPSView()
        {
            InitializeComponent();
        }


        private void CPF_CNPJEntry_Unfocused(object sender, FocusEventArgs e)
        {

            string cpf_cnpj = (sender as Entry).Text;
            // Validation runs even on empty text, but the result is used only for non-empty input.
            bool resultado = Utils.Valida.valida_CPF_CNPJ(cpf_cnpj);

            if (!string.IsNullOrEmpty(cpf_cnpj))
            {
                if (!resultado)
                    Application.Current.MainPage.DisplayAlert("Aviso !!", "CPF / CNPJ é inválido.", "OK").ConfigureAwait(true);

            }

        }


    }
}
