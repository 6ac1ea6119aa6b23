using quabeTro.ViewModels.RPS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.RPS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReprogramarRPSView : ContentPage
    {
        private ReprogramaRPSViewModel vm;

        public ReprogramarRPSView()
        {
            InitializeComponent();
            BindingContext = vm = new ReprogramaRPSViewModel(Navigation);
        }

        /// <summary>
        /// Shows the series and number stored in TAB_SEQUENCIAL (created with the defaults when
        /// the store has none).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.PEGA_TAB_SEQUENCIAL.Execute(null);
        }
    }
}
