/*
 * Code-behind for a reusable view that loads its XAML layout and upper-cases text typed into any
 * entry using this handler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Parametros
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseParametroView : ContentView
    {
        public BaseParametroView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reassigning Text raises this event again, but that second pass assigns an identical
        /// string, so nothing changes and the loop stops.
        /// </summary>
        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as Entry).Text = e.NewTextValue.ToUpperInvariant();
        }
    }
}
