/*
 * Declares inspection tracking operations. The queries return lists of tracking or amendment
 * records, possibly null, for an inspector, a transaction number or a tracking value. The create,
 * report and out-for-inspection calls each send a model and return a string.
 */
using eInspection.Shared.SharedModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace eInspection.Client.Services.Interface
{
    public interface IInspectionService
    {
        Task<IEnumerable<TrackingModel>?> GetForInspectionList(string inspectedBy);

        Task<IEnumerable<TrackingModel>?> GetSelectedInspection(string txn);

        Task<IEnumerable<TrackingAmendmentModel>?> GetTrackingAmendmentRemarks(string tracking);

        Task<string> CreateTracking(InspectionModel inspectionTrackingDetails);

        Task<string> CreateAmendmentTracking(AmendmentModel amendmentTrackingDetails);

        Task<string> CreateReport(TrackingModel inspectionReport);
        Task<string> OutForInspection(BploTrackingModel trackingDetails);
    }
}
