using System;
using System.Collections.Specialized;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Web;
using syledor.ebay.REST;
using Xunit;

namespace syledor.ebay.REST.Tests
{
    /// <summary>
    /// The four jobs of EbayRestClient against the stand-in eBay server, started here on a free loopback port.
    /// </summary>
    public class EbayRestClientTests : IClassFixture<EbayRestClientTests.StandIn>
    {
        public class StandIn : IDisposable
        {
            public readonly String Url;
            private readonly EbayServer.Server server;

            public StandIn()
            {
                TcpListener port = new TcpListener(IPAddress.Loopback, 0);
                port.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port;
                port.Stop();
                server = new EbayServer.Server(Url + "/");
                server.Start();
            }

            public void Dispose() => server.Stop();
        }

        private readonly String url;

        public EbayRestClientTests(StandIn standIn)
        {
            url = standIn.Url;
            Environment.SetEnvironmentVariable("EBAY_BASE_URL", url);
        }

        private static String SignIn(EbayRestClient client)
        {
            using (HttpClient browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                HttpResponseMessage consent = browser.GetAsync(client.GetAuthorisationUrl()).Result;
                Assert.Equal(HttpStatusCode.Redirect, consent.StatusCode);
                return consent.Headers.Location.ToString();
            }
        }

        [Theory]
        [InlineData(false, "https://auth.ebay.com/oauth2/authorize", "YOUR-PRODUCTION-APP-ID", "YOUR-PRODUCTION-RUNAME", 13)]
        [InlineData(true, "https://auth.sandbox.ebay.com/oauth2/authorize", "YOUR-SANDBOX-APP-ID", "YOUR-SANDBOX-RUNAME", 26)]
        public void GetAuthorisationUrl_GivesTheEnvironmentsConsentPage(Boolean useSandBox, String page, String appId, String ruName, Int32 scopeCount)
        {
            Environment.SetEnvironmentVariable("EBAY_BASE_URL", null);
            Uri authUrl = new Uri(new EbayRestClient(useSandBox, null).GetAuthorisationUrl());
            NameValueCollection query = HttpUtility.ParseQueryString(authUrl.Query);
            String[] scopes = query["scope"].Split(' ');

            Assert.Equal(page, authUrl.GetLeftPart(UriPartial.Path));
            Assert.Equal(appId, query["client_id"]);
            Assert.Equal(ruName, query["redirect_uri"]);
            Assert.Equal("code", query["response_type"]);
            Assert.Equal("https://www.shopvendor.example/oauth/ebay/index.php", query["state"]);
            Assert.Equal(scopeCount, scopes.Length);
            Assert.Equal(scopeCount, new System.Collections.Generic.HashSet<String>(scopes).Count);
            Assert.Equal(useSandBox, Array.IndexOf(scopes, "https://api.ebay.com/oauth/api_scope/buy.order.readonly") >= 0);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SignInThenRestCall_ReturnsTheAnswer(Boolean useSandBox)
        {
            String refreshToken = new EbayRestClient(useSandBox, null).GetRefreshToken(SignIn(new EbayRestClient(useSandBox, null)));
            Assert.False(String.IsNullOrEmpty(refreshToken));

            EbayRestClient client = new EbayRestClient(useSandBox, refreshToken);
            Assert.False(String.IsNullOrEmpty(client.GetAccessToken()));
            String answer = client.Get(url + "/sell/inventory/v1/inventory_item?limit=2", "EBAY_GB");

            Assert.Contains("\"path\":\"/sell/inventory/v1/inventory_item?limit=2\"", answer);
            Assert.Contains("\"marketplaceId\":\"EBAY_GB\"", answer);
            Assert.NotNull(client.LastRequest);
            Assert.NotNull(client.LastResponse);
        }

        [Fact]
        public void SignIn_FailsOnAMissingOrUsedCodeAndAnUnknownRefreshToken()
        {
            EbayRestClient client = new EbayRestClient(false, null);
            Assert.Throws<ArgumentException>(() => client.GetRefreshToken(url + "/accept?state=x"));

            String landing = SignIn(client);
            client.GetRefreshToken(landing);
            Exception used = Assert.ThrowsAny<Exception>(() => client.GetRefreshToken(landing));
            Assert.StartsWith("invalid_grant - ", used.Message);
            Assert.Equal(HttpUtility.ParseQueryString(new Uri(landing).Query)["code"], used.Data["AuthorizationCode"]);

            Exception unknown = Assert.ThrowsAny<Exception>(() => new EbayRestClient(false, "unknown").GetAccessToken());
            Assert.StartsWith("invalid_grant - ", unknown.Message);
            Assert.Equal("unknown", unknown.Data["RefreshToken"]);
        }

        [Fact]
        public void Get_FailsOnAnEmptyUrlAndWithoutAnAccessToken()
        {
            EbayRestClient client = new EbayRestClient(false, null);
            Assert.Throws<ArgumentNullException>(() => client.Get(""));

            WebException unauthorised = Assert.Throws<WebException>(() => client.Get(url + "/sell/account/v1/privilege"));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)unauthorised.Response).StatusCode);
            Assert.Equal(url + "/sell/account/v1/privilege", unauthorised.Data["RESTErrorKey"]);
        }
    }
}
