/*
 * Reads inspection tracking lists and amendment remarks from the remote API, and posts new
 * tracking, report, update and amendment records to it. Every method creates its own HttpClient
 * with an x-api-key header and appends its endpoint path to the configured base address. Reads
 * deserialize the body into a list and turn a failure or JSON null into an empty sequence. Posts
 * return the response body on a success status and null otherwise, except CreateAmendmentTracking,
 * which returns only "Success" or "Failed".
 */
using eInspection.Client.Services.Interface;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;
using System.Text.Json;

namespace eInspection.Client.Services;

public class InspectionService : IInspectionService
{
    private readonly IConfiguration _configuration;
    public readonly string _apiHeader;
    IEnumerable<TrackingModel> _trackingDetails { get; set; } = new List<TrackingModel>();
    IEnumerable<TrackingAmendmentModel> _trackingAmendmentRemarks { get; set; } = new List<TrackingAmendmentModel>();
    [Inject] private HttpClient _httpClient { get; set; }
    /// <summary>
    /// Public and overwritten by each post, so reading it after overlapping calls gives whichever
    /// call finished last.
    /// </summary>
    public string _returnStatus { get; set; }

    public InspectionService(IConfiguration configuration)
    {
        _configuration = configuration;
        _apiHeader = _configuration.GetValue<string>("ApiEndpoints:OnlineHeader");
    }

    /// <summary>
    /// Lists the tracking records for one inspector. inspectedBy goes into the query unescaped, so
    /// characters such as &amp; or # must be escaped by the caller.
    /// </summary>
    public async Task<IEnumerable<TrackingModel>> GetForInspectionList(string inspectedBy)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/getForInspection_list?inspectedBy=" + inspectedBy;
            var response = await _httpClient.GetAsync(url);
            // The status is not checked, so an error body is parsed as well. Text that is not a
            // JSON array throws, is caught, and gives an empty sequence.
            var contentResult = await response.Content.ReadAsStringAsync();
            // Default serializer options match names case-sensitively, so JSON keys must match the
            // casing of TrackingModel's properties.
            _trackingDetails = JsonSerializer.Deserialize<List<TrackingModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _trackingDetails = null;
        }

        if (_trackingDetails == null)
        {
            return Enumerable.Empty<TrackingModel>();
        }

        return _trackingDetails;
    }

    /// <summary>
    /// Returns the tracking records of the given txn, or an empty sequence on failure.
    /// </summary>
    public async Task<IEnumerable<TrackingModel>> GetSelectedInspection(string txn)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/getSelected_inspection?txn=" + txn;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _trackingDetails = JsonSerializer.Deserialize<List<TrackingModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _trackingDetails = null;
        }

        if (_trackingDetails == null)
        {
            return Enumerable.Empty<TrackingModel>();
        }

        return _trackingDetails;
    }

    /// <summary>
    /// Fetches the amendment remarks for one tracking value, with the same empty-sequence fallback
    /// as the tracking lists.
    /// </summary>
    public async Task<IEnumerable<TrackingAmendmentModel>> GetTrackingAmendmentRemarks(string tracking)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/getAmendment_Inspection?tracking=" + tracking;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _trackingAmendmentRemarks = JsonSerializer.Deserialize<List<TrackingAmendmentModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _trackingAmendmentRemarks = null;
        }

        if (_trackingAmendmentRemarks == null)
        {
            return Enumerable.Empty<TrackingAmendmentModel>();
        }

        return _trackingAmendmentRemarks;
    }

    /// <summary>
    /// Posts the model as JSON and returns the body text verbatim, without parsing. For example, a
    /// 200 response with body "OK" returns "OK", while a 400 or a network exception returns null.
    /// </summary>
    public async Task<string> CreateTracking(InspectionModel inspectionTrackingDetails)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/create_tracking";
            var response = await _httpClient.PostAsJsonAsync(url, inspectionTrackingDetails);
            if (response.IsSuccessStatusCode)
            {
                _returnStatus = await response.Content.ReadAsStringAsync();
            }
            else
            {
                _returnStatus = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _returnStatus = null;
        }


        return _returnStatus;
    }

    /// <summary>
    /// Follows the same pattern as CreateTracking, sending a TrackingModel to create_report, so
    /// null means either an error status or an exception.
    /// </summary>
    public async Task<string> CreateReport(TrackingModel trackingReport)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/create_report";
            var response = await _httpClient.PostAsJsonAsync(url, trackingReport);
            if (response.IsSuccessStatusCode)
            {
                _returnStatus = await response.Content.ReadAsStringAsync();
            }
            else
            {
                _returnStatus = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _returnStatus = null;
        }


        return _returnStatus;
    }

    /// <summary>
    /// Sends the tracking model to the update_tracking endpoint, and the result follows the same
    /// body-or-null rule.
    /// </summary>
    public async Task<string> OutForInspection(BploTrackingModel trackingDetails)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/update_tracking";
            var response = await _httpClient.PostAsJsonAsync(url, trackingDetails);
            if (response.IsSuccessStatusCode)
            {
                _returnStatus = await response.Content.ReadAsStringAsync();
            }
            else
            {
                _returnStatus = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _returnStatus = null;
        }


        return _returnStatus;
    }

    public async Task<string> CreateAmendmentTracking(AmendmentModel amendmentTrackingDetails)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Inspection/createAmendment_tracking";
            var response = await _httpClient.PostAsJsonAsync(url, amendmentTrackingDetails);
            if (response.IsSuccessStatusCode)
            {
                // The response body is ignored here. Callers learn only success or failure from
                // the status code, and the method never returns null.
                _returnStatus = "Success";
            }
            else
            {
                _returnStatus = "Failed";
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _returnStatus = "Failed";
        }


        return _returnStatus;
    }
}
