/*
 * Backs a XAML-defined content view whose markup is compiled and built on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace quabeTro.Views.Tabelas
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTabelaBlockView : ContentView
    {
        public BaseTabelaBlockView()
        {
            // Named XAML elements stay null until this builds the view tree.
            InitializeComponent();
        }
    }
}
