/*
 * Wraps each page body in MudBlazor's layout with the default theme. The theme, dialog and
 * snackbar providers render first as siblings, then the body goes inside MudLayout's main content
 * area. No custom theme, app bar, drawer or error boundary is used here.
 */
using eInspection.Client.Helper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;

namespace eInspection.Client.Layout
{
    public class CustomLayout : LayoutComponentBase
    {
        [Inject]
        NavigationManager _navigationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(2);
            builder.CloseComponent();
            builder.OpenComponent<MudSnackbarProvider>(4);
            builder.CloseComponent();
            builder.OpenComponent<MudLayout>(6);
            builder.AddAttribute(7, "ChildContent", new RenderFragment(layoutBuilder =>
            {
                layoutBuilder.OpenComponent<MudMainContent>(8);
                layoutBuilder.AddAttribute(9, "ChildContent", new RenderFragment(contentBuilder =>
                {
                    // Body is the routed page content that the router passes into the layout.
                    contentBuilder.AddContent(10, Body);
                }));
                layoutBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
