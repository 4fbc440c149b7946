// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialisation works, nobody is ever
// signed in, and a sign-in request answers at once with an error result.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    internal class LoginResult : ILoginResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        /// <summary>
        /// LogOut does nothing here, whereas the Facebook SDK clears the current access token.
        /// </summary>
        public static void LogOut()
        {
        }

        /// <summary>
        /// The permissions argument is ignored, and no sign-in flow is opened.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback == null) return;
            callback(new LoginResult
            {
                Error = "Facebook sign-in is not available",
                ResultDictionary = new Dictionary<string, object>(),
                RawResult = string.Empty,
                Cancelled = false
            });
        }
    }
}
