// Stand-in for the Unity engine's device services: AndroidJavaClass/AndroidJavaObject (logged, default answers: billing unpaid), Social/Game Center (logged, success), Handheld (vibration, logged), WWW (real HTTP GET).
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>A Java object reached through JNI. There is no Java here: each call is logged and answers the
    /// type's default (null for strings and objects), so billing has no price, no purchase list, and `pay` does nothing.</summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly string path;

        internal AndroidJavaObject(string path, bool unused) { this.path = path; }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(string.Format("[Android] {0}.{1}", path, fieldName));
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(path + "." + fieldName, false);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(path + "." + methodName + "()", false);
            return default(T);
        }

        private void Log(string methodName, object[] args)
        {
            Debug.Log(string.Format("[Android] {0}.{1}({2})", path, methodName, args == null ? "" : string.Join(", ", args)));
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false) { }
    }

    /// <summary>Game Center / Google Play games: each call is logged and succeeds, so the code runs on.</summary>
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log(string.Format("[Social] ReportScore({0}, {1})", score, board));
            if (callback != null) callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log(string.Format("[Social] ReportProgress({0}, {1})", achievementID, progress));
            if (callback != null) callback(true);
        }

        public static void ShowLeaderboardUI() { Debug.Log("[Social] ShowLeaderboardUI()"); }

        public static void ShowAchievementsUI() { Debug.Log("[Social] ShowAchievementsUI()"); }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Social] Authenticate()");
                authenticated = true;
                if (callback != null) callback(true);
            }
        }
    }

    /// <summary>The device's vibrator: each call is logged.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[Handheld] Vibrate()"); }
    }

    /// <summary>An HTTP GET started at construction (through the standard HTTP proxy setting, HTTP_PROXY);
    /// a coroutine may wait on it with `yield return`.</summary>
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly Task task;
        private byte[] data = new byte[0];
        private string failure;

        public WWW(string url)
        {
            Debug.Log("[WWW] GET " + url);
            task = Fetch(url);
        }

        public bool isDone { get { return task.IsCompleted; } }

        public override bool keepWaiting { get { return !isDone; } }

        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(data) : string.Empty; } }

        /// <summary>Null on success, else what went wrong.</summary>
        public string error { get { return isDone ? failure : null; } }

        private async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
            {
                failure = e.Message;
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
