/*
 * Builds a side navigation menu by hand with the render tree builder: one MudNavMenu whose content
 * is a div holding two MudNavLink entries, Dashboard and Logout, each with an inline SVG icon and
 * a text label. A boolean collapse flag and its toggle sit beside the render code, and the flag
 * maps to the "collapse" class when true and to null when false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;

namespace eInspection.Client.Layout;

public class NavMenu : ComponentBase
{
    private bool collapseNavMenu = true;

    private string NavMenuCssClass => collapseNavMenu ? "collapse" : null;

    /// <summary>
    /// Sequence numbers are fixed literals that keep rising through the nested fragments, so a
    /// rerender pairs each frame with the same frame from the last render. Computing them at run
    /// time would break that match.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudNavMenu>(0);
        builder.AddAttribute(1, "style", "height: 100vh; display: flex; flex-direction: column; justify-content: space-between; align-items: center;");
        builder.AddAttribute(2, "Color", Color.Primary);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(menuBuilder =>
        {
            menuBuilder.OpenElement(4, "div");
            menuBuilder.AddMarkupContent(5, "<br>");

            menuBuilder.OpenComponent<MudNavLink>(6);
            menuBuilder.AddAttribute(7, "Href", "/Dashboard");
            // NavLinkMatch.All marks the link active only when the whole current URL matches, not
            // just a prefix of it.
            menuBuilder.AddAttribute(8, "Match", NavLinkMatch.All);
            menuBuilder.AddAttribute(9, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 13h8V3H3v10zm0 8h8v-6H3v6zm10 0h8V11h-8v10zm0-18v6h8V3h-8z\"/>");
            menuBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(11, "Dashboard");
            }));
            menuBuilder.CloseComponent();

            menuBuilder.OpenComponent<MudNavLink>(12);
            menuBuilder.AddAttribute(13, "Href", "/Logout");
            menuBuilder.AddAttribute(14, "Match", NavLinkMatch.All);
            menuBuilder.AddAttribute(15, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17 7l-1.41 1.41L18.17 11H8v2h10.17l-2.58 2.58L17 17l5-5zM4 5h8V3H4c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h8v-2H4V5z\"/>");
            menuBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(17, "Logout");
            }));
            menuBuilder.CloseComponent();

            menuBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void ToggleNavMenu()
    {
        collapseNavMenu = !collapseNavMenu;
    }
}
