/*
 * Checks a CPF/CNPJ entry when it loses focus; a non-empty value that fails validation clears the
 * CPF_CNPJ field and shows a warning.
 */
using quabeTro.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Salas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseSalaView : ContentView
    {
        public BaseSalaView()
        {
            InitializeComponent();
        }
        private void CPF_CNPJEntry_Unfocused(object sender, FocusEventArgs e)
        {
            var mEntry = sender as Entry;
            string s = (mEntry.Text);
            bool Result = Valida.valida_CPF_CNPJ(s);
            // Empty or null text never triggers the alert.
            if (!string.IsNullOrEmpty(s))
            {
                if (!Result)
                {
                    this.CPF_CNPJ.Text = string.Empty;
                    // The alert is not awaited, so the handler returns before it is dismissed.
                    Application.Current.MainPage.DisplayAlert("Aviso !!", "CPF / CNPJ é inválido.", "OK").ConfigureAwait(true);
                }
            }
        }
    }
}
