// Stand-in for the DevExpress.XamarinForms.Core package (not served here): only the members the app calls.
// The app only has `using DevExpress.XamarinForms.Core;` (Helpers/DatabaseHelper.CaixaEntradasRevendas.cs)
// and uses nothing in it; this marker makes the namespace exist. The editors stand-in references this
// assembly, as the real editors package depends on the core one.
namespace DevExpress.XamarinForms.Core
{
    internal static class NamespaceMarker { }
}
