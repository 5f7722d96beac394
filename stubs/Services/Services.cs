// Resets the service stand-ins' state for Engine.Reset.
namespace UnityEngine
{
    internal static class Services
    {
        internal static void Forget()
        {
            Advertisements.Advertisement.Forget();
            Purchasing.UnityPurchasing.Forget();
            Social.Active = null;
        }
    }
}
