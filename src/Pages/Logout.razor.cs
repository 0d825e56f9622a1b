using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace eInspection.Client.Pages
{
    [Route("/Logout")]
    public class Logout : ComponentBase
    {
        [Inject]
        private ILocalStorageService _localStorage { get; set; } = null!;
        [Inject]
        private ISnackbar _snackBar { get; set; } = null!;
        [Inject]
        private NavigationManager _navigationManager { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            await _localStorage.RemoveItemAsync("jwt_token");
            _snackBar.Add("You just logged out", Severity.Info);
            // Runs once when the route first opens. The stored token is removed, a notice is
            // queued, and then the user is sent to the root page.
            _navigationManager.NavigateTo("/");
        }
    }
}
