// Stand-in for Unity's platform services: Time (the simulated frame clock), Application, Debug,
// Screen, Input (set by the host), Camera, ScreenCapture and the phone's Java bridge
// (AndroidJavaClass/AndroidJavaObject: calls recorded, nothing done).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            // This clock is the sum of the simulated frames, unlike Unity, where it reads real
            // elapsed time.
            realtimeSinceStartup += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        ChineseSimplified = 40,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-save");
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Addresses opened, in order, for the host to show.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // The address is only recorded, unlike Unity, which opens it in the browser.
            OpenedUrls.Add(url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null;
            OpenedUrls.Clear();
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AndroidJavaObject.Calls.Clear();
        }
    }

    public static class Debug
    {
        /// <summary>Where log lines are printed; the host may point it elsewhere or at null.</summary>
        public static TextWriter Out { get; set; } = Console.Out;

        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log);

        public static void LogError(object message) => Write(message?.ToString() ?? "Null", LogType.Error);

        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? string.Empty);

        private static void Write(string message, LogType type, string stackTrace = null)
        {
            Out?.WriteLine(type == LogType.Log ? message : type + ": " + message);
            if (type == LogType.Exception && stackTrace != null)
            {
                Out?.WriteLine(stackTrace);
            }
            Application.Raise(message, stackTrace ?? Environment.StackTrace, type);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public enum TouchPhase
    {
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the host sets it for the coming frame; the down and up flags last one frame.</summary>
    public static class Input
    {
        private static readonly bool[] s_Down = new bool[3];
        private static readonly bool[] s_Up = new bool[3];
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);

        public static bool GetMouseButtonDown(int button) => s_Down[button];
        public static bool GetMouseButtonUp(int button) => s_Up[button];

        public static int touchCount => s_Touches.Count;
        public static Touch GetTouch(int index) => s_Touches[index];

        /// <summary>Host: press (true) or release (false) a mouse button this frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                s_Down[button] = true;
            }
            else
            {
                s_Up[button] = true;
            }
        }

        /// <summary>Host: one finger touching this frame in the given phase.</summary>
        public static void SetTouch(TouchPhase phase)
        {
            s_Touches.Clear();
            s_Touches.Add(new Touch { phase = phase });
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_Down[i] = s_Up[i] = false;
            }
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
        }

        internal static void Reset()
        {
            EndFrame();
            s_Touches.Clear();
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0, 0, -1);
        }
    }

    /// <summary>The canvas's camera: screen pixels and world units are the same here.</summary>
    public class Camera : Behaviour
    {
        private static Camera s_Main;

        /// <summary>
        /// A camera is made on first use, so this is never null, unlike Unity, which returns the
        /// enabled camera tagged MainCamera, or null when there is none.
        /// </summary>
        public static Camera main => s_Main ?? (s_Main = new Camera());

        /// <summary>
        /// The point comes back unchanged, unlike Unity, which maps it through the camera's
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank image of the screen into persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // An empty file is written at once, unlike Unity, which saves a PNG of the rendered
            // frame at the end of the frame.
            File.WriteAllBytes(path, new byte[0]);
        }
    }

    /// <summary>The phone's Java side: each call is recorded for the host; nothing is done.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args) => Record(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            // Only the call is recorded and the default of T is returned, unlike Unity, which
            // returns what the Java method gave back.
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args) => Record(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            }
            return default(T);
        }

        private void Record(string methodName, object[] args)
        {
            Calls.Add(m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
