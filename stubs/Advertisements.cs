// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): a video is ready and ends Finished, on the next frame, unless a test's own call says otherwise.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] video " + placementId);
            ShowResult answer = ready ? result : ShowResult.Failed;
            Engine.Later(() => options.resultCallback(answer));
        }
    }
}
