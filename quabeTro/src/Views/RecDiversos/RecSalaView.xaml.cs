/*
 * Binds the page to a RecSalaViewModel and keeps it in a field, so OnAppearing can run its
 * CarregaViewsCommand on every showing, not only the first, and the data reloads whenever the user
 * comes back.
 */
using quabeTro.ViewModels.PagRecDiversos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RecDiversos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecSalaView : ContentPage
    {
        private RecSalaViewModel vm;

        public RecSalaView()
        {
            InitializeComponent();
            BindingContext = vm = new RecSalaViewModel(Navigation);
        }

        /// <summary>
        /// Loads the cards and rooms each time the page shows.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.CarregaViewsCommand.Execute(null);
        }
    }
}
