/*
 * Fetches image bytes from a remote file service over HTTP, with one method for establishment
 * files and one for logo files. Each call creates a new HttpClient, adds an API key header,
 * appends the file name to the endpoint's query string and returns the response body as a byte
 * array. Any non-success status or exception is written to the console and turned into a null
 * result, so callers must check for null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace eInspection.Server.Helper.ImageRequest
{
    public class ImageRequest
    {
        private HttpClient _httpClient { get; set; }
        public async Task<byte[]> RequestEstablishment(string fileName)
        {
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
            string url = "https://files.example/api/File/get_establishment?fileName=" + fileName;
            try
            {
                var response = await _httpClient.GetAsync(url);

                // A non-2xx status such as 404 returns null instead of throwing; only the status
                // code is logged.
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    Console.WriteLine($"Error: {response.StatusCode}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Network failures and other exceptions from the request are also reduced to null,
                // with only the message logged.
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Asks the file endpoint for the logo by its file name, with the same null-on-failure
        /// contract as RequestEstablishment.
        /// </summary>
        public async Task<byte[]> RequestLogo(string fileName)
        {
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Add("x-api-key", "YOUR_API_KEY");
            string url = "https://files.example/api/File/get_file?fileName=" + fileName;
            try
            {
                var response = await _httpClient.GetAsync(url);

                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsByteArrayAsync();
                }
                else
                {
                    Console.WriteLine($"Error: {response.StatusCode}");
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

    }
}
