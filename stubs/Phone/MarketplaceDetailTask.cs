// Stand-in for the phone's marketplace task (Microsoft.Phone.Tasks): there is no marketplace
// here, so Show opens nothing.
namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType
    {
        Applications,
        Music
    }

    public class MarketplaceDetailTask
    {
        public string ContentIdentifier { get; set; }
        public MarketplaceContentType ContentType { get; set; }

        public void Show()
        {
        }
    }
}
