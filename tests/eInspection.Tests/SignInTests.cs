/*
 * Drives the whole client app through sign-in, the dashboard and logout. It reads each outcome
 * from the current path, the rendered markup and the localStorage calls recorded on the JS
 * interop. Login types into the first two inputs and clicks the first button, so it depends on the
 * sign-in page's field order. The other tests start already signed in through the base context's
 * SignIn and then render the page under test.
 */
using Bunit;
using eInspection.Client.Helper;
using System.Text.Json.Nodes;
using Xunit;

namespace eInspection.Tests
{
    public class SignInTests : ClientTestContext
    {
        private void Login(IRenderedComponent<eInspection.Client.App> cut, string username, string password)
        {
            // Waits until inputs exist; without this, FindAll could return an empty list and the
            // index lookups would throw.
            cut.WaitForElements("input");
            cut.FindAll("input")[0].Change(username);
            cut.FindAll("input")[1].Change(password);
            cut.Find("button").Click();
        }

        [Fact]
        public void LoginWithTheRightPasswordStoresTheTokenAndOpensTheDashboard()
        {
            var cut = RenderApp("/eInspection");

            Login(cut, "inspector", "inspect123");

            cut.WaitForAssertion(() => Assert.Equal("/Dashboard", CurrentPath));
            // Exactly one setItem call must occur. Its first argument is the key and its second
            // the token, whose Name claim is read back through TokenHelper.
            var stored = Assert.Single(JSInterop.Invocations, i => i.Identifier == "localStorage.setItem");
            Assert.Equal("jwt_token", stored.Arguments[0]);
            Assert.Equal("Juan Dela Cruz", TokenHelper.GetClaimValue((string)stored.Arguments[1]!, "Name"));
        }

        [Fact]
        public void LoginWithAWrongPasswordSaysTheUserDoesNotExist()
        {
            var cut = RenderApp("/eInspection");

            Login(cut, "inspector", "wrong");

            cut.WaitForAssertion(() => Assert.Contains("User does not exist", cut.Markup));
            // A failed login leaves the path on the sign-in route and writes no token.
            Assert.Equal("/eInspection", CurrentPath);
            Assert.DoesNotContain(JSInterop.Invocations, i => i.Identifier == "localStorage.setItem");
        }

        [Fact]
        public async Task DashboardListsTheInspectorsTrackingsWithRenewalShownAsNew()
        {
            await SignIn("inspector", "inspect123");

            var cut = RenderApp("/Dashboard");

            // Three rows are awaited because the list fills in after rendering. The row checks
            // require New and NEW to appear and Renewal to appear in no row.
            cut.WaitForAssertion(() => Assert.Equal(3, cut.FindAll("tbody tr").Count));
            var rows = cut.FindAll("tbody tr").Select(r => r.TextContent).ToList();
            Assert.Contains(rows, r => r.Contains("TXN-1001") && r.Contains("Sunrise Bakery") && r.Contains("New"));
            Assert.Contains(rows, r => r.Contains("TXN-1002") && r.Contains("NEW"));
            Assert.DoesNotContain(rows, r => r.Contains("Renewal"));
        }

        [Fact]
        public async Task DashboardOfAnInspectorWithNoTrackingsSaysSo()
        {
            await SignIn("newcomer", "inspect456");

            var cut = RenderApp("/Dashboard");

            cut.WaitForAssertion(() => Assert.Contains("No inspection assigned.", cut.Markup));
        }

        [Fact]
        public async Task DashboardWhoseListFailsToLoadShowsTheErrorInsteadOfLoadingForever()
        {
            await SignIn("newcomer", "inspect456");
            // A tracking without its process makes the list's Renewal rule throw.
            Store["trackings"].Add(new JsonObject { ["TXN"] = "TXN-1009", ["inspectedBy"] = "Maria Santos" });

            var cut = RenderApp("/Dashboard");

            // The exception's type name must appear in the markup, which proves that a failing
            // list load ends the loading state.
            cut.WaitForAssertion(() => Assert.Contains("NullReferenceException", cut.Markup));
        }

        [Fact]
        public async Task LogoutRemovesTheTokenAndGoesHome()
        {
            await SignIn("inspector", "inspect123");

            var cut = RenderApp("/Logout");

            cut.WaitForAssertion(() => Assert.Equal("/", CurrentPath));
            cut.WaitForAssertion(() => Assert.Contains("You just logged out", cut.Markup));
            // Besides the redirect and the message, exactly one removeItem call must target the
            // jwt_token key that sign-in writes.
            var removed = Assert.Single(JSInterop.Invocations, i => i.Identifier == "localStorage.removeItem");
            Assert.Equal("jwt_token", removed.Arguments[0]);
        }
    }
}
