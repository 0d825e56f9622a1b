using Bunit;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using eInspection.Client.Helper;
using Xunit;

namespace eInspection.Tests
{
    public class AppTests : ClientTestContext
    {
        [Fact]
        public void UnmatchedUrlShowsThe404Page()
        {
            var cut = RenderApp("/nowhere");

            cut.WaitForAssertion(() => Assert.Contains("This page does not exist", cut.Markup));
        }

        [Fact]
        public void DashboardWithoutStoredTokenSendsTheUserToUnauthorizedWhoseLoginOpensTheLoginForm()
        {
            // There is no SignIn call here, so loose JS interop gives the jwt_token read no set-up
            // token.
            var cut = RenderApp("/Dashboard");

            cut.WaitForAssertion(() => Assert.Equal("/Unauthorized", CurrentPath));
            cut.WaitForAssertion(() => Assert.Contains("You do not have permission to access this page", cut.Markup));

            cut.Find("button").Click();

            cut.WaitForAssertion(() => Assert.Equal("/eInspection", CurrentPath));
            cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("input").Count));
        }
    }

    public class TokenHelperTests
    {
        private static string Token(DateTime? expires, params Claim[] claims)
        {
            // notBefore sits two hours before expires, so the pair stays ordered even for a token
            // that expired a minute ago; with a null expiry neither time is set.
            return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: claims, notBefore: expires?.AddHours(-2), expires: expires));
        }

        [Fact]
        public void GetClaimValueReadsTheNamedClaimOrNull()
        {
            string token = Token(DateTime.UtcNow.AddHours(1), new Claim("Name", "Juan Dela Cruz"));

            Assert.Equal("Juan Dela Cruz", TokenHelper.GetClaimValue(token, "Name"));
            Assert.Null(TokenHelper.GetClaimValue(token, "Role"));
        }

        [Fact]
        public void IsTokenExpiredTellsAnExpiredTokenFromAValidOne()
        {
            var expires = DateTime.UtcNow.AddHours(1);

            Assert.False(TokenHelper.IsTokenExpired(Token(expires)));
            // Compared within one second because the exp claim holds whole seconds, which drops
            // the fraction of expires.
            Assert.Equal(expires, TokenHelper.GetTokenExpiration(Token(expires)), TimeSpan.FromSeconds(1));
            Assert.True(TokenHelper.IsTokenExpired(Token(DateTime.UtcNow.AddMinutes(-1))));
            // A token without an exp claim counts as expired.
            Assert.True(TokenHelper.IsTokenExpired(Token(null)));
        }
    }
}
