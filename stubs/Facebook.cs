// Stand-in for the Facebook SDK (a sign-in and share service): a share answers at once with a
// result that describes the link; nothing goes over the network.
using System;

namespace Facebook.Unity
{
    public interface IResult { string RawResult { get; } }
    public interface IShareResult : IResult { }
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            callback?.Invoke(new ShareResult { RawResult = "{\"url\":\"" + contentURL + "\",\"title\":\"" + contentTitle + "\",\"description\":\"" + contentDescription + "\",\"photo\":\"" + photoURL + "\"}" });
        }

        class ShareResult : IShareResult { public string RawResult { get; set; } }
    }
}
