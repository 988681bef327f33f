/*
 * Wraps an eBay OAuth session and sends authenticated GET requests to eBay REST endpoints. A
 * caller first gets a refresh token from the authorisation URL and the success URL it redirects
 * to. GetAccessToken must then succeed before Get is called, because Get only reads the session's
 * cached access token.
 */
using System;
using System.IO;
using System.Net;
using OAuthClient;

namespace syledor.ebay.REST
{
    /// <summary>
    /// A client component for communicating with ebay REST services
    /// </summary>
    public class EbayRestClient
    {
        /// <summary>
        /// Shared session that holds the authorisation code, refresh token and cached access token
        /// for every method below.
        /// </summary>
        internal OAuthSession oauthClient;

        public Boolean UseSandBox
        {
            get;
            set;
        }

        public String RefreshToken
        {
            get;
            set;
        }

        /// <summary>
        /// Each Get call replaces LastRequest; if GetResponse throws, LastResponse still holds the
        /// previous response.
        /// </summary>
        public WebRequest LastRequest { get; private set; }
        public WebResponse LastResponse { get; private set; }

        public EbayRestClient(Boolean useSandBox, String refreshToken)
        {
            this.UseSandBox = useSandBox;
            this.RefreshToken = refreshToken;
            oauthClient = new OAuthSession(UseSandBox);

            if (!String.IsNullOrEmpty(RefreshToken))
                return;

            oauthClient.RefreshToken = RefreshToken;
        }

        public String GetAuthorisationUrl()
        {
            // Builds the URL with a fixed redirect address, and that must happen before the URL is
            // read back.
            oauthClient.BuildAuthorizationUrl("https://www.shopvendor.example/oauth/ebay/index.php");
            String authUrl = oauthClient.GetAuthorizationUrl();
            return authUrl;
        }

        public String GetRefreshToken(String successUrl)
        {
            try
            {
                // new Uri throws on a null or malformed successUrl; an empty extracted code
                // becomes an ArgumentException naming the parameter.
                String authCode = oauthClient.ExtractAuthorizationCode(new Uri(successUrl));
                if (String.IsNullOrEmpty(authCode))
                    throw new ArgumentException(nameof(successUrl));

                oauthClient.AuthorizationCode = authCode;
                oauthClient.ExchangeCodeForRefreshToken();
                // Returns the session's token without storing it in this client's RefreshToken
                // property.
                return oauthClient.RefreshToken;
            }
            catch { throw; }
        }

        public String GetAccessToken()
        {
            try
            {
                // Copied on every call, so a token assigned after construction is the one
                // refreshed.
                oauthClient.RefreshToken = this.RefreshToken;
                oauthClient.RefreshAccessToken();
                return oauthClient.GetCachedUserAccessToken();
            }
            catch { throw; }
        }

        public String Get(String url, String marketplaceid="EBAY_DE")
        {
            if (String.IsNullOrEmpty(url))
                throw new ArgumentNullException(nameof(url));

            try
            {
                LastRequest = WebRequest.Create(url);
                
                LastRequest.Credentials = CredentialCache.DefaultCredentials;
                // Each header string is parsed as "name:value".
                LastRequest.Headers.Add("Authorization: Bearer " + oauthClient.GetCachedUserAccessToken());
                LastRequest.Headers.Add("X-EBAY-C-MARKETPLACE-ID: " + marketplaceid);
                LastRequest.Headers.Add( "Accept:application/json" );
                
                LastResponse = LastRequest.GetResponse();

                String responseFromServer = null;

                using (Stream dataStream = LastResponse.GetResponseStream())
                {
                    // Open the stream using a StreamReader for easy access.
                    StreamReader reader = new StreamReader(dataStream);
                    // Read the content.
                    responseFromServer = reader.ReadToEnd();
                }

                LastResponse.Close();
                return responseFromServer;
            }
            catch (Exception ex)
            {
                // Attaches the failing URL so callers can tell which request failed.
                ex.Data.Add("RESTErrorKey", url);
                throw ex;
            }
        }
    }
}
