namespace quabeTro.Models
{
    /// <summary>
    /// Version of the data this device last brought up to date.
    /// </summary>
    public class TAB_DATABASE
    {
        public int Version { get; set; }
    }
}
