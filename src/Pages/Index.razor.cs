/*
 * Login page: collects a username and password, sends them through AuthenticationService, and on a
 * non-null token stores it under "jwt_token", marks the user authenticated and reloads into
 * /Dashboard, which reads the same storage key. On start it builds the service from configuration
 * and calls the JavaScript function "detectDeviceType". Both text fields bind two-way through
 * Value and ValueChanged, so Login reads whatever was last typed.
 */
using eInspection.Client.Helper;
using eInspection.Client.Services;
using eInspection.Client.Pages.Dialog;
using eInspection.Shared.SharedModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using MudBlazor;
using Blazored.LocalStorage;

namespace eInspection.Client.Pages
{
    [Layout(typeof(Client.Layout.IndexLayout))]
    [Route("/eInspection")]
    public class Index : ComponentBase
    {
        #region Inject
        [Inject] private IJSRuntime _jsRuntime { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private ILocalStorageService _localStorage { get; set; }
        [Inject] private ISnackbar _snackBar { get; set; }
        [Inject] private IConfiguration _configuration { get; set; }
        [Inject] private CustomAuthenticationStateProvider _customAuthenticationStateProvider { get; set; }
        #endregion

        #region Variables
        /// <summary>
        /// Built in OnInitializedAsync from the injected configuration; Login depends on it.
        /// </summary>
        private AuthenticationService _authenticationService { get; set; }
        private string deviceType;
        private string? _username { get; set; }
        private string? _password { get; set; }
        /// <summary>
        /// Passed as the password field's InputType, so typed characters stay masked while it is
        /// InputType.Password.
        /// </summary>
        public InputType _passwordInput = InputType.Password;
        #endregion

        #region Methods
        protected override async Task OnInitializedAsync()
        {
            _authenticationService = new AuthenticationService(_configuration);

            // Needs a global JavaScript function named detectDeviceType; if it is missing the
            // interop call throws a JSException, which nothing here catches.
            deviceType = await _jsRuntime.InvokeAsync<string>("detectDeviceType");
        }

        #region Login
        /// <summary>
        /// Login is async void, so the button's callback does not wait for it. Any failure,
        /// including a network error, is written to the console and told to the user.
        /// </summary>
        public async void Login()
        {
            try
            {
                // Null fields are sent as empty strings, so the service always gets non-null
                // values; nothing in Login checks for blank input.
                var login = new LoginModel()
                {
                    Username = _username != null ? _username : "",
                    Password = _password != null ? _password : "",
                };
                var loginRequest = await _authenticationService.Login(login);

                // A null result is read as an unknown user; any other result is taken as the
                // token.
                if (loginRequest != null)
                {
                    // The token is written before navigation so that Dashboard, after the reload,
                    // can read it back from local storage.
                    if (_localStorage != null)
                        await _localStorage.SetItemAsStringAsync("jwt_token", loginRequest);
                    // Tells the app's authentication state provider the user is signed in, using
                    // the token just received.
                    _customAuthenticationStateProvider.MarkUserAsAuthenticated(loginRequest);
                    // forceLoad true does a full page reload rather than in-app routing, so the
                    // app restarts and Dashboard starts fresh with the stored token.
                    _navigationManager?.NavigateTo("/Dashboard", true);
                }
                else
                {
                    _snackBar.Add("User does not exist", Severity.Error);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The user sees one generic message whatever the cause; the detail goes only to
                // the browser console.
                _snackBar.Add("Login failed, please try again", Severity.Error);
            }
        }
        #endregion
        #endregion

        #region Markup
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Login")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<MudPaper>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenElement(6, "div");
                paper.AddAttribute(7, "style", "position: fixed; top: 0; left: 0; width: 100%; height: 100%; display: flex; justify-content: center; align-items: center; background-color: white;");
                paper.OpenComponent<MudContainer>(8);
                paper.AddComponentParameter(9, "style", "display: flex; flex-flow: column; justify-content: center; align-items: center;");
                paper.AddAttribute(10, "ChildContent", (RenderFragment)(container =>
                {
                    container.OpenComponent<MudImage>(11);
                    container.AddComponentParameter(12, "Class", "d-flex justify-content-center");
                    container.AddComponentParameter(13, "Src", "Images/bplo_logo.png");
                    container.AddComponentParameter(14, "Width", 250);
                    container.AddComponentParameter(15, "Height", 250);
                    container.CloseComponent();
                    container.AddMarkupContent(16, "\r\n            ");
                    container.OpenElement(17, "div");
                    container.AddAttribute(18, "class", "container px-20");
                    container.AddMarkupContent(19, "<br>\r\n                ");

                    container.OpenComponent<MudTextField<string>>(20);
                    container.AddComponentParameter(21, "Class", "w-100");
                    container.AddComponentParameter(22, "Label", "Username");
                    container.AddComponentParameter(23, "Variant", Variant.Outlined);
                    container.AddComponentParameter(24, "Required", true);
                    container.AddComponentParameter(25, "Value", _username);
                    // Writes the typed text back to _username; the callback is created with this
                    // as receiver, so the page re-renders and passes the new Value down.
                    container.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _username = value));
                    container.CloseComponent();
                    container.AddMarkupContent(27, "\r\n                <br>\r\n                ");

                    container.OpenComponent<MudTextField<string>>(28);
                    container.AddComponentParameter(29, "Class", "w-100");
                    container.AddComponentParameter(30, "Label", "Password");
                    container.AddComponentParameter(31, "Variant", Variant.Outlined);
                    // Uses _passwordInput, so the field's masking follows that one member.
                    container.AddComponentParameter(32, "InputType", _passwordInput);
                    container.AddComponentParameter(33, "Required", true);
                    container.AddComponentParameter(34, "Value", _password);
                    // Writes the typed text back to _password, the same way as the username field.
                    container.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _password = value));
                    container.CloseComponent();
                    container.AddMarkupContent(36, "\r\n                <br>\r\n                ");

                    container.OpenComponent<MudButton>(37);
                    // Login is bound as a parameterless handler; because it is async void, the
                    // callback ends at Login's first await, not when sign-in finishes.
                    container.AddComponentParameter(38, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Login));
                    container.AddComponentParameter(39, "Class", "w-100");
                    container.AddComponentParameter(40, "Color", Color.Primary);
                    container.AddComponentParameter(41, "Variant", Variant.Filled);
                    container.AddAttribute(42, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(43, "\r\n                    Login\r\n                ")));
                    container.CloseComponent();
                    container.AddMarkupContent(44, "\r\n                <br>");
                    container.CloseElement();
                }));
                paper.CloseComponent();
                paper.CloseElement();
            }));
            builder.CloseComponent();
        }
        #endregion
    }
}
