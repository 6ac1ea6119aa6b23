/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML and, while appearing, sends
 * any exception from the base call to a shared handler.
 */
using quabeTro.Helpers;
using quabeTro.ViewModels.PagamentoOnLineViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.PagamentoOnLineView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PagamentoOnLineView : ContentPage
    {

        public PagamentoOnLineView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void, this override returns to the caller before the handler's awaited work
        /// ends, so the catch keeps exceptions from escaping it.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

            }
            catch (Exception ex)
            {
                await MyErrorHandler.ExceptionTrataAsync(ex, "Erro!");
            }
            finally
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
