/*
 * Provides the main application shell: a red MudBlazor theme, dialog, snackbar and popover
 * providers, a dense app bar whose button toggles a responsive side drawer holding NavMenu, and
 * the page body inside an error boundary. _drawerOpen holds the drawer's open state: the app bar
 * button flips it through DrawerToggle, and the drawer writes back through OpenChanged when it
 * opens or closes on its own. On a child exception the boundary shows a dismissible alert whose
 * button calls Recover on the captured boundary.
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
    public class MainLayout : LayoutComponentBase
    {




        /// <summary>
        /// Starts false, so the first render passes Open = false to the drawer.
        /// </summary>
        bool _drawerOpen;
        /// <summary>
        /// Set by the reference capture in the render tree; null until the boundary has rendered.
        /// </summary>
        private ErrorBoundary? errorBoundary;


        [Inject]
        NavigationManager _navigationManager { get; set; }

        MudTheme MyCustomTheme;
        public MainLayout()
        {

            // Built once per layout instance; the 230px left drawer width applies to the NavMenu
            // drawer rendered below.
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
            // Tooltips, selects and date pickers (Dashboard, InspectionReport) open in this provider.
            builder.OpenComponent<MudPopoverProvider>(6);
            builder.CloseComponent();
            builder.OpenComponent<MudLayout>(7);
            builder.AddAttribute(8, "ChildContent", new RenderFragment(layoutBuilder =>
            {
                layoutBuilder.OpenComponent<MudAppBar>(9);
                layoutBuilder.AddAttribute(10, "Elevation", 1);
                layoutBuilder.AddAttribute(11, "Dense", true);
                layoutBuilder.AddAttribute(12, "ChildContent", new RenderFragment(appBarBuilder =>
                {
                    appBarBuilder.OpenComponent<MudIconButton>(13);
                    appBarBuilder.AddAttribute(14, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>");
                    appBarBuilder.AddAttribute(15, "Color", Color.Inherit);
                    appBarBuilder.AddAttribute(16, "Edge", Edge.Start);
                    // The callback is created with this component as receiver, so after
                    // DrawerToggle runs the layout re-renders and the new _drawerOpen value
                    // reaches the drawer's Open parameter.
                    appBarBuilder.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerToggle));
                    appBarBuilder.CloseComponent();
                    appBarBuilder.OpenComponent<MudSpacer>(19);
                    appBarBuilder.CloseComponent();
                }));
                layoutBuilder.CloseComponent();
                layoutBuilder.OpenComponent<MudDrawer>(21);
                layoutBuilder.AddAttribute(22, "ClipMode", DrawerClipMode.Docked);
                layoutBuilder.AddAttribute(23, "Elevation", 2);
                layoutBuilder.AddAttribute(24, "Variant", DrawerVariant.Responsive);
                // Open and OpenChanged form a two-way binding. Example: a click sets _drawerOpen
                // to true and the drawer opens; if the drawer then closes itself,
                // OpenChanged(false) resets the field, so the next click sets true and opens it
                // again. Without the callback the field would stay true and that click would set
                // false, leaving the drawer closed.
                layoutBuilder.AddAttribute(25, "Open", _drawerOpen);
                layoutBuilder.AddAttribute(26, "OpenChanged", EventCallback.Factory.Create<bool>(this, value => { _drawerOpen = value; }));
                layoutBuilder.AddAttribute(27, "ChildContent", new RenderFragment(drawerBuilder =>
                {
                    drawerBuilder.OpenComponent<NavMenu>(28);
                    drawerBuilder.CloseComponent();
                }));
                layoutBuilder.CloseComponent();
                layoutBuilder.OpenComponent<MudMainContent>(30);
                layoutBuilder.AddAttribute(31, "ChildContent", new RenderFragment(contentBuilder =>
                {
                    contentBuilder.OpenComponent<ErrorBoundary>(32);
                    contentBuilder.AddAttribute(33, "ChildContent", new RenderFragment(bodyBuilder =>
                    {
                        bodyBuilder.AddContent(34, Body);
                    }));
                    contentBuilder.AddAttribute(35, "ErrorContent", new RenderFragment<Exception>(exception => errorBuilder =>
                    {
                        errorBuilder.OpenElement(36, "div");
                        errorBuilder.AddAttribute(37, "class", "alert bg-danger text-white alert-dismissible");
                        errorBuilder.AddAttribute(38, "b-bsprfoajhj");
                        errorBuilder.AddContent(39, exception.GetType());
                        errorBuilder.AddContent(40, ": ");
                        errorBuilder.AddContent(41, exception.Message);
                        errorBuilder.OpenElement(43, "button");
                        errorBuilder.AddAttribute(44, "class", "btn-close");
                        // Recover resets the boundary so it renders Body again; if the same error
                        // recurs, the alert comes back.
                        errorBuilder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => errorBoundary?.Recover()));
                        errorBuilder.AddAttribute(46, "b-bsprfoajhj");
                        errorBuilder.CloseElement();
                        errorBuilder.CloseElement();
                    }));
                    // Keeps the ErrorBoundary instance so the close button above can call Recover
                    // on it.
                    contentBuilder.AddComponentReferenceCapture(47, component => errorBoundary = component as ErrorBoundary);
                    contentBuilder.CloseComponent();
                }));
                layoutBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        void DrawerToggle()
        {

            // Inverts the current state; the re-render that follows the click passes the new value
            // to the drawer.
            _drawerOpen = !_drawerOpen;
        }
    }
}
