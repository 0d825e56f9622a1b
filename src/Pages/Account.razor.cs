/*
 * Renders a page holding only an "Account" heading, marked [Authorize] so it requires an
 * authorized user.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace eInspection.Client.Pages;

[Authorize]
public class Account : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Account</h3>");
    }
}
