/*
 * Component with empty render output that, once initialized, navigates to /Unauthorized without a
 * full page reload, adding a history entry instead of replacing the current one.
 */
using Microsoft.AspNetCore.Components;

namespace eInspection.Client.Helper
{
    public class RedirectLogin : ComponentBase
    {

        [Inject]
        private NavigationManager Navigation { get; set; }


        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        { }

        protected override void OnInitialized()
        {
            Navigation.NavigateTo("/Unauthorized",false,false);
        }
    }
}
