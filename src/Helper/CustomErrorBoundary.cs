/*
 * Error boundary that passes caught exceptions to the base ErrorBoundary handling only in the
 * Production environment; in any other environment OnErrorAsync completes without doing anything.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace eInspection.Client.Helper
{
    public class CustomErrorBoundary : ErrorBoundary
    {
        [Inject]
        private IWebAssemblyHostEnvironment Environment { get; set; }

        protected override Task OnErrorAsync(Exception exception)
        {

            if (Environment.IsProduction())
            {
                return base.OnErrorAsync(exception);
            }
            return Task.CompletedTask;
        }
    }
}
