namespace quabeTro.Views
{
    /// <summary>
    /// Declared under the key "InverterBooleanConverter" by most screens: the same inversion of a
    /// bool (IsEnabled = not IsBusy).
    /// </summary>
    public class DOWNLOADER_BOOL : InverterBooleanConverter
    {
    }
}
