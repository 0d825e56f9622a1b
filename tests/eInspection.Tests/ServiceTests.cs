/*
 * Calls the client services directly, outside any page, against the API set up by the base test
 * context, and checks their answers against the records in Store. Each call builds a fresh service
 * from the shared Configuration.
 */
using eInspection.Client.Services;
using eInspection.Shared.SharedModel;
using Xunit;

namespace eInspection.Tests
{
    /// <summary>
    /// The service calls that no page makes reach their endpoints and return what the API holds.
    /// </summary>
    public class ServiceTests : ClientTestContext
    {
        [Fact]
        public async Task BusinessDetailsByLcnComeFromTheApi()
        {
            // LCN-0002 must match exactly one business; the assertions pin its name, area and
            // LTSLT10 value.
            var details = await new BusinessService(Configuration).GetSelectedBusinessDetailsThroughLCN("LCN-0002");

            var business = Assert.Single(details);
            Assert.Equal("Blue Harbor Grill", business.busName);
            Assert.Equal(120.0, business.busArea);
            Assert.Equal(1, business.LTSLT10);
            // An unknown LCN must give an empty collection rather than null or an exception.
            Assert.Empty(await new BusinessService(Configuration).GetSelectedBusinessDetailsThroughLCN("LCN-9999"));
        }

        [Fact]
        public async Task SelectedInspectionIsTheTrackingOfTheGivenTxn()
        {
            var service = new InspectionService(Configuration);

            var tracking = Assert.Single(await service.GetSelectedInspection("TXN-1003"));
            Assert.Equal("TRK-5003", tracking.TrackingNo);
            Assert.Equal("Amendment", tracking.process);
            // Asking for TXN-1001 as well shows that the filter follows the given TXN instead of
            // returning a fixed tracking.
            Assert.Equal("TXN-1001", Assert.Single(await service.GetSelectedInspection("TXN-1001")).TXN);
        }

        [Fact]
        public async Task OutForInspectionPostsTheTrackingUpdate()
        {
            // An empty model is enough here: the test checks only the reply text and that the API
            // recorded exactly one update in Store.
            var answer = await new InspectionService(Configuration).OutForInspection(new BploTrackingModel());

            Assert.Equal("Success", answer);
            Assert.Single(Store["trackingUpdates"]);
        }

        [Fact]
        public async Task FileByTxnIsTheStoredFileOrNull()
        {
            var file = await new FileService(Configuration).GetFileByTXN("TXN-1001");

            // The returned file must equal the entry that Store.Files holds under the same TXN.
            Assert.Equal(Store.Files["TXN-1001"], file);
            // The API's not-found answer is no file.
            Assert.Null(await new FileService(Configuration).GetFileByTXN("TXN-9999"));
        }
    }
}
