/*
 * Checks that the first screen, reached by waiting for the app's version text, is Splash.
 */
using Xunit;

namespace quabeTro.Tests
{
    public class StartTests
    {
        [Fact]
        public void Launching_the_main_activity_shows_Splash_with_its_version()
        {
            using (var app = new AppRun())
                Assert.Contains("[Splash]", app.WaitFor("lordaFen iPark 1.0"));
        }
    }
}
