// A plain stand-in for the Unity Ads service: it shows no real ad and calls no network, it only
// says that a full-screen ad was shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => System.Console.WriteLine("Advertisement: full-screen ad shown");
    }
}
