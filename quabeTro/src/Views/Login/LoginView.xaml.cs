using quabeTro.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace quabeTro.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        private readonly LoginViewModel vm;

        public LoginView()
        {
            InitializeComponent();
            BindingContext = vm = new LoginViewModel(Navigation);
        }

        /// <summary>
        /// Each time the login shows, the operators, the customer record and the licence are
        /// looked up again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.VeOperCommand.Execute(null);
        }
    }
}
