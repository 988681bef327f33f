namespace OAuthClient
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="ResourceStrings" />: the library's string table, by id.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>
        /// Defines the Scope prefix.
        /// </summary>
        private const string P = "https://api.ebay.com/oauth/api_scope";

        /// <summary>
        /// Defines the Strings. The application's own eBay developer keys go in place of the YOUR-... placeholders.
        /// </summary>
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            { 0, P }, { 76, P + "/sell.marketing.readonly" }, { 200, P + "/sell.marketing" },
            { 306, P + "/sell.inventory.readonly" }, { 430, P + "/sell.inventory" },
            { 536, P + "/sell.account.readonly" }, { 656, P + "/sell.account" },
            { 758, P + "/sell.fulfillment.readonly" }, { 886, P + "/sell.fulfillment" },
            { 996, P + "/sell.analytics.readonly" }, { 1120, P + "/sell.finances" },
            { 1224, P + "/sell.payment.dispute" }, { 1342, P + "/commerce.identity.readonly" },
            { 1472, P + "/buy.order.readonly" }, { 1586, P + "/buy.guest.order" },
            { 1694, P + "/sell.marketplace.insights.readonly" }, { 1840, P + "/commerce.catalog.readonly" },
            { 1968, P + "/buy.shopping.cart" }, { 2080, P + "/buy.offer.auction" },
            { 2192, P + "/commerce.identity.email.readonly" }, { 2334, P + "/commerce.identity.phone.readonly" },
            { 2476, P + "/commerce.identity.address.readonly" }, { 2622, P + "/commerce.identity.name.readonly" },
            { 2762, P + "/commerce.identity.status.readonly" }, { 2906, P + "/sell.item.draft" },
            { 3014, P + "/sell.item" },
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
