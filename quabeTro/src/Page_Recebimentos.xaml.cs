/*
 * Shows a menu of four receipt options in a list and, when one is tapped, opens the matching page
 * on the navigation stack. The constructor fills the shared collection and then binds it to the
 * list. The tap handler first checks for internet access; without it, it shows an alert and
 * returns home instead. Otherwise it reads the chosen item's code to pick the page.
 */
using Acr.UserDialogs;
using quabeTro.Views;
using quabeTro.Views.RecDiversos;
using Lottie.Forms;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_Recebimentos : ContentPage
    {
        public Page_Recebimentos()
        {
            // InitializeComponent must run first so that lista_programas exists when its
            // ItemsSource is set below.
            InitializeComponent();              

              ///fazer fundo de caixa                 1
              ///daqui em diante menus de recebimentos
              /// Licença Mensal                      2
              /// Mensalidade Sala                    3
              /// Débito Convênio                     4



                list.Add(new Code_Progs() { CODIGO = 1, DESCRICAO = "Fazer Fundo de caixa", TextColorCodigo = "Red", TextColorDescricao = "Black" });


                list.Add(new Code_Progs() { CODIGO = 2, DESCRICAO = "Receber Mensalidade de Mensalista", TextColorCodigo = "Red", TextColorDescricao = "Black" });
                list.Add(new Code_Progs() { CODIGO = 3, DESCRICAO = "Receber Mensalidade de Dono de Sala", TextColorCodigo = "Red", TextColorDescricao = "Black" });
                list.Add(new Code_Progs() { CODIGO = 4, DESCRICAO = "Receber Débitos de Convênio", TextColorCodigo = "Red", TextColorDescricao = "Black" });



          // Because the collection is observable, items added to it later would also show in the
          // list without rebinding.
          lista_programas.ItemsSource = list;

        }



         private async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // Any access level other than full internet, such as constrained or local only, counts
            // as offline here.
            if ( Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet )
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Ops !", $"Precisa ter Internet, tente mais tarde...", "OK").ConfigureAwait(true);
                Utils.BackToHome.VoltarNome(Navigation);
                return;
            }


            var lista = sender as ListView;
            // The item is read from the list's SelectedItem rather than from the event args, and
            // the as cast gives null for anything that isn't a Code_Progs.
            var codigodaescolha = (lista.SelectedItem as Code_Progs);
            // descobrir qual objeto está selecionado. 


            int codigo_do_selecionado = codigodaescolha.CODIGO;

            // Each code maps to one page; for example, CODIGO 3 opens RecSalaView. A code outside
            // 1 to 4 matches no case and does nothing.
            switch (codigo_do_selecionado)
            {

                case 1:
                    await Navigation.PushAsync(new Views.RecDiversos.FundoCaixaView()).ConfigureAwait(true);

                    break;







                case 2:

                    await Navigation.PushAsync(new Views.RecDiversos.RecMensalistaView()).ConfigureAwait(true);

                    break;
                case 3:

                    await Navigation.PushAsync(new Views.RecDiversos.RecSalaView()).ConfigureAwait(true);


                    break;
                case 4:


                    await Navigation.PushAsync(new Views.RecDiversos.RecConvenioView()).ConfigureAwait(true);



                    break;





            }

        }


        /// <summary>
        /// One menu row: CODIGO picks the target page in OnItemSelected, DESCRICAO is the text
        /// shown, and the two color strings hold color names such as Red and Black.
        /// </summary>
        public class Code_Progs
        {
            public int CODIGO { get; set; }
            public string DESCRICAO { get; set; }
            public string TextColorCodigo { get; set; }
            public string TextColorDescricao { get; set; }

        }


        /// <summary>
        /// This is set when the field is initialized, so it exists and is empty before the
        /// constructor adds the four entries.
        /// </summary>
        ObservableCollection<Code_Progs> list = new ObservableCollection<Code_Progs>();

        /// <summary>
        /// Returns home through the same helper that is used when there is no internet.
        /// </summary>
        private void BACKTOHOME(object sender, EventArgs e)
        {
          Utils.BackToHome.VoltarNome(Navigation);
        }


    }
}
