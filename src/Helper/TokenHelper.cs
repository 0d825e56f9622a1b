/*
 * Reads claims and the expiry from a JWT string without validating its signature; ReadJwtToken
 * throws if the string is not a well-formed JWT.
 */
using System.IdentityModel.Tokens.Jwt;

namespace eInspection.Client.Helper
{
    public class TokenHelper
    {
        public static string? GetClaimValue(string token, string claimType) {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(token);

            // Returns the first claim of the given type, or null when the token has none of that
            // type.
            return jwtToken?.Claims?.FirstOrDefault(c => c.Type == claimType)?.Value;
        }

        public static DateTime GetTokenExpiration(string token)
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(token);

            return jwtToken.ValidTo;
        }

        public static bool IsTokenExpired(string token)
        {
            // ValidTo is in UTC and is DateTime.MinValue when the token has no exp claim, so such
            // a token counts as expired.
            return GetTokenExpiration(token) < DateTime.UtcNow ;
        }
    }
}
