namespace quabeTro.ModelsRelatorios
{
    /// <summary>
    /// Licence price list of an app (GetPrecos): M01..M12 is the price of 1 to 12 months.
    /// </summary>
    public class TAB_PRECOS
    {
        public decimal M01 { get; set; }
        public decimal M02 { get; set; }
        public decimal M03 { get; set; }
        public decimal M04 { get; set; }
        public decimal M05 { get; set; }
        public decimal M06 { get; set; }
        public decimal M07 { get; set; }
        public decimal M08 { get; set; }
        public decimal M09 { get; set; }
        public decimal M10 { get; set; }
        public decimal M11 { get; set; }
        public decimal M12 { get; set; }
    }
}
