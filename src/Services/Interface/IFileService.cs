/*
 * Declares fetching a file's bytes by the given key and uploading multipart form content to a
 * named folder, with a possibly null list of results.
 */
using eInspection.Shared.SharedModel;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace eInspection.Client.Services.Interface
{
    public interface IFileService
    {
        Task<byte[]> GetFileByTXN(string fileName);

        Task<IEnumerable<UploadResultModel>?> FileUpload(string fileFolder, MultipartFormDataContent file);
    }
}
