namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// A remark on a tracking that is up for amendment.
    /// </summary>
    public class TrackingAmendmentModel
    {
        public string? csRemark { get; set; }
    }
}
