// Stand-in for the Xamarin.Forms.PinchZoomImage package (not served here): only the members the app uses.
// PinchZoom is a ContentView that scales its content with a pinch and moves the zoomed content
// with a pan, as the package does; the app puts one Image in each.
using System;
using Xamarin.Forms;

namespace Xamarin.Forms.PinchZoomImage
{
    public class PinchZoom : ContentView
    {
        const double MaxScale = 4;
        double currentScale = 1, startScale = 1, xOffset, yOffset;

        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null) return;
            switch (e.Status)
            {
                case GestureStatus.Started:
                    startScale = Content.Scale;
                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    break;
                case GestureStatus.Running:
                    currentScale = Math.Max(1, Math.Min(MaxScale, currentScale + (e.Scale - 1) * startScale));
                    // Keep the point under the fingers (ScaleOrigin, 0..1 of the content) in place.
                    double originX = e.ScaleOrigin.X * Content.Width;
                    double originY = e.ScaleOrigin.Y * Content.Height;
                    double targetX = xOffset - originX * (currentScale - startScale) / startScale;
                    double targetY = yOffset - originY * (currentScale - startScale) / startScale;
                    Content.TranslationX = Clamp(targetX, -Content.Width * (currentScale - 1), 0);
                    Content.TranslationY = Clamp(targetY, -Content.Height * (currentScale - 1), 0);
                    Content.Scale = currentScale;
                    break;
                case GestureStatus.Completed:
                    xOffset = Content.TranslationX;
                    yOffset = Content.TranslationY;
                    break;
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Content == null || Content.Scale <= 1) return;
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    Content.TranslationX = Clamp(xOffset + e.TotalX, -Content.Width * (Content.Scale - 1), 0);
                    Content.TranslationY = Clamp(yOffset + e.TotalY, -Content.Height * (Content.Scale - 1), 0);
                    break;
                case GestureStatus.Completed:
                    xOffset = Content.TranslationX;
                    yOffset = Content.TranslationY;
                    break;
            }
        }

        static double Clamp(double value, double min, double max) => Math.Min(Math.Max(value, min), max);
    }
}
