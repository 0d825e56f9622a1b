/*
 * Looks up business details, business lines and permits on the remote API by txn, lcn or permit
 * number. Each method makes a new HttpClient with an x-api-key header, joins the configured base
 * address, endpoint path and raw query value, and reads the body as a string before deserializing
 * it into a list. The detail and line lookups turn a failure or null into an empty sequence, while
 * the two permit lookups return null instead.
 */
using eInspection.Client.Services.Interface;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Text.Json;

namespace eInspection.Client.Services;

public class BusinessService : IBusinessService
{
    private readonly IConfiguration _configuration;
    /// <summary>
    /// Read from the "ApiEndpoints:OnlineHeader" setting and used as a plain string prefix, so it
    /// must end with a slash for a path such as "Business/getBusiness_byTXN" to join correctly.
    /// </summary>
    public readonly string _apiHeader;
    /// <summary>
    /// These fields keep the last result of each kind between calls. Both business-detail methods
    /// write _businessInformationDetails, so a later call replaces the earlier result.
    /// </summary>
    IEnumerable<BusinessInformationModel> _businessInformationDetails { get; set; } = new List<BusinessInformationModel>();
    IEnumerable<BusinessLinesModel> _businessLinesList { get; set; } = new List<BusinessLinesModel>();
    IEnumerable<BusinessPermitModel> _permitDetails { get; set; } = new List<BusinessPermitModel>();
    [Inject] private HttpClient _httpClient { get; set; }
    public string _returnStatus { get; set; }

    public BusinessService(IConfiguration configuration)
    {
        _configuration = configuration;
        _apiHeader = _configuration.GetValue<string>("ApiEndpoints:OnlineHeader");
    }

    public async Task<IEnumerable<BusinessInformationModel>> GetSelectedBusinessDetailsThroughTXN(string txn)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            // txn is appended as is, without escaping. For example, a value "A&B" would send txn=A
            // plus an extra parameter B.
            var url = _apiHeader + "Business/getBusiness_byTXN?txn=" + txn;
            var response = await _httpClient.GetAsync(url);
            // The status code is not checked, so an error response body is parsed too. If that
            // body is not a JSON array, the JsonException lands in the catch and the method
            // returns an empty sequence.
            var contentResult = await response.Content.ReadAsStringAsync();
            // Default serializer options match property names case-sensitively, so JSON keys must
            // match the model's property casing exactly, or those properties keep their defaults.
            _businessInformationDetails = JsonSerializer.Deserialize<List<BusinessInformationModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _businessInformationDetails = null;
        }

        // A JSON body of "null" also deserializes to null, so both a failure and an empty answer
        // reach the caller as an empty sequence, never as null.
        if (_businessInformationDetails == null)
        {
            return Enumerable.Empty<BusinessInformationModel>();
        }

        return _businessInformationDetails;
    }

    public async Task<IEnumerable<BusinessLinesModel>> GetSelectedBusinessLinesThroughTXN(string txn)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Business/getBusinessLines_byTXN?txn=" + txn;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _businessLinesList = JsonSerializer.Deserialize<List<BusinessLinesModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _businessLinesList = null;
        }

        if (_businessLinesList == null)
        {
            return Enumerable.Empty<BusinessLinesModel>();
        }

        return _businessLinesList;
    }

    public async Task<IEnumerable<BusinessInformationModel>> GetSelectedBusinessDetailsThroughLCN(string lcn)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Business/getBusinessDetails_byLCN?lcn=" + lcn;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _businessInformationDetails = JsonSerializer.Deserialize<List<BusinessInformationModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _businessInformationDetails = null;
        }

        if (_businessInformationDetails == null)
        {
            return Enumerable.Empty<BusinessInformationModel>();
        }

        return _businessInformationDetails;
    }

    public async Task<IEnumerable<BusinessPermitModel>> GetBusinessPermitDetails(string permitNo)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Business/getPermit_byPermitNo?permitNo=" + permitNo;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _permitDetails = JsonSerializer.Deserialize<List<BusinessPermitModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _permitDetails = null;
        }

        // Unlike the other lookups, a failure or a "null" body returns null here, so callers must
        // check for null before enumerating.
        return _permitDetails;
    }

    public async Task<IEnumerable<BusinessPermitModel>> GetBusinessPermitDetailsThroughLCN(string lcn)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Business/getPermit_byLCNNo?lcn=" + lcn;
            var response = await _httpClient.GetAsync(url);
            var contentResult = await response.Content.ReadAsStringAsync();
            _permitDetails = JsonSerializer.Deserialize<List<BusinessPermitModel>>(contentResult);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _permitDetails = null;
        }

        return _permitDetails;
    }
}
