/*
 * Builds the application's root render tree: an authentication state cascade wraps a router that
 * finds routes in this assembly, renders matched pages through an authorizing route view with
 * MainLayout as the default, and shows PageNotFound when no route matches. On first initialization
 * it restores a sign-in from the token kept in browser local storage and subscribes to the shared
 * exception handler's error event.
 */
using eInspection.Client.Helper;
using eInspection.Client.Layout;
using eInspection.Client.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace eInspection.Client
{
    public class App : ComponentBase
    {
        [Inject]
        IJSRuntime _jsRuntime { get; set; }
        [Inject]
        CustomAuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        CustomExceptionHandler ExceptionHandler { get; set; }
        DotNetObjectReference<App> objRef;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // CascadingAuthenticationState supplies the authentication state that
            // AuthorizeRouteView below reads, so it has to stay an ancestor of the router.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", new RenderFragment(routerBuilder =>
            {
                routerBuilder.OpenComponent<Router>(2);
                routerBuilder.AddAttribute(3, "AppAssembly", typeof(App).Assembly);
                routerBuilder.AddAttribute(4, "Found", new RenderFragment<RouteData>(routeData => foundBuilder =>
                {
                    foundBuilder.OpenComponent<AuthorizeRouteView>(5);
                    foundBuilder.AddAttribute(6, "RouteData", routeData);
                    foundBuilder.AddAttribute(7, "DefaultLayout", typeof(MainLayout));
                    // Pages that need authorization the current user lacks render RedirectLogin
                    // instead of the page itself.
                    foundBuilder.AddAttribute(8, "NotAuthorized", new RenderFragment<AuthenticationState>(context => notAuthorizedBuilder =>
                    {
                        notAuthorizedBuilder.OpenComponent<RedirectLogin>(9);
                        notAuthorizedBuilder.CloseComponent();
                    }));
                    foundBuilder.CloseComponent();
                    // After each navigation to a found route, focus moves to the first h1 element
                    // on the page.
                    foundBuilder.OpenComponent<FocusOnNavigate>(11);
                    foundBuilder.AddAttribute(12, "RouteData", routeData);
                    foundBuilder.AddAttribute(13, "Selector", "h1");
                    foundBuilder.CloseComponent();
                }));
                routerBuilder.AddAttribute(14, "NotFound", new RenderFragment(notFoundBuilder =>
                {
                    notFoundBuilder.OpenComponent<PageNotFound>(15);
                    notFoundBuilder.CloseComponent();
                }));
                routerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            objRef = DotNetObjectReference.Create(this);

            // Reads the stored token through JS interop; a missing key comes back as null, which
            // the check below treats the same as an empty string.
            string localToken = await _jsRuntime.InvokeAsync<string>("localStorage.getItem", "jwt_token");
            if (!string.IsNullOrEmpty(localToken))
            {
                // Only a non-empty token marks the user as authenticated; otherwise the provider's
                // state is left as it was.
                AuthenticationStateProvider.MarkUserAsAuthenticated(localToken);
            }

            ExceptionHandler.OnError += HandleError;
        }


        /// <summary>
        /// Errors raised through the shared handler are written to the browser console, message
        /// only, without type or stack trace.
        /// </summary>
        private void HandleError(Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
    }
}
