// Stand-in for the Unity engine (not Unity itself): the player loop, scenes, keys, time, the data
// folder, the log and PlayerPrefs, only the members that src/ and host/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine {

    /// <summary>
    /// Runs the loaded scene a frame at a time; the start program registers a builder for each scene
    /// index and hands in each frame's time and keys.
    /// </summary>
    public static class Player {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int sceneToLoad = -1;

        /// <summary>Takes an object out of the scene: a prefab is only ever copied.</summary>
        public static GameObject Prefab(GameObject obj) {
            roots.Remove(obj);
            return obj;
        }

        internal static IEnumerable<GameObject> ActiveObjects() {
            return Active(roots.ToList());
        }

        static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects) {
            return objects.Where(g => g.activeSelf).SelectMany(g => Active(g.transform.children.Select(c => c.gameObject)).Prepend(g));
        }

        public static void Frame(float deltaTime, params KeyCode[] keys) {
            Time.deltaTime = deltaTime;
            Input.down = new HashSet<KeyCode>(keys);
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy)) {
                Call(behaviour, "Update");
            }
            foreach (var obj in destroyed) {
                roots.Remove(obj);
                obj.transform.parent?.children.Remove(obj.transform);
            }
            destroyed.Clear();
            if (sceneToLoad >= 0) {
                roots.Clear();
                var index = sceneToLoad;
                sceneToLoad = -1;
                scenes[index]();
            }
        }

        static void Call(MonoBehaviour behaviour, string message) {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }
    }

    namespace SceneManagement {
        public static class SceneManager {
            /// <summary>Loads the scene at the end of the frame, dropping every object of the current one.</summary>
            public static void LoadScene(int sceneBuildIndex) {
                Player.sceneToLoad = sceneBuildIndex;
            }
        }
    }

    public enum KeyCode {
        None, Backspace, Return, Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKeyDown(KeyCode key) {
            return down.Contains(key);
        }

        /// <summary>Unity's key names: "a" to "z".</summary>
        public static bool GetKeyDown(string name) {
            return down.Contains(Enum.Parse<KeyCode>(name, true));
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class Application {
        /// <summary>The folder beside the built program; saves and the log are kept there.</summary>
        public static string dataPath { get; set; }
    }

    public static class Debug {
        public static void Log(object message) {
            File.AppendAllText(Path.Combine(Application.dataPath, "player.log"), message + "\n");
        }
    }

    /// <summary>Kept in one file in the data folder, so values survive a restart.</summary>
    public static class PlayerPrefs {
        static string FilePath { get { return Path.Combine(Application.dataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Read() {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        static void Write(string key, string value) {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
        }

        public static string GetString(string key, string defaultValue) {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) {
            return Read().TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        }

        public static void SetString(string key, string value) {
            Write(key, value);
        }

        public static void SetInt(string key, int value) {
            Write(key, value.ToString());
        }

        public static void DeleteAll() {
            File.Delete(FilePath);
        }
    }
}
