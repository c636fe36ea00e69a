/*
 * Gives each subclass T one shared instance. Instance finds an existing T or creates a GameObject
 * for it, keeps it across scene loads and calls Awake. The bInit guard in Awake runs Init once per
 * object, and a repeated Awake on a non-instance object destroys it. Destroy removes the instance,
 * calls Destructor and clears the reference.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T instance;

    private bool bInit = false;

    public static T Instance
    {
		get {
            if (null == Singleton<T>.instance)
            {
				Singleton<T>.instance = FindObjectOfType<T>();
				if (null == Singleton<T>.instance)
                {
					Singleton<T>.instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(Singleton<T>.instance.gameObject);
				Singleton<T>.instance.Awake ();
            }
			return Singleton<T>.instance;
		}
	}

	public static void Destroy() {
		if (null != Singleton<T>.instance) {
            Destroy(instance.gameObject);
            instance.Destructor();
            Singleton<T>.instance = null;
        }
    }

	void Awake() {
        if (bInit)
        {
			if (Singleton<T>.instance != this) {
				Destroy (this.gameObject);
			}
            return;
        }
        bInit = true;
        this.Init();
    }

    protected virtual void Init() { }

	protected virtual void Destructor() { }
}
