/*
 * Each test gets its own API and data, because xUnit builds a new instance per test and
 * InitializeAsync runs before the test body. The registration order matters: configuration first,
 * then removal of bUnit's authorization placeholders, then Program.AddServices, so App resolves
 * the program's own providers. SignIn fetches a real token from the API and plants it as local
 * storage's answer. RenderApp navigates before rendering, so the router sees the target URL on its
 * first render.
 */
using Bunit;
using eInspection.Client;
using eInspection.Client.Services;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using RemoteApi;
using Xunit;

namespace eInspection.Tests
{
    /// <summary>
    /// Joins the client as Program does, against the remote API stand-in started on loopback with a
    /// fresh copy of its seed for each test. Local storage answers "jwt_token" with StoredToken.
    /// </summary>
    public abstract class ClientTestContext : BunitContext, IAsyncLifetime
    {
        protected WebApplication Api { get; private set; } = null!;
        protected Store Store => Api.Services.GetRequiredService<Store>();
        protected IConfiguration Configuration { get; private set; } = null!;

        public async Task InitializeAsync()
        {
            // Port 0 lets the OS pick a free port, so concurrent test classes don't clash;
            // Api.Urls reports the real port only after StartAsync.
            Api = RemoteApi.RemoteApi.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await Api.StartAsync();
            Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string?> { ["ApiEndpoints:OnlineHeader"] = Api.Urls.First() + "/api/" })
                .Build();
            Services.AddSingleton(Configuration);
            // bUnit's placeholders would shadow the program's own authorization services.
            Services.RemoveAll<IAuthorizationService>();
            Services.RemoveAll<IAuthorizationPolicyProvider>();
            Services.RemoveAll<AuthenticationStateProvider>();
            eInspection.Client.Program.AddServices(Services);
            // Loose mode answers JS calls that no test set up with default values instead of
            // failing.
            JSInterop.Mode = JSRuntimeMode.Loose;
            // Fifteen seconds covers the real HTTP round trips that each wait may span.
            DefaultWaitTimeout = TimeSpan.FromSeconds(15);
        }

        async Task IAsyncLifetime.DisposeAsync()
        {
            // MudBlazor's services only dispose asynchronously.
            await DisposeAsync();
            await Api.DisposeAsync();
        }

        protected async Task<string> SignIn(string username, string password)
        {
            var token = await new AuthenticationService(Configuration).Login(new LoginModel { Username = username, Password = password });
            JSInterop.Setup<string>("localStorage.getItem", "jwt_token").SetResult(token);
            return token;
        }

        protected IRenderedComponent<App> RenderApp(string url)
        {
            Services.GetRequiredService<NavigationManager>().NavigateTo(url);
            return Render<App>();
        }

        protected string CurrentPath => new Uri(Services.GetRequiredService<NavigationManager>().Uri).AbsolutePath;
    }
}
