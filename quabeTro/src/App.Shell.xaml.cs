/*
 * Starts the app by preparing the database through the injected initializer, registering
 * DevService, showing the shell and then launching an internal-table setup.
 */
using quabeTro.InterFaces;


using Xamarin.Forms;

namespace quabeTro
{
    public partial class App : Application
    {

        public App(IInitializar init)
        {
            InitializeComponent();
            init.IniDB();
            DependencyService.Register<DevService>();
            MainPage = new AppShell();
            // The task is not awaited, so the constructor returns before the setup finishes.
            _ = DevService.IniciaTAB_SYSTEM_INTERNOAsync();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
