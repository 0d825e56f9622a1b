/*
 * Carries TXN, NOB and the address as text, and the print date as a DateTime rather than text.
 */
namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// One printed permit record.
    /// </summary>
    public class BusinessPermitModel
    {
        public string? TXN { get; set; }
        public string? NOB { get; set; }
        public string? Address { get; set; }
        public DateTime DatePrinted { get; set; }
    }
}
