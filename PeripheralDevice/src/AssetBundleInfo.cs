/*
 * Keeps one scene-persistent registry of bundled prefabs, materials and scene references, loaded
 * through TAssetBundle. Awake starts an async load for each listed prefab and material and fills
 * name-keyed dictionaries as each load completes, while scene refs are indexed by file name at
 * once. The Get methods return fresh instances from those handles, so a lookup yields null until
 * that asset's load has finished. Start separately loads and keeps one line-renderer object, and
 * all bundles are unloaded on quit.
 */
using System.Collections.Generic;
using UnityEngine;
using TAssetBundle;

public class AssetBundleInfo : MonoBehaviour
{
    public delegate void resutTextAsset(TextAsset obj);
    /// <summary>
    /// Static access point assigned in Awake; if several instances wake, the last one to run Awake
    /// is the one kept here.
    /// </summary>
    public static AssetBundleInfo i;

    [AssetType(typeof(GameObject))]
    public List<AssetRef> listAssetRef;
    [AssetType(typeof(Material))]
    public List<AssetRef> listMatRef;
    [AssetType(typeof(GameObject))]
    public AssetRef pfFastLineRenderer;
    private GameObject _FastLineRenderer;
    public GameObject goFastLineRenderer { get { return _FastLineRenderer; } }
    public List<SceneAssetRef> listScene;
    /// <summary>
    /// Keyed by the loaded asset's own name rather than by its reference, so two assets with the
    /// same name make Add throw inside the completion callback.
    /// </summary>
    private Dictionary<string, AssetHandle<GameObject>> dicAssetHandle = new Dictionary<string, AssetHandle<GameObject>>();
    private Dictionary<string, AssetHandle<Material>> dicMatHandle = new Dictionary<string, AssetHandle<Material>>();
    private Dictionary<string, SceneAssetRef> dicSceneRef = new Dictionary<string, SceneAssetRef>();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        i = this;

        if (null != listAssetRef && listAssetRef.Count > 0)
        {
            for (int i = 0; i < listAssetRef.Count; i++)
            {
                TAssetBundles.LoadAssetAsync<GameObject>(listAssetRef[i]).OnComplete +=
                (assetHandle) =>
                {
                    // Loads finish in no fixed order, and an entry exists only once its load has
                    // completed.
                    dicAssetHandle.Add(assetHandle.Info.Asset.name, assetHandle);
                };
            }
        }
        else
        {
            Debug.LogError("Error... PrefabMaker::Awake()... if(null != listScene && listScene.Count > 0)");
        }
        if (null != listMatRef && listMatRef.Count > 0)
        {
            for (int i = 0; i < listMatRef.Count; i++)
            {
                TAssetBundles.LoadAssetAsync<Material>(listMatRef[i]).OnComplete +=
                (assetHandle) =>
                {
                    dicMatHandle.Add(assetHandle.Info.Asset.name, assetHandle);
                };
            }
        }
        else
        {
            Debug.LogError("Error... PrefabMaker::Awake()... if (null != listRefMat && listRefMat.Count > 0)");
        }
        if (null != listScene && listScene.Count > 0)
        {
            for (int i = 0; i < listScene.Count; i++)
            {
                // A repeated FileName makes Add throw, which stops indexing the scenes after it.
                dicSceneRef.Add(listScene[i].FileName, listScene[i]);
            }
        }
        else
        {
            Debug.LogError("Error... GameDataModel::Awake()... if(null != listScene && listScene.Count > 0)");
        }
    }
    void Start()
    {
        // Guards against loading a second copy if the field is already set.
        if(null == goFastLineRenderer)
        {
            TAssetBundles.LoadAssetAsync<GameObject>(pfFastLineRenderer).OnComplete +=
                     (assetHandle) =>
                     {
                         _FastLineRenderer = Instantiate(assetHandle.Get());
                         // Keeps the instance alive across scene loads, matching the manager
                         // itself.
                         DontDestroyOnLoad(_FastLineRenderer);
                     };
        }
    }

    private void OnApplicationQuit()
    {
        TAssetBundles.UnloadAll();
    }


    public SceneAssetRef GetSceneAssetRef(string sceneName)
    {
        SceneAssetRef sceneAssetRef;
        if (dicSceneRef.TryGetValue(sceneName, out sceneAssetRef))
        {
            return sceneAssetRef;
        }
        else
        {
            Debug.LogError("Error...  PrefabMaker::GetSceneAssetRef() not find scene : " + sceneName);
        }
        // An unknown scene name is logged and reported to the caller as null.
        return null;
    }

    public GameObject GetGameObject(string name)
    {
        AssetHandle<GameObject> assetHandle;
        if (dicAssetHandle.TryGetValue(name, out assetHandle))
        {
            // Every call clones the prefab, so the caller owns each returned object and must
            // destroy it.
            return Instantiate(assetHandle.Get());
        }
        return null;
    }
    public T GetObjectComponent<T>(string name) where T : Component
    {
        GameObject go = GetGameObject( name);
        if (null != go)
        {
            // Reuses the component already on the prefab or adds one, so the result is non-null
            // whenever the name is found.
            T t = go.GetComponent<T>();
            if (t == null)
            {
                t = go.AddComponent<T>();
            }
            return t;
        }
        return null;
    }
    public Material GetMaterial(string name)
    {
        AssetHandle<Material> assetHandle;
        if (dicMatHandle.TryGetValue(name, out assetHandle))
        {
            // Returns a copy, so changes to it never touch the shared bundled material.
            return Instantiate(assetHandle.Get());
        }
        return null;
    }
    public void GetTextAsset(string full_path , bool unload_handle, resutTextAsset callback)
    {
        TextAsset go;

        TAssetBundles.ExistAsset(full_path);
        TAsyncOperation<AssetHandle<TextAsset>> load_result = TAssetBundles.LoadAssetAsync<TextAsset>(full_path);
        Debug.Log(full_path);
        load_result.OnComplete +=
        (assetHandle) =>
        {
            // Cloning before the optional Release keeps the returned asset usable after its handle
            // is released; the callback runs only when the async load completes.
            go = Instantiate(assetHandle.Get());
            if (unload_handle)
            {
                assetHandle.Release();
            }
            callback(go);
        };
    }
}
