/*
 * A 404 page on the /NotFound route, shown inside CustomLayout, with a heading, a short message
 * and a filled error-colored button. Clicking the button calls MainPage, which navigates to the
 * root path. The render tree is built by hand with fixed sequence numbers. The button's label is
 * passed as its ChildContent fragment.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace eInspection.Client.Pages
{
    [Route("/NotFound")]
    [Layout(typeof(Layout.CustomLayout))]
    public class PageNotFound : ComponentBase
    {
        [Inject]
        private NavigationManager _navigationManager { get; set; } = null!;

        public void MainPage()
        {
            _navigationManager.NavigateTo("/");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "overflow: hidden; display: flex; justify-content: center; align-content: center;");
            builder.OpenElement(2, "div");
            builder.AddMarkupContent(3, "<h3>404 Error</h3>");
            builder.AddMarkupContent(4, "<p>This page does not exist</p>");
            builder.OpenComponent<MudButton>(5);
            // Creating the callback with this as receiver ties it to this component, which is
            // re-rendered after the click is handled.
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MainPage));
            builder.AddAttribute(7, "Color", Color.Error);
            builder.AddAttribute(8, "Variant", Variant.Filled);
            // The label fragment carries its own sequence number, 10, inside the button's content.
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, "Go back")));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
