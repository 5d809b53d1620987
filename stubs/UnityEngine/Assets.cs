// Stand-in for Unity's assets and devices: Resources and TextAsset (files under Resources beside
// the program, and assets the scene registers in memory), PlayerPrefs (kept in a file beside the
// program), and AudioClip and AudioSource, a sound device that prints what plays and stops.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset held in memory, such as a prefab; it leaves the scene.</summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            EngineLoop.roots.Remove(asset as GameObject);
        }

        /// <summary>path is below Resources, without the file's extension; a .wav file is an AudioClip, another a TextAsset.</summary>
        public static Object Load(string path)
        {
            if (assets.ContainsKey(path))
            {
                return assets[path];
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                Object asset = file.EndsWith(".wav") ? new AudioClip() : new TextAsset { text = File.ReadAllText(file) };
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, string>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        string[] pair = line.Split('=');
                        prefs[pair[0]] = pair[1];
                    }
                }
                return prefs;
            }
        }

        /// <summary>Drops what is held in memory, so that the file is read again, as at a new start.</summary>
        internal static void Reload()
        {
            prefs = null;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.ContainsKey(key) ? int.Parse(Prefs[key]) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Prefs.ContainsKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value.ToString();
        }

        public static void SetFloat(string key, float value)
        {
            Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Prefs)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        private float mVolume = 1;

        public float volume
        {
            get { return mVolume; }
            set
            {
                if (isPlaying && mVolume != value)
                {
                    Debug.Log("[sound] " + clip.name + " volume " + value);
                }
                mVolume = value;
            }
        }

        /// <summary>Without a clip nothing plays.</summary>
        public void Play()
        {
            if (clip != null)
            {
                isPlaying = true;
                Debug.Log("[sound] play " + clip.name + (loop ? " (loop)" : "") + " volume " + volume);
            }
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("[sound] play " + oneShot.name + " volume " + volume);
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log("[sound] stop " + clip.name);
            }
            isPlaying = false;
        }
    }
}
