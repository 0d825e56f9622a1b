namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// One line of business of a TXN for one year.
    /// </summary>
    public class BusinessLinesModel
    {
        public string? MainLine { get; set; }
        public string? SubLine { get; set; }
        public int year { get; set; }
    }
}
