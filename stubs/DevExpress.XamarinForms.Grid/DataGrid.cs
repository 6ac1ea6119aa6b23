// Stand-in for the DevExpress.XamarinForms.Grid package (not served here): only the members the app calls.
// The app's code has four CustomizeCellDisplayText handlers (Views/RelatorioView.xaml.cs) that read
// e.Index.FieldName and e.Value and set e.DisplayText; the grids that raise them were in the
// missing RelatorioView.xaml. `using DevExpress.XamarinForms.Grid;` (DatabaseHelper.LoginCnpjAutorizados.cs)
// uses nothing.
using System;

namespace DevExpress.XamarinForms.DataGrid
{
    /// <summary>Which cell is being shown: its column's field name and its row.</summary>
    public sealed class CellIndex
    {
        public CellIndex(string fieldName, int rowHandle) { FieldName = fieldName; RowHandle = rowHandle; }
        public string FieldName { get; }
        public int RowHandle { get; }
    }

    /// <summary>Raised for each cell before it is shown; a handler may replace the text shown.</summary>
    public class CustomizeCellDisplayTextEventArgs : EventArgs
    {
        public CustomizeCellDisplayTextEventArgs(string fieldName, int rowHandle, object value, string displayText)
        {
            Index = new CellIndex(fieldName, rowHandle);
            Value = value;
            DisplayText = displayText;
        }

        public CellIndex Index { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XamarinForms.Grid
{
    internal static class NamespaceMarker { }
}
