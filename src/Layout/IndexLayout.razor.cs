/*
 * Lays out pages with a red MudBlazor theme and no app bar or drawer, placing the page body inside
 * an error boundary. The theme is built once in the constructor and handed to the theme provider
 * on every render. When a child throws, the boundary swaps the body for an alert showing the
 * exception type and message. The alert's close button calls Recover on the captured boundary to
 * try rendering the body again.
 */
using eInspection.Client.Helper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;

namespace eInspection.Client.Layout
{
    public class IndexLayout : LayoutComponentBase
    {
        [Inject]
        IJSRuntime _jsRuntime { get; set; }
        [Inject]
        NavigationManager _navigationManager { get; set; }

        private ErrorBoundary? errorBoundary;

        MudTheme MyCustomTheme;
        public IndexLayout()
        {

            // The light palette uses red shades for primary, secondary and app bar, and the dark
            // palette overrides only primary; drawer widths are set although this layout renders
            // no drawer.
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
            builder.OpenComponent<MudLayout>(7);
            builder.AddAttribute(8, "ChildContent", new RenderFragment(layoutBuilder =>
            {
                layoutBuilder.OpenComponent<MudMainContent>(9);
                layoutBuilder.AddAttribute(10, "ChildContent", new RenderFragment(contentBuilder =>
                {
                    contentBuilder.OpenComponent<ErrorBoundary>(11);
                    contentBuilder.AddAttribute(12, "ChildContent", new RenderFragment(bodyBuilder =>
                    {
                        bodyBuilder.AddContent(13, Body);
                    }));
                    // Rendered in place of the body while the boundary holds an error; exception
                    // is the one it caught.
                    contentBuilder.AddAttribute(14, "ErrorContent", new RenderFragment<Exception>(exception => errorBuilder =>
                    {
                        errorBuilder.OpenElement(15, "div");
                        errorBuilder.AddAttribute(16, "class", "alert bg-danger text-white alert-dismissible");
                        errorBuilder.AddContent(17, exception.GetType());
                        errorBuilder.AddContent(18, ": ");
                        errorBuilder.AddContent(19, exception.Message);
                        errorBuilder.OpenElement(21, "button");
                        errorBuilder.AddAttribute(22, "class", "btn-close");
                        // Recover clears the boundary's error state and renders the body again;
                        // the null-conditional call covers the time before the reference has been
                        // captured.
                        errorBuilder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => errorBoundary?.Recover()));
                        errorBuilder.CloseElement();
                        errorBuilder.CloseElement();
                    }));
                    // Stores the rendered ErrorBoundary instance in errorBoundary so the close
                    // button can reach it.
                    contentBuilder.AddComponentReferenceCapture(24, component => errorBoundary = component as ErrorBoundary);
                    contentBuilder.CloseComponent();
                }));
                layoutBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
