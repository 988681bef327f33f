#pragma warning disable
namespace OAuthClient
{
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using System.Web;
    using RestSharp;
    using YamlDotNet.RepresentationModel;
    using App.Bootstrap;

    /// <summary>
    /// Defines the <see cref="OAuthSession" />.
    /// </summary>
    internal class OAuthSession : IDisposable
    {
        /// <summary>
        /// Defines the isSandBox.
        /// </summary>
        private bool isSandBox = false;

        /// <summary>
        /// Defines the apiClient.
        /// </summary>
        private eBay.ApiClient.Auth.OAuth2.OAuth2Api apiClient;

        /// <summary>
        /// Defines the environment.
        /// </summary>
        private eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment environment;

        /// <summary>
        /// Defines the _authorizationUrl.
        /// </summary>
        private string _authorizationUrl;

        /// <summary>
        /// Defines the _applicationAccessToken.
        /// </summary>
        private string _applicationAccessToken;

        /// <summary>
        /// Defines the _userAccessToken.
        /// </summary>
        private string _userAccessToken;

        /// <summary>
        /// Defines the token.
        /// </summary>
        internal eBay.ApiClient.Auth.OAuth2.Model.OAuthToken token;

        /// <summary>
        /// Defines the ProductionScopes.
        /// </summary>
        private readonly IList<string> ProductionScopes =
        new List<string>
        {
                ResolveString(0), ResolveString(76), ResolveString(200), ResolveString(306), ResolveString(430), ResolveString(536), ResolveString(656), ResolveString(758), ResolveString(886), ResolveString(996), ResolveString(1120), ResolveString(1224), ResolveString(1342)
        };

        /// <summary>
        /// Defines the SandboxScopes.
        /// </summary>
        private readonly IList<string> SandboxScopes =
        new List<string>
        {
                ResolveString(0), ResolveString(1472), ResolveString(1586), ResolveString(76), ResolveString(200), ResolveString(306), ResolveString(430), ResolveString(536), ResolveString(656), ResolveString(758), ResolveString(886), ResolveString(996), ResolveString(1694), ResolveString(1840), ResolveString(1968), ResolveString(2080), ResolveString(1342), ResolveString(2192), ResolveString(2334), ResolveString(2476), ResolveString(2622), ResolveString(2762), ResolveString(1120), ResolveString(2906), ResolveString(1224), ResolveString(3014)
        };

        /// <summary>
        /// Defines the ApplicationScopes.
        /// </summary>
        private readonly IList<string> ApplicationScopes =
        new List<string>
        {
                ResolveString(0)
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="OAuthSession"/> class.
        /// </summary>
        /// <param name="isSandBox">The isSandBox<see cref="bool"/>.</param>
        public OAuthSession(bool isSandBox)
        {
            // Field initializers, including the three scope lists and their ResolveString calls,
            // have already run before this line.
            Bootstrapper.Warmup();
            Initialize();
            // The flag must be stored before Initialize(bool). The flag selects the scope list,
            // and the environment selects the endpoint, so both come from the same argument.
            SetSandbox(isSandBox);
            Initialize(isSandBox);
            // The credential YAML is encoded as ASCII, so every configured value must be plain
            // ASCII. Any other character would reach the loader as '?'.
            using (MemoryStream stream = new MemoryStream(Encoding.ASCII.GetBytes(BuildCredentialsYaml())))
            using (StreamReader reader = new StreamReader(stream))
            {
                eBay.ApiClient.Auth.OAuth2.CredentialUtil.Load(reader);
            }
        }

        /// <summary>
        /// The ResolveString.
        /// </summary>
        /// <param name="id">The id<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal static string ResolveString(int id)
        {
            return ResourceStrings.GetString(id);
        }

        /// <summary>
        /// The BuildCredentialsYaml.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        private string BuildCredentialsYaml()
        {
            YamlDocument doc;
            {
                var config = new YamlMappingNode();

                // Both sections use the same four keys. The third value is shared by sandbox and
                // production, while the other three differ.
                var sandbox = new YamlMappingNode();
                sandbox.Add(ResolveString(3110), ResolveString(3124));
                sandbox.Add(ResolveString(3200), ResolveString(3216));
                sandbox.Add(ResolveString(3292), ResolveString(3306));
                sandbox.Add(ResolveString(3382), ResolveString(3408));

                // The section names written here must be the ones the credential loader matches
                // against the environment.
                config.Add(ResolveString(3488), sandbox);
                var production = new YamlMappingNode();
                production.Add(ResolveString(3110), ResolveString(3532));
                production.Add(ResolveString(3200), ResolveString(3608));
                production.Add(ResolveString(3292), ResolveString(3306));
                production.Add(ResolveString(3382), ResolveString(3684));
                config.Add(ResolveString(3762), production);

                doc = new YamlDocument(config);
            }
            {
                using (StringWriter writer = new StringWriter(new StringBuilder()))
                {
                    // The YAML is serialized in memory only. Nothing is written to disk.
                    new YamlStream(doc).Save(writer);
                    return writer.ToString();
                }
            }
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        public void Dispose()
        {
            // The user token and refresh token are cleared. The application token, the
            // authorization code and the token field keep their values.
            _userAccessToken = null;
            RefreshToken = null;

            environment = default;
            // The request methods must not be called after Dispose, because apiClient is null from
            // here on.
            apiClient = default;
        }

        /// <summary>
        /// The IsSandbox.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        internal bool IsSandbox()
        {
            return isSandBox;
        }

        /// <summary>
        /// The SetSandbox.
        /// </summary>
        /// <param name="isSandBox">The isSandBox<see cref="bool"/>.</param>
        internal void SetSandbox(bool isSandBox)
        {
            this.isSandBox = isSandBox;
        }
        #region Initial Setting

        /// <summary>
        /// The Initialize.
        /// </summary>
        private void Initialize()
        {
            apiClient = new eBay.ApiClient.Auth.OAuth2.OAuth2Api();
        }

        /// <summary>
        /// The Initialize.
        /// </summary>
        /// <param name="isSandBox">The isSandBox<see cref="bool"/>.</param>
        private void Initialize(bool isSandBox)
        {
            if (isSandBox)
            {
                environment = eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment.SANDBOX;
            }
            else
            {
                environment = eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment.PRODUCTION;
            }
        }
        #endregion Initial Setting

        #region Setting
        /// <summary>
        /// The GetEnvironment.
        /// </summary>
        /// <returns>The <see cref="eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment"/>.</returns>
        internal eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment GetEnvironment()
        {
            return environment;
        }

        /// <summary>
        /// The SetEnvironment.
        /// </summary>
        /// <param name="environment">The environment<see cref="eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment"/>.</param>
        internal void SetEnvironment(eBay.ApiClient.Auth.OAuth2.Model.OAuthEnvironment environment)
        {
            // This changes only the endpoint. IsSandbox still picks the scope list, so a
            // mismatched call here sends one environment's scopes to the other.
            this.environment = environment;
        }

        /// <summary>
        /// The GetAuthorizationUrl.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string GetAuthorizationUrl()
        {
            return _authorizationUrl;
        }

        /// <summary>
        /// The SetAuthorizationUrl.
        /// </summary>
        /// <param name="url">The url<see cref="string"/>.</param>
        internal void SetAuthorizationUrl(string url)
        {
            _authorizationUrl = url;
        }

        /// <summary>
        /// Gets or sets the AuthorizationCode.
        /// </summary>
        internal string AuthorizationCode { get; set; }

        /// <summary>
        /// The GetApplicationAccessToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string GetApplicationAccessToken()
        {
            return _applicationAccessToken;
        }

        /// <summary>
        /// The SetApplicationAccessToken.
        /// </summary>
        /// <param name="value">The value<see cref="string"/>.</param>
        internal void SetApplicationAccessToken(string value)
        {
            _applicationAccessToken = value;
        }

        /// <summary>
        /// Gets or sets the RefreshToken.
        /// </summary>
        internal string RefreshToken { get; set; }

        /// <summary>
        /// The GetCachedUserAccessToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string GetCachedUserAccessToken()
        {
            return _userAccessToken;
        }

        /// <summary>
        /// The SetCachedUserAccessToken.
        /// </summary>
        /// <param name="value">The value<see cref="string"/>.</param>
        internal void SetCachedUserAccessToken(string value)
        {
            _userAccessToken = value;
        }
        #endregion Setting

        #region Getter
        /// <summary>
        /// The GetUserAccessToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        public string GetUserAccessToken()
        {
            return token?.Token;
        }

        /// <summary>
        /// The GetTokenExpiry.
        /// </summary>
        /// <returns>The <see cref="DateTime?"/>.</returns>
        public DateTime? GetTokenExpiry()
        {
            return token?.ExpiresOn;
        }
        #endregion Getter

        #region Process
        /// <summary>
        /// The BuildAuthorizationUrl.
        /// </summary>
        /// <param name="state">The state<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal string BuildAuthorizationUrl(string state = "State")
        {
            try
            {
                // The sandbox list (26 entries) contains all 13 production entries plus
                // sandbox-only ones. The first entry in both lists is also the single application
                // scope.
                _authorizationUrl = apiClient.GenerateUserAuthorizationUrl(
                    environment,
                    IsSandbox() ? SandboxScopes : ProductionScopes,
                    state
                );
                // The generated URL is also cached and can be read later through
                // GetAuthorizationUrl.
                return _authorizationUrl;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The ExtractAuthorizationCode.
        /// </summary>
        /// <param name="url">The url<see cref="Uri"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal string ExtractAuthorizationCode(Uri url)
        {
            try
            {
                // This returns null when the redirect URL has no such query parameter. A null url
                // throws.
                return HttpUtility.ParseQueryString(url.Query).Get(ResolveString(3790));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The FetchApplicationToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string FetchApplicationToken()
        {
            try
            {
                var response = RequestToken(ResolveString(3802));
                // The shared token field always holds the result of the last call that succeeded.
                // GetUserAccessToken can therefore return an application or refresh token, not
                // only a user access token.
                token = response?.AccessToken;
                // The application token is cached separately from the user token, so fetching one
                // does not overwrite the other cached string.
                _applicationAccessToken = token?.Token;
                return _applicationAccessToken;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The ExchangeCodeForRefreshToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string ExchangeCodeForRefreshToken()
        {
            try
            {
                var response = RequestToken(ResolveString(3844));
                // Only the refresh-token part of the exchange response is kept. The access token
                // returned by the same call is not stored in token.
                token = response?.RefreshToken;
                RefreshToken = token?.Token;
                return RefreshToken;
            }
            catch (Exception ex)
            {
                // The failing code is attached to the exception data for diagnosis, and the
                // exception is then rethrown.
                ex.Data.Add(ResolveString(3900), AuthorizationCode);
                throw ex;
            }
        }

        /// <summary>
        /// The RefreshAccessToken.
        /// </summary>
        /// <returns>The <see cref="string"/>.</returns>
        internal string RefreshAccessToken()
        {
            try
            {
                var response = RequestToken(ResolveString(3938));
                token = response?.AccessToken;
                // The new access token is cached as the user token. The refresh token is not
                // replaced here.
                _userAccessToken = token?.Token;
                return _userAccessToken;
            }
            catch (Exception ex)
            {
                // The refresh token in use is attached to the exception data before the rethrow.
                ex.Data.Add(ResolveString(3970), RefreshToken);
                throw ex;
            }
        }

        /// <summary>
        /// The RequestToken.
        /// </summary>
        /// <param name="apiMethod">The apiMethod<see cref="string"/>.</param>
        /// <returns>The <see cref="eBay.ApiClient.Auth.OAuth2.Model.OAuthResponse"/>.</returns>
        private eBay.ApiClient.Auth.OAuth2.Model.OAuthResponse RequestToken(string apiMethod)
        {
            eBay.ApiClient.Auth.OAuth2.Model.OAuthResponse response = null;
            // The method keys compared here are the same resource strings the three public callers
            // pass, so each pair must stay in step. An unmatched key leaves response null.
            if (apiMethod == ResolveString(3802))
            {
                response = apiClient.GetApplicationToken(environment, ApplicationScopes);
            }
            else if (apiMethod == ResolveString(3844))
            {
                // AuthorizationCode must already be set, usually from ExtractAuthorizationCode.
                response = apiClient.ExchangeCodeForAccessToken(environment, AuthorizationCode);
            }
            else if (apiMethod == ResolveString(3938))
            {
                // RefreshToken must already be set. The scopes match those requested in the
                // authorization URL.
                response = apiClient.GetAccessToken(environment, RefreshToken,
                    IsSandbox() ? SandboxScopes : ProductionScopes);
            }
            // The error text is parsed as a flat JSON object of string values, and the two fields
            // read below must both be present, or the indexer throws KeyNotFoundException instead
            // of this exception.
            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                var error = global::SimpleJson.SimpleJson.DeserializeObject<Dictionary<string, string>>(response.ErrorMessage);
                throw new Exception(error[ResolveString(3998)].ToString() + ResolveString(4012) + error[ResolveString(4022)].ToString());
            }
            return response;
        }
        #endregion Process
    }
}
#pragma warning restore
