// Stand-in for Unity's asset bundles (AssetBundle, AssetBundleCreateRequest, TextAsset, Sprite): a
// bundle is a folder; a TextAsset is <name>.json, a GameObject a placeholder prefab built from
// <name>.json (PrefabLoader), and sprites and sounds are blank placeholders made by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class Sprite : Object
    {
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundle : Object
    {
        private readonly string m_Folder;
        private readonly Dictionary<(string, Type), Object> m_Loaded = new Dictionary<(string, Type), Object>();

        private AssetBundle(string folder)
        {
            m_Folder = folder;
            name = Path.GetFileName(folder);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };

        public static AssetBundle LoadFromFile(string path) => new AssetBundle(path);

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        /// <summary>Null when a prefab or text is absent; each asset is made once and then shared.</summary>
        public Object LoadAsset(string name, Type type)
        {
            if (m_Loaded.TryGetValue((name, type), out Object loaded))
            {
                return loaded;
            }
            string file = Path.Combine(m_Folder, name + ".json");
            Object asset = null;
            if (type == typeof(TextAsset) && File.Exists(file))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (type == typeof(GameObject) && File.Exists(file))
            {
                asset = PrefabLoader.Build(name, (JsonObject)JsonNode.Parse(File.ReadAllText(file)), this);
            }
            else if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                asset = (Object)Activator.CreateInstance(type);
            }
            if (asset != null)
            {
                asset.name = name;
                m_Loaded[(name, type)] = asset;
            }
            return asset;
        }
    }
}
