/*
 * Plays a named state on an Animator whose controller is loaded from Resources in Awake. After a
 * real-time wait equal to the matching clip's length, it invokes the caller's callback.
 */
using System.Collections;
using UnityEngine;

public class CameraDirection : MonoBehaviour
{
    Animator anim;

    /// <summary>
    /// Each pending wait invokes whichever callback is stored when it ends, so a newer StartAnim
    /// replaces the callback that earlier waits will call.
    /// </summary>
    System.Action stopCallback;


    void Awake()
    {
        Init();
    }

    void Init()
    {
        SetComponent(ref anim);

        RuntimeAnimatorController _rac = Resources.Load("Games/Arcade/HuntMonster/CameraDirection/Animations/Main Camera") as RuntimeAnimatorController;

        anim.runtimeAnimatorController = _rac;
    }

    /// <summary>
    /// 카메라 연출 시작
    /// </summary>
    /// <param name="hash">애니메이션 해쉬</param>
    /// <param name="callback">Camera Direction 재생이 종료될 때</param>
    public void StartAnim(string hash, System.Action callback)
    {
        // A null name skips playback and calls the callback at once.
        if (null == hash)
        {
            if (null != callback) callback();
            return;
        }

        int stateHas = Animator.StringToHash(hash);

        anim.Play(stateHas);
        stopCallback = callback;

        float length = 0.0f;

        // The wait length comes from the clip whose name equals the state name. If no clip
        // matches, the length stays 0 and the callback fires almost immediately.
        for (int i = 0, cnt = anim.runtimeAnimatorController.animationClips.Length; i < cnt; ++i)
        {
            if (anim.runtimeAnimatorController.animationClips[i].name == hash)
            {
                length = anim.runtimeAnimatorController.animationClips[i].length;
            }
        }

        StartCoroutine(CheckPlayingAnim(length));
    }

    /// <summary>
    /// 애니메이션 재생 시간만큼 대기 후 종료
    /// </summary>
    IEnumerator CheckPlayingAnim(float time)
    {
        // Real-time waiting is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(time);

        StopAnim();
    }

    void StopAnim()
    {
        if (null != stopCallback) stopCallback();
    }

    /// <summary>
    /// Reuses an existing component of type T and adds one only when none is found.
    /// </summary>
    void SetComponent<T>(ref T t) where T : Component
    {
        if (t == null)
        {
            t = gameObject.GetComponent<T>();
            if (t == null) t = gameObject.AddComponent<T>();
        }

    }

    void OnDestroy()
    {
        if (anim != null)
        {
            Destroy(anim);
        }
    }
}
