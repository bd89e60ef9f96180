// Stand-in for the ads SDK's Purchase (not the real SDK).
namespace PlayHaven
{
    public class Purchase
    {
        public string productIdentifier;
    }
}
