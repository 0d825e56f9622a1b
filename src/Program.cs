using Blazored.LocalStorage;
using eInspection.Client.Helper;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;

namespace eInspection.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");
            AddServices(builder.Services);
            await builder.Build().RunAsync();
        }

        /// <summary>
        /// The services that App, the layouts and the pages inject. The configuration (wwwroot/
        /// appsettings.json) comes from the host builder.
        /// </summary>
        public static void AddServices(IServiceCollection services)
        {
            services.AddMudServices();
            services.AddBlazoredLocalStorage();
            services.AddAuthorizationCore();
            // One instance serves App, Index and the router's AuthorizeRouteView.
            services.AddScoped<CustomAuthenticationStateProvider>();
            services.AddScoped<AuthenticationStateProvider>(provider => provider.GetRequiredService<CustomAuthenticationStateProvider>());
            services.AddScoped<CustomExceptionHandler>();
        }
    }
}
