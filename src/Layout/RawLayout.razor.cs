/*
 * Renders the page body with the red theme and the dialog and snackbar providers only. There is no
 * MudLayout, app bar, drawer or error boundary, so the page sets its own structure and an
 * exception it throws is not caught at this level.
 */
using eInspection.Client.Helper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace eInspection.Client.Layout
{
    public class RawLayout : LayoutComponentBase
    {
        [Inject]
        IJSRuntime _jsRuntime { get; set; }
        [Inject]
        NavigationManager _navigationManager { get; set; }



        MudTheme MyCustomTheme;
        public RawLayout()
        {

            // Built once in the constructor and passed to the theme provider on every render.
            MyCustomTheme = new MudTheme()
            {
                PaletteLight = new PaletteLight()
                {
                    Primary = Colors.Red.Lighten1,
                    Secondary = Colors.Red.Darken1,
                    AppbarBackground = Colors.Red.Default,
                },
                PaletteDark = new PaletteDark()
                {
                    Primary = Colors.Red.Darken1,
                },
                LayoutProperties = new LayoutProperties()
                {
                    DrawerWidthLeft = "230px",
                    DrawerWidthRight = "300px"
                }
            };

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.AddAttribute(1, "Theme", MyCustomTheme);
            builder.CloseComponent();
            builder.OpenComponent<MudDialogProvider>(3);
            builder.CloseComponent();
            builder.OpenComponent<MudSnackbarProvider>(5);
            builder.CloseComponent();
            // Body is added at the top level as a sibling after the providers rather than inside a
            // main content area.
            builder.AddContent(7, Body);
        }

    }
}
