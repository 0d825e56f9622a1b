namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// One entry of File/upload_file's answer; no caller reads a member.
    /// </summary>
    public class UploadResultModel
    {
    }
}
