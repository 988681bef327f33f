namespace OAuthClient
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="ResourceStrings" />: the library's string table, by id.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>
        /// Defines the prefix of the scopes.
        /// </summary>
        private const string Scope = "https://api.ebay.com/oauth/api_scope";

        /// <summary>
        /// Defines the Strings. The application's own eBay developer keys go in place of the YOUR-... placeholders.
        /// </summary>
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 0, Scope }, { 76, Scope + "/sell.marketing.readonly" }, { 200, Scope + "/sell.marketing" },
            { 306, Scope + "/sell.inventory.readonly" }, { 430, Scope + "/sell.inventory" },
            { 536, Scope + "/sell.account.readonly" }, { 656, Scope + "/sell.account" },
            { 758, Scope + "/sell.fulfillment.readonly" }, { 886, Scope + "/sell.fulfillment" },
            { 996, Scope + "/sell.analytics.readonly" }, { 1120, Scope + "/sell.finances" },
            { 1224, Scope + "/sell.payment.dispute" }, { 1342, Scope + "/commerce.identity.readonly" },
            { 1472, Scope + "/buy.order.readonly" }, { 1586, Scope + "/buy.guest.order" },
            { 1694, Scope + "/sell.marketplace.insights.readonly" }, { 1840, Scope + "/commerce.catalog.readonly" },
            { 1968, Scope + "/buy.shopping.cart" }, { 2080, Scope + "/buy.offer.auction" },
            { 2192, Scope + "/commerce.identity.email.readonly" }, { 2334, Scope + "/commerce.identity.phone.readonly" },
            { 2476, Scope + "/commerce.identity.address.readonly" }, { 2622, Scope + "/commerce.identity.name.readonly" },
            { 2762, Scope + "/commerce.identity.status.readonly" }, { 2906, Scope + "/sell.item.draft" },
            { 3014, Scope + "/sell.item" },
            { 3110, "appid" }, { 3124, "YOUR-SANDBOX-APP-ID" },
            { 3200, "certid" }, { 3216, "YOUR-SANDBOX-CERT-ID" },
            { 3292, "devid" }, { 3306, "YOUR-DEV-ID" },
            { 3382, "redirecturi" }, { 3408, "YOUR-SANDBOX-RUNAME" },
            { 3488, "api.sandbox.ebay.com" },
            { 3532, "YOUR-PRODUCTION-APP-ID" }, { 3608, "YOUR-PRODUCTION-CERT-ID" }, { 3684, "YOUR-PRODUCTION-RUNAME" },
            { 3762, "api.ebay.com" },
            { 3790, "code" }, { 3802, "GetApplicationToken" }, { 3844, "ExchangeCodeForAccessToken" },
            { 3900, "AuthorizationCode" }, { 3938, "GetAccessToken" }, { 3970, "RefreshToken" },
            { 3998, "error" }, { 4012, " - " }, { 4022, "error_description" }
        };

        /// <summary>
        /// The GetString.
        /// </summary>
        /// <param name="id">The id<see cref="int"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        internal static string GetString(int id)
        {
            return Strings[id];
        }
    }
}
