namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// An inspection tracking: the Dashboard rows, and the report that InspectionReport posts.
    /// </summary>
    public class TrackingModel
    {
        public string? TXN { get; set; }
        public string? TrackingNo { get; set; }
        public string? BusinessName { get; set; }
        public string? process { get; set; }
        public string? additionalRemarks { get; set; }
        public string? Report { get; set; }
        public string? InspectionStatus { get; set; }
        public string? dateInspected { get; set; }
        public string? Status { get; set; }
        public string? presentPersonelName { get; set; }
        public string? presentPersonelNo { get; set; }
    }
}
