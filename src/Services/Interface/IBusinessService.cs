/*
 * Declares lookups of business information, business lines and permit records, keyed by a
 * transaction number, an LCN value or a permit number. Every method may complete with null instead
 * of a collection, so callers need to handle that.
 */
using eInspection.Shared.SharedModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace eInspection.Client.Services.Interface
{
    public interface IBusinessService
    {
        Task<IEnumerable<BusinessInformationModel>?> GetSelectedBusinessDetailsThroughTXN(string txn);

        Task<IEnumerable<BusinessInformationModel>?> GetSelectedBusinessDetailsThroughLCN(string lcn);

        Task<IEnumerable<BusinessLinesModel>?> GetSelectedBusinessLinesThroughTXN(string txn);

        Task<IEnumerable<BusinessPermitModel>?> GetBusinessPermitDetails(string permitNo);

        Task<IEnumerable<BusinessPermitModel>?> GetBusinessPermitDetailsThroughLCN(string lcn);
    }
}
