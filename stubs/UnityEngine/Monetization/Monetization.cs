// Stand-in for the ad service (UnityEngine.Monetization): no ads are shown; Show reports the result set here, Finished unless a test or the host sets another.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdCallbacks showAdCallbacks)
        {
            Debug.Log("Ad shown: " + Monetization.result);
            showAdCallbacks.finishCallback?.Invoke(Monetization.result);
        }
    }

    public static class Monetization
    {
        public static bool isSupported = true;

        /// <summary>Stand-in only: what the next shown ad reports.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) { }

        public static PlacementContent GetPlacementContent(string placementId) { return new ShowAdPlacementContent(); }
    }
}
