// Stand-in for the Welvevio platform SDK's native (Java) side, com.welvevio.unity.WelvevioUnityInterface, which
// src/Welvevio/AndroidWelvevio.cs calls with one JSON string per method and which answers by sending a message to
// the "WelvevioSDK" object (OnInitComplete, OnLoginComplete). A plain sign-in: one account per device, kept in the
// data folder (welvevio_account). GetUserInfo answers the account when one is signed in, else error_code 1001
// ("show the login popup"); Login signs in (making the account the first time) and answers it; Logout signs out.
// Answers are delivered on the next frame, as the native SDK answers asynchronously.
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Internal;

namespace Welvevio
{
    internal static class WelvevioNative
    {
        private const string JavaClass = "com.welvevio.unity.WelvevioUnityInterface";
        private const string SdkObjectName = "WelvevioSDK";
        private const string LoginTypeDevice = "4";

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Register()
        {
            AndroidJavaObject.RegisterStandIn(JavaClass, OnCall);
        }

        private static string AccountPath { get { return Path.Combine(Application.persistentDataPath, "welvevio_account"); } }
        private static string SignedInPath { get { return Path.Combine(Application.persistentDataPath, "welvevio_signed_in"); } }

        private static string Account(bool create)
        {
            string path = AccountPath;
            if (File.Exists(path))
            {
                string kept = File.ReadAllText(path).Trim();
                if (kept.Length > 0) return kept;
            }
            if (!create) return null;
            byte[] b = new byte[6];
            RandomNumberGenerator.Fill(b);
            string id = "wv" + System.BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, id);
            return id;
        }

        private static string AccountMessage(string uid)
        {
            return "{\"login_type\":\"" + LoginTypeDevice + "\",\"uid\":\"" + uid + "\",\"pid\":\"" + uid + "\"}";
        }

        private static object OnCall(string method, object[] args)
        {
            switch (method)
            {
                case "Init":
                    Send("OnInitComplete", "{}");
                    break;
                case "GetUserInfo":
                    {
                        string uid = File.Exists(SignedInPath) ? Account(false) : null;
                        Send("OnLoginComplete", uid != null ? AccountMessage(uid) : "{\"error_code\":\"1001\"}");
                    }
                    break;
                case "Login":
                case "AccountSettings":
                    {
                        string uid = Account(true);
                        File.WriteAllText(SignedInPath, uid);
                        Send("OnLoginComplete", AccountMessage(uid));
                    }
                    break;
                case "Logout":
                    if (File.Exists(SignedInPath)) File.Delete(SignedInPath);
                    break;
            }
            return null;
        }

        private static void Send(string handler, string message)
        {
            EngineLoop.Post(() =>
            {
                GameObject sdk = GameObject.Find(SdkObjectName);
                if (sdk != null) sdk.SendMessage(handler, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
