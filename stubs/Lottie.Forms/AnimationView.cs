// Stand-in for the Lottie.Forms package (not served here): only the members the app uses.
// The app only places an empty <lottie:AnimationView x:Name="animationView"/>; no animation is
// set or played, so the stand-in is a plain view that draws nothing.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
    }
}
