// Stand-in for the PlayHaven SDK's Purchase (not the real SDK).
namespace PlayHaven
{
    /// <summary>A purchase offered by a content placement.</summary>
    public class Purchase
    {
        public string productIdentifier;
    }
}
