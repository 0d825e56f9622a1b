namespace eInspection.Shared.SharedModel
{
    /// <summary>
    /// The credentials that Index posts to Authentication/login.
    /// </summary>
    public class LoginModel
    {
        public string? Username { get; set; }
        public string? Password { get; set; }
    }
}
