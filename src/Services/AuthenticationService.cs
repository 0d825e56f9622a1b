using eInspection.Client.Services.Interface;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;

namespace eInspection.Client.Services;

/// <summary>
/// Posts login credentials to the remote service and returns the raw response body, or null when
/// the service refuses them. A failed request is thrown to the caller.
/// </summary>
public class AuthenticationService : IAuthenticationService
{
    private readonly IConfiguration _configuration;
    public readonly string _apiHeader;
    [Inject] private HttpClient _httpClient { get; set; }
    public string _returnStatus { get; set; }

    public AuthenticationService(IConfiguration configuration)
    {
        _configuration = configuration;
        _apiHeader = _configuration.GetValue<string>("ApiEndpoints:OnlineHeader");
    }

    public async Task<string> Login(LoginModel loginCredentials)
    {
        // A new client is built on every call, which replaces any injected one. Each call
        // therefore starts with only the header added below.
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "Authentication/login";
            var response = await _httpClient.PostAsJsonAsync(url, loginCredentials);
            // A non-success status yields null. An exception reaches the caller, so a network
            // fault is not taken for a rejected login.
            if (response.IsSuccessStatusCode)
            {
                // The body is returned as text without parsing, so callers must interpret whatever
                // the service sends.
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
            throw;
        }

        return _returnStatus;
    }


}
