using System;
using quabeTro.Droid;
using quabeTro.Stubs;
using Xunit;

namespace quabeTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void Launching_the_main_activity_shows_Splash_with_its_version()
        {
            Environment.SetEnvironmentVariable("QUABETRO_DATA", AppRun.NewDevice());
            var screen = TextScreen.Start(typeof(MainActivity));
            try
            {
                Assert.True(screen.WaitFor("lordaFen iPark 1.0", TimeSpan.FromSeconds(30)), screen.Transcript);
                Assert.Contains("[Splash]", screen.Render());
            }
            finally
            {
                screen.Stop();
            }
        }
    }
}
