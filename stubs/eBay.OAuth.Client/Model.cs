// Stand-in for the models of eBay's OAuth client package (eBay.OAuth.Client), which NuGet does not serve here:
// only the members that OAuthSession uses. EBAY_BASE_URL (e.g. http://127.0.0.1:5080) points both endpoints at this machine.
namespace eBay.ApiClient.Auth.OAuth2.Model
{
    using System;

    public sealed class OAuthEnvironment
    {
        public static readonly OAuthEnvironment PRODUCTION = new OAuthEnvironment("api.ebay.com",
            "https://auth.ebay.com/oauth2/authorize", "https://api.ebay.com/identity/v1/oauth2/token");

        public static readonly OAuthEnvironment SANDBOX = new OAuthEnvironment("api.sandbox.ebay.com",
            "https://auth.sandbox.ebay.com/oauth2/authorize", "https://api.sandbox.ebay.com/identity/v1/oauth2/token");

        private readonly string webEndpoint;
        private readonly string apiEndpoint;

        private OAuthEnvironment(string configIdentifier, string webEndpoint, string apiEndpoint)
        {
            ConfigIdentifier = configIdentifier;
            this.webEndpoint = webEndpoint;
            this.apiEndpoint = apiEndpoint;
        }

        internal string ConfigIdentifier { get; }

        internal string WebEndpoint => OnThisMachine(webEndpoint);

        internal string ApiEndpoint => OnThisMachine(apiEndpoint);

        private static string OnThisMachine(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("EBAY_BASE_URL");
            return string.IsNullOrEmpty(baseUrl) ? url : baseUrl.TrimEnd('/') + new Uri(url).AbsolutePath;
        }
    }

    public class OAuthToken
    {
        public string Token { get; set; }

        public DateTime ExpiresOn { get; set; }
    }

    public class OAuthResponse
    {
        public OAuthToken AccessToken { get; set; }

        public OAuthToken RefreshToken { get; set; }

        public string ErrorMessage { get; set; }
    }
}
