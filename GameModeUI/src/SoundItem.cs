/*
 * Wraps an AudioSource that plays a list of clips one after another in a coroutine, then runs an
 * optional finish callback. Afterwards it either hands itself back through a return callback, as a
 * pool would, or destroys this component. Init chooses 2D or 3D and stores a clamped base volume,
 * and ChangeVolume scales from that base.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundItem : MonoBehaviour
{
    private AudioSource source;
    private float baseVolume = 1.0f;

    private System.Action finishCallback;
    private System.Action<SoundItem> returnItemCallback;

    private void Awake()
    {
        // An AudioSource already on the object is reused; one is added only if none exists.
        if (source == null)
        {
            source = gameObject.GetComponent<AudioSource>();
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.rolloffMode = AudioRolloffMode.Linear;
    }

    public void Init(bool b2d, float baseVolume, System.Action<SoundItem> callback)
    {
        // The volume is clamped to the range 0 to 1, so for example 1.5 becomes 1.
        if (baseVolume < 0)
        {
            baseVolume = 0;
        }
        else if (baseVolume > 1)
        {
            baseVolume = 1;
        }
        //2d Sound
        source.spatialBlend = b2d ? 0.0f : 1.0f;
        this.baseVolume = baseVolume;
        source.volume = baseVolume;

        returnItemCallback = callback;
    }

    public void ChangeVolume(float rate)
    {
        if (rate < 0)
        {
            rate = 0;
        }
        else if (rate > 1)
        {
            rate = 1;
        }
        // The rate is always applied to baseVolume, so calls do not compound. For example, a base
        // of 0.8 with a rate of 0.5 gives 0.4.
        source.volume = baseVolume * rate;
    }

    public void SetPosition(Vector3 pos, Transform parent = null)
    {
        if (parent != null)
        {
            // The parent changes only when one is passed; pos is always a world position.
            transform.parent = parent;
        }
        transform.position = pos;
    }

    //재생
    public void PlaySound(List<AudioClip> audioList, System.Action finishCallback = null)
    {
        // A second PlaySound during playback replaces the callback that both running coroutines
        // will invoke.
        this.finishCallback = finishCallback;
        StartCoroutine(Play(audioList));
    }

    public void PlaySound(AudioClip audio, System.Action finishCallback = null)
    {
        this.finishCallback = finishCallback;
        List<AudioClip> list = new List<AudioClip>();
        list.Add(audio);
        StartCoroutine(Play(list));
    }

    private void AfterFinishToPlayAllSounds()
    {
        if (finishCallback != null)
        {
            finishCallback();
        }

        //이펙트 재생이 끝났다면 이 인스턴스는 self destory 해야한다.
        //하지만 오브젝트 풀일 경우 return item을 call 하여 풀에 넣어준다.
        if (returnItemCallback != null)
        {
            returnItemCallback(this);
        }
        else
        {
            // With no return callback, only this component is destroyed.
            Destroy(this);
        }
    }

    private System.Collections.IEnumerator Play(List<AudioClip> audioList)
    {
        int count = audioList.Count;
        for (int i = 0; i < count; ++i)
        {
            AudioClip clip = audioList[i];
            // Null clips are skipped without any wait.
            if (clip != null)
            {
                source.clip = clip;
                source.Play();
                // The wait lasts the clip's length in scaled game time.
                yield return new WaitForSeconds(source.clip.length);
            }
        }

        AfterFinishToPlayAllSounds();
    }
}
