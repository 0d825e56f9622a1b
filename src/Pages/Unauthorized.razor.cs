/*
 * A page on the /Unauthorized route, shown inside CustomLayout, that tells the user they lack
 * permission and offers a Login button. The button calls Login, which navigates to /eInspection.
 * The layout is an outer flex div centering an inner div that holds a heading, a paragraph and a
 * filled error-colored MudButton. The button's label comes in through its ChildContent fragment.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace eInspection.Client.Pages
{
    [Route("/Unauthorized")]
    [Layout(typeof(Layout.CustomLayout))]
    public class UnauthorizedPage : ComponentBase
    {
        [Inject]
        private NavigationManager _navigate { get; set; } = null!;

        /// <summary>
        /// The login form is the Index page at "/eInspection", so the button only navigates there.
        /// </summary>
        public void Login()
        {
            _navigate.NavigateTo("/eInspection");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "overflow: hidden; display: flex; justify-content: center; align-content: center;");
            builder.OpenElement(2, "div");
            // AddMarkupContent inserts these strings as HTML markup rather than as escaped text.
            builder.AddMarkupContent(3, "<h3>Unauthorized</h3>");
            builder.AddMarkupContent(4, "<p>You do not have permission to access this page. Please log in.</p>");
            builder.OpenComponent<MudButton>(5);
            // The method group is wrapped as a click callback bound to this component.
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Login));
            builder.AddAttribute(7, "Color", Color.Error);
            builder.AddAttribute(8, "Variant", Variant.Filled);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, "Login")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
