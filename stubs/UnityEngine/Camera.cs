// Stand-in for UnityEngine.Camera, Screen and SystemInfo (engine not available): a 1280x720 landscape screen, cameras map
// world points onto it orthographically, nothing is drawn.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public sealed class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = -2; // the system setting
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Device"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (stand-in)"; } }
        // Stable for one machine and one PlayerPrefs file, as a device keeps its id while its settings stay.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + PlayerPrefs.File));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get { return EngineHost.live.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")); }
        }

        // Orthographic: the view is 2 * orthographicSize high around the camera, as wide as the camera's part of the screen.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Rect r = rect;
            float w = r.width * Screen.width, h = r.height * Screen.height, aspect = h > 0f ? w / h : 1f;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(r.x * Screen.width + (local.x / (orthographicSize * aspect) * 0.5f + 0.5f) * w,
                r.y * Screen.height + (local.y / orthographicSize * 0.5f + 0.5f) * h, local.z);
        }
    }
}
