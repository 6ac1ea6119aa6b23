/*
 * Shows a detail page for one TAB_CONVENIO record by binding the compiled XAML to a view model.
 */
using quabeTro.ViewModels.Convenios;
using quabeTro.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Convenios
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetalheConvenioView : ContentPage
    {

        public DetalheConvenioView(TAB_CONVENIO conv)
        {
            InitializeComponent();
            // Set after the XAML loads, so its bindings resolve against this view model.
            BindingContext = new DetalheConvenioViewModel(Navigation,conv);
        }        
    }
}
