/*
 * Relays each exception given to HandleException to the OnError subscribers; with none subscribed,
 * nothing happens.
 */
namespace eInspection.Client.Helper
{
    public class CustomExceptionHandler
    {
        public event Action<Exception>? OnError;

        public void HandleException(Exception ex)
        {
            OnError?.Invoke(ex);
        }
    }
}
