// Stand-in for the Unity engine: a web request with no network behind it; it ends at once with an error.
namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            error = "no network in this stand-in: " + url;
        }

        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get { return ""; } }
        public bool isDone { get { return true; } }
        public AssetBundle assetBundle { get { return null; } }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
        }
    }

    public class AssetBundle : Object
    {
    }
}
