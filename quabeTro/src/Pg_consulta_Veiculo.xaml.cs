using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro
{
    /// <summary>
    /// Lists the cash movements not yet closed (its BindingContext is the list).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Pg_consulta_Veiculo : ContentPage
    {
        public Pg_consulta_Veiculo()
        {
            InitializeComponent();
        }

        private async void Fechar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
