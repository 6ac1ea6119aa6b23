namespace quabeTro.Views
{
    /// <summary>
    /// Declared under the key "InverterBoolConverter" by the entry and exit views: the same
    /// inversion of a bool as InverterBooleanConverter.
    /// </summary>
    public class InverterBoolConverter : InverterBooleanConverter
    {
    }
}
