/*
 * Supplies Blazor's authentication state from a token kept in browser local storage, and lets
 * callers push login and logout changes to subscribed components. GetAuthenticationStateAsync
 * reads the "jwt_token" key through JS interop on every call. The two Mark methods only raise
 * NotifyAuthenticationStateChanged and do not touch storage, so whatever calls them writes or
 * clears the stored token.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Security.Claims;

namespace eInspection.Client.Helper
{
    public class CustomAuthenticationStateProvider : AuthenticationStateProvider
    {
        private readonly IJSRuntime _jsRuntime;
        private readonly NavigationManager _navigationmanager;
        public CustomAuthenticationStateProvider(IJSRuntime jsRuntime, NavigationManager navigationmanager)
        {
            _jsRuntime = jsRuntime;
            _navigationmanager = navigationmanager;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var token = await _jsRuntime.InvokeAsync<string>("localStorage.getItem","jwt_token");
            var identity = new ClaimsIdentity();

            // A missing key comes back as null and is treated like an empty string, giving an
            // identity with no authentication type, so IsAuthenticated is false.
            if (string.IsNullOrEmpty(token))
            {
                return new AuthenticationState(new ClaimsPrincipal(identity));
            }

            // Any non-empty token gives an authenticated "jwt" identity with no claims; the token
            // is neither parsed nor checked for expiry here.
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(new List<Claim>(),"jwt")));
        }

        public void MarkUserAsAuthenticated(string token)
        {
            var authenticateUser = Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(new List<Claim>(), "jwt"))));
            NotifyAuthenticationStateChanged(authenticateUser);
        }

        public void MarkUserAsLoggedOut()
        {
            var anonymousUser = Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity())));
            NotifyAuthenticationStateChanged(anonymousUser);
        }
    }
}
