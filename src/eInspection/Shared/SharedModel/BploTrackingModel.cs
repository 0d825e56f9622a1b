namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// The tracking update that InspectionService.OutForInspection posts; no caller sets a member.
    /// </summary>
    public class BploTrackingModel
    {
    }
}
