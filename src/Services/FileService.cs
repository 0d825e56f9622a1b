/*
 * Downloads a named file as bytes and posts multipart form content to a named folder on the remote
 * API. Each call builds its own HttpClient with an x-api-key header and a URL from the configured
 * base address. The download gives null on an error status or an exception, and the upload gives
 * the parsed result list, or null after an exception.
 */
using eInspection.Client.Services.Interface;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using System.Net.Http.Json;

namespace eInspection.Client.Services;

public class FileService : IFileService
{
    private readonly IConfiguration _configuration;
    public readonly string _apiHeader;
    [Inject] private HttpClient _httpClient { get; set; }
    byte[] _fileReturn { get; set; }
    IEnumerable<UploadResultModel> _fileUploadList { get; set; } = new List<UploadResultModel>();

    public FileService(IConfiguration configuration)
    {
        _configuration = configuration;
        _apiHeader = _configuration.GetValue<string>("ApiEndpoints:OnlineHeader");
    }

    /// <summary>
    /// fileName is appended to the query unescaped, so it must already be URL-safe.
    /// </summary>
    public async Task<byte[]> GetFileByTXN(string fileName)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "File/get_file?fileName=" + fileName;
            var response = await _httpClient.GetAsync(url);
            // Only a success status carries the file: an error status, like an exception, gives
            // null rather than the error body's bytes.
            _fileReturn = response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync() : null;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _fileReturn = null;
        }

        return _fileReturn;
    }

    /// <summary>
    /// The caller builds and passes the multipart content, which is posted as given, with the
    /// folder name as a query value.
    /// </summary>
    public async Task<IEnumerable<UploadResultModel>> FileUpload(string fileFolder, MultipartFormDataContent file)
    {
        _httpClient = new HttpClient();
        _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
        try
        {
            var url = _apiHeader + "File/upload_file?folderName=" + fileFolder;
            var response = await _httpClient.PostAsync(url, file);
            // ReadFromJsonAsync uses web defaults, matching names case-insensitively. The status
            // is not checked, so an error body that is not a JSON array throws and yields null.
            var results = await response.Content.ReadFromJsonAsync<List<UploadResultModel>>();
            // A JSON "null" body gives an empty list, never an earlier upload's results.
            _fileUploadList = results ?? new List<UploadResultModel>();
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            _fileUploadList = null;
        }

        return _fileUploadList;
    }
}
