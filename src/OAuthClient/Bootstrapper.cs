namespace App.Bootstrap
{
    using System.Net;

    /// <summary>
    /// Defines the <see cref="Bootstrapper" />.
    /// </summary>
    internal static class Bootstrapper
    {
        /// <summary>
        /// The Warmup: makes sure TLS 1.2 is on for the HTTPS requests to eBay.
        /// </summary>
        internal static void Warmup()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
