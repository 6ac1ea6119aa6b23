/*
 * Shows a detail page for one TAB_AUTORIZADO record: the view model gets this page's Navigation
 * and the record, and its InicializaData command runs each time the page appears.
 */
namespace quabeTro.Views.MeusClientes
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using quabeTro.ViewModels.MeusClientes;
    using quabeTro.Models;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DetalheMeusClientesView : ContentPage
    {
        
        DetalheMeusClientesViewModel vm;
        
        public DetalheMeusClientesView(TAB_AUTORIZADO cliente)
        {
            this.InitializeComponent();
            // The view model is stored in vm as well as bound, so OnAppearing can run its command
            // without casting BindingContext.
            this.BindingContext = vm = new DetalheMeusClientesViewModel(this.Navigation, cliente);
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including a return from a page pushed on top, so the
            // data is loaded again each time.
            vm.InicializaData.Execute(null);
        }
    }
}
