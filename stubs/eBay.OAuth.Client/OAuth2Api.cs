// Stand-in for eBay's OAuth client package (eBay.OAuth.Client), which NuGet does not serve here:
// only the members that OAuthSession calls, written from eBay's documented OAuth protocol, through RestSharp.
namespace eBay.ApiClient.Auth.OAuth2
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using eBay.ApiClient.Auth.OAuth2.Model;
    using RestSharp;
    using YamlDotNet.RepresentationModel;

    public static class CredentialUtil
    {
        private static readonly Dictionary<string, Dictionary<string, string>> Credentials =
            new Dictionary<string, Dictionary<string, string>>();

        /// <summary>Reads appid, certid, devid and redirecturi under each environment's config identifier.</summary>
        public static void Load(StreamReader reader)
        {
            var yaml = new YamlStream();
            yaml.Load(reader);
            foreach (var environment in (YamlMappingNode)yaml.Documents[0].RootNode)
            {
                Credentials[environment.Key.ToString()] = ((YamlMappingNode)environment.Value).Children
                    .ToDictionary(entry => entry.Key.ToString(), entry => entry.Value.ToString());
            }
        }

        internal static Dictionary<string, string> Get(OAuthEnvironment environment)
        {
            return Credentials[environment.ConfigIdentifier];
        }
    }

    public class OAuth2Api
    {
        public string GenerateUserAuthorizationUrl(OAuthEnvironment environment, IList<string> scopes, string state)
        {
            var credentials = CredentialUtil.Get(environment);
            return environment.WebEndpoint
                + "?client_id=" + WebUtility.UrlEncode(credentials["appid"])
                + "&redirect_uri=" + WebUtility.UrlEncode(credentials["redirecturi"])
                + "&response_type=code"
                + "&scope=" + WebUtility.UrlEncode(string.Join(" ", scopes))
                + "&state=" + WebUtility.UrlEncode(state);
        }

        public OAuthResponse GetApplicationToken(OAuthEnvironment environment, IList<string> scopes)
        {
            return Post(environment, ("grant_type", "client_credentials"), ("scope", string.Join(" ", scopes)));
        }

        public OAuthResponse ExchangeCodeForAccessToken(OAuthEnvironment environment, string code)
        {
            return Post(environment, ("grant_type", "authorization_code"), ("code", code),
                ("redirect_uri", CredentialUtil.Get(environment)["redirecturi"]));
        }

        public OAuthResponse GetAccessToken(OAuthEnvironment environment, string refreshToken, IList<string> scopes)
        {
            return Post(environment, ("grant_type", "refresh_token"), ("refresh_token", refreshToken),
                ("scope", string.Join(" ", scopes)));
        }

        private static OAuthResponse Post(OAuthEnvironment environment, params (string Name, string Value)[] form)
        {
            var credentials = CredentialUtil.Get(environment);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Authorization", "Basic " +
                Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials["appid"] + ":" + credentials["certid"])));
            foreach (var field in form)
            {
                request.AddParameter(field.Name, field.Value);
            }

            IRestResponse response = new RestClient(environment.ApiEndpoint).Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return new OAuthResponse { ErrorMessage = response.Content };
            }

            var json = RestSharp.SimpleJson.DeserializeObject<Dictionary<string, object>>(response.Content);
            return new OAuthResponse
            {
                AccessToken = Token(json, "access_token", "expires_in"),
                RefreshToken = Token(json, "refresh_token", "refresh_token_expires_in")
            };
        }

        private static OAuthToken Token(Dictionary<string, object> json, string token, string expiresIn)
        {
            if (!json.ContainsKey(token))
            {
                return null;
            }

            return new OAuthToken { Token = (string)json[token], ExpiresOn = DateTime.Now.AddSeconds(Convert.ToDouble(json[expiresIn])) };
        }
    }
}
