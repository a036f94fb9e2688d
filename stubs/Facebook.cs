// Stand-in for the Facebook SDK (Facebook.Unity): initialises at once, offline.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// onHideUnity and authResponse are ignored in this stub.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { UnityEngine.Debug.Log("FB: app activated"); }
    }
}
