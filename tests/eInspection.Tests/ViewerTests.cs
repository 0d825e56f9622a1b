/*
 * Opens VerifiedBusinessDetails through MudBlazor's dialog service inside a rendered
 * MudDialogProvider, passing only a PermitNo, and checks the dialog's markup.
 */
using Bunit;
using eInspection.Client.Pages.Dialog;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using System.Text.Json.Nodes;
using Xunit;

namespace eInspection.Tests
{
    /// <summary>
    /// The verified-business dialog, which no page opens, shown as a dialog.
    /// </summary>
    public class ViewerTests : ClientTestContext
    {
        [Fact]
        public async Task PermitWhoseBusinessIsMissingIsStillShownAsVerified()
        {
            // PMT-0009 names TXN-9999, which matches no business, so the dialog must cope with an
            // empty business lookup.
            Store["permits"].Add(new JsonObject { ["PermitNo"] = "PMT-0009", ["TXN"] = "TXN-9999", ["NOB"] = "Gone Shop", ["DatePrinted"] = DateTime.Today });

            var cut = Render<MudDialogProvider>();
            await cut.InvokeAsync(() => Services.GetRequiredService<IDialogService>().ShowAsync<VerifiedBusinessDetails>("Business", new DialogParameters { { "PermitNo", "PMT-0009" } }));

            cut.WaitForAssertion(() => Assert.Contains("Verified!", cut.Markup));
        }
    }
}
