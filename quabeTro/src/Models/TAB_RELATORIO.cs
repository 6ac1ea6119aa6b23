/*
 * One display row of up to five text cells, COL0 to COL4, each followed by six styling members
 * named after Xamarin.Forms view properties, giving 5 × 7 = 35 column properties, plus Id and
 * AzureVersion for the table client.
 */
using Microsoft.WindowsAzure.MobileServices;
using Xamarin.Forms;

namespace quabeTro.Models
{
  
    public class TAB_RELATORIO
    {
        public string IDENTIFICADOR { get; set; }
        public int NUMERO_LOJA { get; set; }
        public string COL0 { get; set; }
        /// <summary>
        /// Colors are held as strings, not as Color values.
        /// </summary>
        public string TextColor_col0 { get; set; }
        /// <summary>
        /// TextAlignment is the Xamarin.Forms enum, so an unset value means Start.
        /// </summary>
        public TextAlignment HorizontalTextAlignment_col0 { get; set; }
        /// <summary>
        /// ColumnSpan is kept as a string, while FontSize is a double.
        /// </summary>
        public string ColumnSpan_col0 { get; set; }
        public double FontSize_col0 { get; set; }
        /// <summary>
        /// FontAttributes is a flags enum: Bold | Italic sets both, and the default None means
        /// plain text.
        /// </summary>
        public FontAttributes FontAttributes_col0 { get; set; }
        public string BackgroundColor_col0 { get; set; }

        /// <summary>
        /// Each later column repeats the same seven-member pattern with its own suffix.
        /// </summary>
        public string COL1 { get; set; }
        public string TextColor_col1 { get; set; }
        public TextAlignment HorizontalTextAlignment_col1 { get; set; }
        public string ColumnSpan_col1 { get; set; }
        public double FontSize_col1 { get; set; }
        public FontAttributes FontAttributes_col1 { get; set; }
        public string BackgroundColor_col1 { get; set; }

        public string COL2 { get; set; }
        public string TextColor_col2 { get; set; }
        public TextAlignment HorizontalTextAlignment_col2 { get; set; }
        public string ColumnSpan_col2 { get; set; }
        public double FontSize_col2 { get; set; }
        public FontAttributes FontAttributes_col2 { get; set; }
        public string BackgroundColor_col2 { get; set; }

        public string COL3 { get; set; }
        public string TextColor_col3 { get; set; }
        public TextAlignment HorizontalTextAlignment_col3 { get; set; }
        public string ColumnSpan_col3 { get; set; }
        public double FontSize_col3 { get; set; }
        public FontAttributes FontAttributes_col3 { get; set; }
        public string BackgroundColor_col3 { get; set; }

        public string COL4 { get; set; }
        public string TextColor_col4 { get; set; }
        public TextAlignment HorizontalTextAlignment_col4 { get; set; }
        public string ColumnSpan_col4 { get; set; }
        public double FontSize_col4 { get; set; }
        public FontAttributes FontAttributes_col4 { get; set; }
        public string BackgroundColor_col4 { get; set; }


        /// <summary>
        /// Serialized as Id, the row key for the table client.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Id")] public string Id { get; set; }

        /// <summary>
        /// Server version that lets conflicting updates to this row be detected.
        /// </summary>
        [Version] public string AzureVersion { get; set; }

    }
}
