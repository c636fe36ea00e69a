/*
 * Shows and hides the Loading object around scene loads, reached through the static i and kept
 * across scenes. Event_BeginLoadingScene turns it on, Event_EndLoadingSceneStroke turns it off,
 * and both ignore their args.
 */
using Vectrosity;
using UnityEngine;
using UnityEngine.UI;
using BRAVATIA;

public class VectorCanvasScreen : MonoBehaviour
{    
    public static VectorCanvasScreen i = null;    
    public GameObject Loading;
    Canvas canvas = null;        

    void Awake()
    {
        i = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        canvas = GetComponent<Canvas>(); 
    }

    public void Event_BeginLoadingScene(object[] args)
    {
        Loading.SetActive(true);
    }

    public void Event_EndLoadingSceneStroke(object[] args)
    {
        Loading.SetActive(false);
    }
}
