using System;
using syledor.ebay.REST;

namespace example
{
    /// <summary>
    /// Signs a seller in with EbayRestClient and makes one REST call: example URL [sandbox]
    /// </summary>
    public class Program
    {
        public static void Main(String[] args)
        {
            Boolean useSandBox = args.Length > 1 && args[1] == "sandbox";
            EbayRestClient client = new EbayRestClient(useSandBox, null);

            Console.WriteLine("Open this address, sign in and paste the address you land on:");
            Console.WriteLine(client.GetAuthorisationUrl());
            String refreshToken = client.GetRefreshToken(Console.ReadLine());
            Console.WriteLine("Refresh token: " + refreshToken);

            client.RefreshToken = refreshToken;
            Console.WriteLine("Access token: " + client.GetAccessToken());
            Console.WriteLine(client.Get(args[0]));
        }
    }
}
