/*
 * Loads named audio clips from asset bundles and plays golf-round narration, gallery reactions,
 * shot effects and background music. Init starts one asynchronous load per clip, and each finished
 * load is stored under a string key. Every play method turns its enum or index argument into such
 * a key through GetAudioClip, so a clip whose load has not completed yet counts as missing and
 * comes back null. Most playback uses SoundItem objects from a MiniPool kept under a hidden root.
 * Narration sequences are assembled by TryGetClipList into an ordered list handed to one item. A
 * round-robin set of AudioSource channels, made in Start, serves the Play overloads, and music
 * uses its own AudioSource on this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Define;
using TAssetBundle;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Prefix joined to every relative path in AddAudioClipHandle, so the registrations below give
    /// only the part under it.
    /// </summary>
    string audioClip_RootPath = "Assets/_AssetBundle/_Resources/";

    // 모든 오디오의 로드 핸들을 보관
    Dictionary<string, AssetHandle<AudioClip>> dicAudioClipHandle = new Dictionary<string, AssetHandle<AudioClip>>();
    /// <summary>
    /// Folder prefixes built in SetNarrationPaths and SetUIPath; lookups at play time go by key,
    /// not by these paths.
    /// </summary>
    string distanceNarrationPath;
    string playerNarrationPath;
    string teeShotNarrationPath;
    string clickSoundPath;

    /// <summary>
    /// Volume handed to every pooled SoundItem in GetItem.
    /// </summary>
    float volume = 1f;

    public AudioClip[] effAudioClips;
    public bool effLinearRollOff;
    public AudioSource[] effChannels;
    /// <summary>
    /// Index of the channel last used by the Play overloads. Each call advances it before playing,
    /// so with 10 channels the first call uses channel 1 and the order runs 1 to 9, then 0.
    /// </summary>
    public int effCurrentChannel;
    /// <summary>
    /// Channel count read by AddChannels when Start runs; changing it afterwards has no effect
    /// until AddChannels is called again.
    /// </summary>
    public int effAudioChannels = 10;

    Coroutine BGMCoroutine;
    AudioSource audioSource;

    /// <summary>
    /// 해당 이름의 AudioClip을 반환합니다.
    /// </summary>
    /// <param name="soundName"></param>
    /// <returns></returns>
    AudioClip GetAudioClip(string soundName)
    {
        AssetHandle<AudioClip> value;

        // Loads finish asynchronously, so a key asked for before its OnComplete has run is not
        // found yet: the miss is logged and null returned, and each caller decides what to do with
        // null.
        if (dicAudioClipHandle.TryGetValue(soundName, out value))
        {
            return value.Get();
        }

        Debug.Log("Error. SoundManager::GetSoundEffect(). not find sound asset file : " + soundName);
        return null;
    }

    [SerializeField] Transform hideRoot;    // 사용되지 않는 오브젝트들을 숨기는 곳 입니다.
    [SerializeField] GameObject soundItemPfb;
    /// <summary>
    /// Built in Init from hideRoot and soundItemPfb; every SoundItem used for playback comes from
    /// here.
    /// </summary>
    MiniPool<SoundItem> itemPool;


    /// <summary>
    /// 효과음 Component 
    /// </summary>
    protected override void Init()
    {

        // Hiderroot 의 Gameobject를 찾기위한 코드

        if (hideRoot == null)
            hideRoot = transform.Find("HideRoot");

        // Neither the inspector nor a child named HideRoot supplied a root, so a new child is made
        // at the manager's origin with unit scale.
        if(hideRoot == null)
        {
            var hideRootGo = new GameObject("HideRoot");
            hideRootGo.transform.parent = this.transform;
            hideRootGo.transform.localPosition = Vector3.zero;
            hideRootGo.transform.localScale = Vector3.one;
            // 로드된 오브젝트들을 숨기는 루트 오브젝트입니다.
            hideRoot = hideRootGo.transform;
        }
        // HideRoot 가 있다면 비활성화
        hideRoot.gameObject.SetActive(false);

        // Without an assigned prefab, a bare object with a SoundItem component is created under
        // the manager and used as the pool template.
        if (soundItemPfb == null)
        {
            soundItemPfb = new GameObject("SoundItem");
            soundItemPfb.AddComponent<SoundItem>();
            soundItemPfb.transform.parent = this.transform;
        }
        // The pool has to exist before any play call, since GetItem draws every item from it.
        this.itemPool = new MiniPool<SoundItem>(hideRoot, soundItemPfb);

        // Each of these calls starts asynchronous loads, and clips become playable only as their
        // loads complete. Narration is fixed here to the Korea/Woman folders.
        SetSoundEffectPaths();
        SetNarrationPaths("Korea", "Woman");
        SetGalleryPath();
        SetBackgroundMusicPath();
        SetUIPath();
    }

    public void Start()
    {
        // Channels for the Play overloads are created here, after Init, so those overloads and
        // StopAll depend on Start having run.
        AddChannels();
    }
    /// <summary>
    /// 사운드매니저 소멸자
    /// </summary>
    protected override void Destructor()
    {

    }

    SoundItem Get3DSoundItem(Vector3 pos)
    {
        // GetItem(false) marks the item as not 2D before it is positioned from pos and this
        // transform.
        SoundItem soundItem = GetItem(false);
        soundItem.SetPosition(pos, this.transform);
        return soundItem;
    }

    SoundItem Get2DSoundItem()
    {
        SoundItem soundItem = GetItem(true);
        soundItem.SetPosition(Vector3.zero, this.transform);
        return soundItem;
    }

    SoundItem GetItem(bool b2DSound)
    {
        // Initialises the pooled item with the 2D flag, the shared volume and ReturnItem as the
        // callback for handing it back to the pool.
        SoundItem item = itemPool.GetItem();
        item.Init(b2DSound, volume, ReturnItem);
        return item;
    }

    void ReturnItem(SoundItem item)
    {
        itemPool.ReturnItem(item);
    }
    #region SoundEffect
    public void Play2DSound(SoundEffect soundName)
    {
        // Effect keys are the enum names, e.g. SoundEffect.Click looks up "Click"; a clip that is
        // not loaded yet is skipped silently.
        var clip = GetAudioClip(soundName.ToString());
        if (clip != null)
            Get2DSoundItem().PlaySound(clip);
    }
    public void Play3DSound(SoundEffect soundName, Vector3 soundPos, float volume = 1f)
    {
        var clip = GetAudioClip(soundName.ToString());
        if (clip != null)
            Get3DSoundItem(soundPos).PlaySound(clip);
    }

    #endregion SoundEffect
    #region Narration
    public void PlayScoreSound(ScoreType score)
    {
        // Score keys are the enum names registered in SetNarrationPaths; a score with no
        // registered clip plays nothing.
        var clip = GetScoreAudio(score);
        if (clip == null) return;
        var soundItem = Get2DSoundItem();
        soundItem.SetPosition(Vector3.zero, this.transform);
        soundItem.PlaySound(clip);
    }

    public void PlayPlayerShotGuideSound(int playerIdx)
    {
        // The index is used as is: 1 looks up "1P", and only 1 to 6 are registered.
        var clip = GetPlayerAudio(playerIdx);
        var soundItem = Get2DSoundItem();
        soundItem.SetPosition(Vector3.zero, this.transform);
        soundItem.PlaySound(clip);
    }

    /// <summary>
    /// 플레이어 순서, 거리, 단위를 파라미터로 입력받아 오디오파일을 주행합니다.
    /// </summary>
    /// <param name="playerIdx"></param>
    /// <param name="distance"></param>
    /// <param name="bMeter"></param>
    public void PlayDistanceSound(int playerIdx, int distance, bool bMeter = true)
    {
        // Distance narration runs only when the device system language is Korean; otherwise the
        // call does nothing.
        if (Application.systemLanguage != SystemLanguage.Korean)
            return;

        var list = new List<AudioClip>();
        // Worked case: player 2 at 30 meters queues "2P" then "Meter (30)"; above 100 the distance
        // clip is null, so only "2P" is queued; without a player clip nothing plays.
        if(TryGetClipList(GetPlayerAudio(playerIdx), GetDistanceAudio(distance, bMeter), ref list))
        {
            var soundItem = Get2DSoundItem();
            soundItem.SetPosition(Vector3.zero, this.transform);
            soundItem.PlaySound(list);
        }
    }

    /// <summary>
    /// 플레이어 순서, 점수, 거리, 단위를 파라미터로 입력받아 오디오파일을 주행합니다.
    /// </summary>
    /// <param name="playerIdx"></param>
    /// <param name="scoreName"></param>
    /// <param name="distance"></param>
    /// <param name="bMeter"></param>
    public void PlayChanceSound(int playerIdx, ScoreType scoreName, int distance, bool bMeter)
    {
        var list = new List<AudioClip>();
        // Chance clips are registered only for Eagle, Birdie and Par. For any other score this is
        // null and the distance narration is used instead.
        var chanceClip = GetChanceAudio(scoreName);

        if (chanceClip != null)
        {
            if (TryGetClipList(GetPlayerAudio(playerIdx), chanceClip, ref list))
            {
                Get2DSoundItem().PlaySound(list);
            }
        }
        else
        {
            if (TryGetClipList(GetPlayerAudio(playerIdx), GetDistanceAudio(distance, bMeter), ref list))
            {
                Get2DSoundItem().PlaySound(list);
            }
        }
    }

    /// <summary>
    /// 현재 타점, 도착 타점, 남은거리 목표 홀까지의 거리, 타입을 파라미터로 입력받아 '나이스샷', '굿샷', '파팅', '온그린'의 음성을 출력합니다.
    /// SHOT_TYPE에 따라 거리값이 다름에 주의.
    /// </summary>
    /// <param name="startAttr"></param>
    /// <param name="endAttr"></param>
    /// <param name="distFly"></param>
    /// <param name="distToHole"></param>
    public void PlayNiceshotSound(GroundAttributes startAttr, GroundAttributes endAttr, float distFly, float distToHole, TeeType tee)
    {
        // The putting-zone tests take the start and end attributes, while the side-green test uses
        // the ball's current position.
        bool bStartParZone = Ball.Instance.IsOnPuttingZone(startAttr);
        bool bEndParZone = Ball.Instance.IsOnPuttingZone(endAttr);
        bool bIsOnSideGreen = Stroke.instance.IsOnSideGreen(Ball.Instance.Position);

        // This branch covers a ball that has just reached a putting zone from outside it and is
        // not on a side green. Because the branches are chained, the fairway and putting cases
        // below are tried only when this one fails.
        if (bEndParZone && bStartParZone == false && bIsOnSideGreen == false)
        {
            // Example: distFly 120 plays Amazing with "Nice On"; distFly 70 with distToHole 3
            // plays Amazing with "Nice Aproach", while distToHole 8 gives Nice with "Good Shot".
            if (distFly >= 100f) // 100야드 이상의 거리 타격
            {
                Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Amazing));
                Stroke.instance.PlayAutoTTS("Nice On", 1);
            }
            else if (distFly >= 50f) // 50~100야드 타격
            {
                if (distToHole < 5f)
                {
                    Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Amazing));
                    Stroke.instance.PlayAutoTTS("Nice Aproach", 1);
                }
                else
                {
                    Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Nice));
                    Stroke.instance.PlayAutoTTS("Good Shot", 1);
                }
            }
            else // 50 야드 이하의 타격
            {
                if (startAttr == GroundAttributes.bunker) // 모래벙커에서 그린에 떨어질 시
                {
                    // From a bunker the Amazing threshold is under 7 to the hole; from anywhere
                    // else under 5 gives Nice and anything further gives Good.
                    if (distToHole < 7f)
                        Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Amazing));
                    else
                        Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Nice));
                }
                else
                {
                    if (distToHole < 5f)
                        Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Nice));
                    else
                        Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Good));
                }
            }
        }
        else if (endAttr == GroundAttributes.fairway)
        {
            // Fairway landings only speak "Nice Shot", and non-iron tees need a longer carry: 160
            // with an iron qualifies, 160 with any other tee type does not.
            if (tee == TeeType.Iron)
            {
                if(distFly > 150f)
                {
                    Stroke.instance.PlayAutoTTS("Nice Shot", 1);
                }
            }
            else
            {
                if(distFly > 180f)
                {
                    Stroke.instance.PlayAutoTTS("Nice Shot", 1);
                }
            }
        }
        else if (bEndParZone && bStartParZone && distToHole < 2f && bIsOnSideGreen == false)
        {
            // A shot within the putting zone that stops under 2 from the hole: more than 20 of
            // travel gives Amazing, more than 10 gives Nice, and 10 or less is silent.
            if (distFly > 20f)
                Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Amazing));
            else if (distFly > 10f)
                Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Nice));
        }
    }
    public void PlayTeeshotSound(int playerIdx)
    {
        // Index 1 looks up "1PT"; only 1 to 6 are registered.
        var clip = GetTeeshotAudio(playerIdx);
        Get2DSoundItem().PlaySound(clip);
    }

    /// <summary>
    /// 플레이어 순서, 공간의 거리(yard), 타점 어트리뷰트, 단위를 파라미터로 입력받아 '샷타입'의 음성을 출력합니다.
    /// </summary>
    /// <param name="playerIdx"></param>
    /// <param name="distance"></param>
    /// <param name="attr"></param>
    /// <param name="bMeter">true를 전달하면 미터단위로 음성출력.</param>
    public void PlayNormalShotSound(int playerIdx, int distance, GroundAttributes attr, bool bMeter)
    {
        var list = new List<AudioClip>();
        // Bunker and light rough add an attribute clip after the distance. For example, player 2
        // at 150 from a bunker queues "2P" then "bunker", because distances over 100 have no clip;
        // if the attribute clip is missing, nothing plays.
        switch (attr)
        {
            case GroundAttributes.bunker:
            case GroundAttributes.lightrough:
                if(TryGetClipList(GetPlayerAudio(playerIdx), GetDistanceAudio(distance, bMeter), GetShotAttributeAudio(attr), ref list))
                    Get2DSoundItem().PlaySound(list);
                break;

            default:
                if(TryGetClipList(GetPlayerAudio(playerIdx), GetDistanceAudio(distance, bMeter), ref list))
                    Get2DSoundItem().PlaySound(list);
                break;
        }
    }

    public void PlayWrongShotSound(GroundAttributes attr)
    {
        // Only out of bounds and water hazard have a spoken clip; every other attribute is silent.
        switch (attr)
        {
            case GroundAttributes.outofbound:
            case GroundAttributes.waterhazard:
                Get2DSoundItem().PlaySound(GetShotAttributeAudio(attr));
                break;
        }
    }
    public void PlayGoodScoreSound()
    {
        Get2DSoundItem().PlaySound(GetGalleryAudio(Gallery.Amazing));
    }

    public void PlayClickUI()
    {
        // Uses the clip registered under SoundEffect.Click in SetSoundEffectPaths.
        AudioClip clip = GetAudioClip(SoundEffect.Click.ToString());
        Get2DSoundItem().PlaySound(clip);
    }

    #region Get Audio Cilp Functions

    /// <summary>
    /// TryGetVarList <br/>
    /// 파라미터로 받은 오디오클립이 null인지 판단. <br/>
    /// C에 null이 아닌 값을 전달해야하기 때문에 not-null 조건으로 레퍼런스를 추가. <br/>
    /// true or false 값을 반환함.
    /// </summary>
    /// <param name="clipA"> not-null </param>
    /// <param name="clipB"> not-judge </param>
    /// <param name="clipList"> 조건을 만족하여 clip을 추가해야하는 레퍼런스 변수 </param>
    /// <returns></returns>
    private bool TryGetClipList(AudioClip clipA, AudioClip clipB, ref List<AudioClip> clipList)
    {
        // The first clip is required and alone decides the result; the second is appended only
        // when present, so the list is either A, B or just A.
        if(clipA == null)
        {
            return false;
        }
        clipList.Add(clipA);
        if (clipB != null)
        {
            clipList.Add(clipB);
        }
        return true;
    }

    /// <summary>
    /// TryGetVarList <br/>
    /// 파라미터로 받은 오디오클립이 null인지 판단. <br/>
    /// C에 null이 아닌 값을 전달해야하기 때문에 not-null 조건으로 레퍼런스를 추가. <br/>
    /// true or false 값을 반환함.
    /// </summary>
    /// <param name="clipA"> not-null </param>
    /// <param name="clipB"> not-judge </param>
    /// <param name="clipC"> not-null </param>
    /// <param name="clipList"> 조건을 만족하여 clip을 추가해야하는 레퍼런스 변수</param>
    /// <returns></returns>
    private bool TryGetClipList(AudioClip clipA, AudioClip clipB, AudioClip clipC, ref List<AudioClip> clipList)
    {
        // The first and last clips are both required and the middle one is optional, so the list
        // is either A, B, C or A, C.
        if (clipA == null || clipC == null)
        {
            return false;
        }
        clipList.Add(clipA);
        if (clipB != null)
        {
            clipList.Add(clipB);
        }
        clipList.Add(clipC);
        return true;
    }
    private AudioClip GetPlayerAudio(int playerIdx)
    {
        // playerIdx is formatted directly, so callers pass the 1-based number, e.g. 3 becomes
        // "3P".
        string fileName = string.Format("{0}P", playerIdx);
        return GetAudioClip(fileName);
    }

    private AudioClip GetScoreAudio(ScoreType score)
    {
        return GetAudioClip(score.ToString());
    }

    private AudioClip GetChanceAudio(ScoreType score)
    {
        // Appends "Chance" to the enum name, e.g. Birdie becomes "BirdieChance".
        string chanceStr = score.ToString() + "Chance";
        return GetAudioClip(chanceStr);
    }

    private AudioClip GetDistanceAudio(int distance, bool bMeter)
    {
        // Distances over 100 have no clip and return null. Anything under 1, negatives included,
        // is clamped to 1, so 0 becomes "Meter (1)" and 42 becomes "Meter (42)", or "Yard (42)"
        // when bMeter is false.
        if (distance > 100)
            return null;
        else if (distance < 1)
            distance = 1;

        string format = bMeter ? "Meter ({0})" : "Yard ({0})";
        string fileName = string.Format(format, distance);
        return GetAudioClip(fileName);
    }

    private AudioClip GetTeeshotAudio(int playerIdx)
    {
        string fileName = string.Format("{0}PT", playerIdx);
        return GetAudioClip(fileName);
    }

    private AudioClip GetShotAttributeAudio(GroundAttributes attribute)
    {
        return GetAudioClip(attribute.ToString());
    }

    private AudioClip GetGalleryAudio(Define.Gallery shot)
    {
        return GetAudioClip(shot.ToString());
    }

    private AudioClip GetBackgroundMusicAudio(BackgroundMusic type)
    {
        return GetAudioClip(type.ToString());
    }

    private AudioClip GetNiceshotAudio(NiceShot shot)
    {
        return GetAudioClip(shot.ToString());
    }

    #endregion // Get Audio Cilp Functions

    void AddAudioClipHandle(string name, string path)
    {
        // The load is asynchronous, and the handle enters the dictionary only when OnComplete
        // fires. Dictionary.Add throws on a repeated name, so each key may be registered only
        // once.
        TAssetBundles.LoadAssetAsync<AudioClip>(audioClip_RootPath + path).OnComplete +=
            assetHandle =>
            {
                dicAudioClipHandle.Add(name, assetHandle);
            };
    }
    #endregion Narration

    void SetSoundEffectPaths()
    {
        // Keys are the SoundEffect names; extensions differ between files, so each path is given
        // in full.
        AddAudioClipHandle(SoundEffect.BALLGREEN1.ToString(), "Sound/HitGround/BallGreen1.ogg");
        AddAudioClipHandle(SoundEffect.BALLGREEN2.ToString(), "Sound/HitGround/BallGreen2.ogg");

        AddAudioClipHandle(SoundEffect.BALLFWAY1.ToString(), "Sound/HitGround/BallFWay1.mp3");
        AddAudioClipHandle(SoundEffect.BALLFWAY2.ToString(), "Sound/HitGround/BallFWay2.mp3");
        AddAudioClipHandle(SoundEffect.BALLFWAY3.ToString(), "Sound/HitGround/BallFWay3.mp3");

        AddAudioClipHandle(SoundEffect.BALLRUF1.ToString(), "Sound/HitGround/BallRuf1.ogg");
        AddAudioClipHandle(SoundEffect.BALLRUF2.ToString(), "Sound/HitGround/BallRuf2.ogg");
        AddAudioClipHandle(SoundEffect.BALLRUF3.ToString(), "Sound/HitGround/BallRuf3.ogg");

        AddAudioClipHandle(SoundEffect.BALLSAND1.ToString(), "Sound/HitGround/BallSand1.ogg");
        AddAudioClipHandle(SoundEffect.BALLSAND2.ToString(), "Sound/HitGround/BallSand2.ogg");
        AddAudioClipHandle(SoundEffect.BALLSAND3.ToString(), "Sound/HitGround/BallSand3.ogg");

        AddAudioClipHandle(SoundEffect.BALLROCK.ToString(), "Sound/HitGround/BallRock.ogg");
        AddAudioClipHandle(SoundEffect.HOLECUP.ToString(), "Sound/HitGround/HOLECUP.ogg");
        AddAudioClipHandle(SoundEffect.WATER.ToString(), "Sound/HitGround/WATER.mp3");
        AddAudioClipHandle(SoundEffect.BALLBRUSH.ToString(), "Sound/HitGround/BallBrush.ogg");
        AddAudioClipHandle(SoundEffect.BALLLEAF.ToString(), "Sound/HitGround/BallLeaf.mp3");

        AddAudioClipHandle(SoundEffect.DRIVER.ToString(), "Sound/Shot/DRIVER.mp3");
        AddAudioClipHandle(SoundEffect.IRON.ToString(), "Sound/Shot/IRON.mp3");
        AddAudioClipHandle(SoundEffect.PUTTING.ToString(), "Sound/Shot/PUTTING.mp3");
        AddAudioClipHandle(SoundEffect.SAND.ToString(), "Sound/Shot/SAND.mp3");

        AddAudioClipHandle(SoundEffect.PLAYERREADY.ToString(), "Sound/Etc/PlayerReady.mp3");
        AddAudioClipHandle(SoundEffect.MISS1.ToString(), "Sound/Etc/Miss1.mp3");
        AddAudioClipHandle(SoundEffect.MISS2.ToString(), "Sound/Etc/Miss2.mp3");

        AddAudioClipHandle(SoundEffect.Click.ToString(), "Sound/UI/Click.mp3");
    }

    void SetNarrationPaths(string language, string sex)
    {
        // setting distance narration paths
        distanceNarrationPath = String.Format("Sound/Narration/Distance/{0}/{1}/Meter/", language, sex);
        // Registers "Meter (1)" to "Meter (100)", matching the range GetDistanceAudio accepts. 49
        // is skipped, so a 49-meter call finds no distance clip and queues the player clip alone.
        for (int i = 1; i <= 100; ++i)
        {
            if (i == 49)
                continue;
            string fileName = "Meter (" + i.ToString() + ")";
            AddAudioClipHandle(fileName, distanceNarrationPath + fileName + ".mp3");
        }

        // setting player narration paths
        playerNarrationPath = String.Format("Sound/Narration/Player/{0}/{1}/", language, sex);

        // These are the keys GetPlayerAudio builds from indices 1 to 6.
        AddAudioClipHandle("1P", playerNarrationPath + "1P.mp3");
        AddAudioClipHandle("2P", playerNarrationPath + "2P.mp3");
        AddAudioClipHandle("3P", playerNarrationPath + "3P.mp3");
        AddAudioClipHandle("4P", playerNarrationPath + "4P.mp3");
        AddAudioClipHandle("5P", playerNarrationPath + "5P.mp3");
        AddAudioClipHandle("6P", playerNarrationPath + "6P.mp3");

        // setting player's teeshot narration paths
        teeShotNarrationPath = String.Format("Sound/Narration/Teeshot/{0}/{1}/", language, sex);

        AddAudioClipHandle("1PT", teeShotNarrationPath + "1PT.mp3");
        AddAudioClipHandle("2PT", teeShotNarrationPath + "2PT.mp3");
        AddAudioClipHandle("3PT", teeShotNarrationPath + "3PT.mp3");
        AddAudioClipHandle("4PT", teeShotNarrationPath + "4PT.mp3");
        AddAudioClipHandle("5PT", teeShotNarrationPath + "5PT.mp3");
        AddAudioClipHandle("6PT", teeShotNarrationPath + "6PT.mp3");

        // setting score narration paths
        var scorePath = String.Format("Sound/Narration/Score/{0}/{1}/", language, sex);

        // Keys are ScoreType names while the file names differ, so this table alone decides which
        // recording each score plays.
        AddAudioClipHandle(ScoreType.HoleInOne.ToString(), scorePath + "Albatross1.mp3");
        AddAudioClipHandle(ScoreType.Eagle.ToString(), scorePath + "Eagle1.mp3");
        AddAudioClipHandle(ScoreType.Birdie.ToString(), scorePath + "NiceBirdie1.mp3");
        AddAudioClipHandle(ScoreType.Par.ToString(), scorePath + "NicePar1.mp3");
        AddAudioClipHandle(ScoreType.Ace.ToString(), scorePath + "HoleInOne1.mp3");

        var scoreChancePath = String.Format("Sound/Narration/Chance/{0}/{1}/", language, sex);

        // Keys carry the "Chance" suffix that GetChanceAudio appends.
        AddAudioClipHandle(ScoreType.Eagle.ToString() + "Chance", scoreChancePath + "EagleChance.mp3");
        AddAudioClipHandle(ScoreType.Birdie.ToString() + "Chance", scoreChancePath + "BirdieChance.mp3");
        AddAudioClipHandle(ScoreType.Par.ToString() + "Chance", scoreChancePath + "PARChance.mp3");

        var attributePath = String.Format("Sound/Narration/Attribute/{0}/{1}/", language, sex);

        // Keys are the GroundAttributes names looked up by GetShotAttributeAudio.
        AddAudioClipHandle(GroundAttributes.bunker.ToString(), attributePath + "BunkerShot.mp3");
        AddAudioClipHandle(GroundAttributes.lightrough.ToString(), attributePath + "LightroughShot.mp3");
        AddAudioClipHandle(GroundAttributes.outofbound.ToString(), attributePath + "OB.mp3");
        AddAudioClipHandle(GroundAttributes.waterhazard.ToString(), attributePath + "WaterHazard.mp3");

        var niceshotPath = String.Format("Sound/Narration/Niceshot/{0}/{1}/", language, sex);

        // Keys are the NiceShot names read by GetNiceshotAudio.
        AddAudioClipHandle(NiceShot.NiceAproach.ToString(), niceshotPath + "NiceApproach1.mp3");
        AddAudioClipHandle(NiceShot.NiceOn.ToString(), niceshotPath + "NiceOn1.mp3");
        AddAudioClipHandle(NiceShot.NicePutting.ToString(), niceshotPath + "NicePutting1.mp3");
        AddAudioClipHandle(NiceShot.GoodShot.ToString(), niceshotPath + "Gootshot1.mp3");
        AddAudioClipHandle(NiceShot.NiceShot.ToString(), niceshotPath + "NiceShot1.mp3");
    }

    void SetGalleryPath()
    {
        var gallPath = "Sound/Gallery/";

        // Gallery keys used by GetGalleryAudio and Play2DSound(Gallery).
        AddAudioClipHandle(Gallery.Good.ToString(), gallPath + "Good.mp3");
        AddAudioClipHandle(Gallery.Nice.ToString(), gallPath + "Nice.mp3");
        AddAudioClipHandle(Gallery.Amazing.ToString(), gallPath + "Amazing.mp3");
    }

    void SetBackgroundMusicPath()
    {
        var bgmPath = "Sound/Music/";
        // These are the four keys PlayBackgroundMusic and PlayBackgroundMusicList read.
        AddAudioClipHandle(BackgroundMusic.Type1.ToString(), bgmPath + "Happy_Adventure.wav");
        AddAudioClipHandle(BackgroundMusic.Type2.ToString(), bgmPath + "Happy_Ktties.wav");
        AddAudioClipHandle(BackgroundMusic.Type3.ToString(), bgmPath + "Happy_Thoughts.wav");
        AddAudioClipHandle(BackgroundMusic.Type4.ToString(), bgmPath + "Magic_Palace.wav");
    }

    void SetUIPath()
    {
        clickSoundPath = "Sound/UI/Click";
    }

    public void AddChannels()
    {
        // Each call builds a new array and new child objects, one AudioSource per channel, named
        // by index.
        effChannels = new AudioSource[effAudioChannels];

        if (effChannels.Length <= effAudioChannels)
        {
            for (int i = 0; i < effAudioChannels; ++i)
            {
                var audioGo = new GameObject();
                audioGo.AddComponent<AudioSource>();
                audioGo.name = "AudioChannel " + (i).ToString();
                audioGo.transform.parent = transform;

                effChannels[i] = audioGo.GetComponent<AudioSource>();

                // Linear rolloff applies only to channels created while the flag is set.
                if (effLinearRollOff)
                    effChannels[i].rolloffMode = AudioRolloffMode.Linear;
            }
        }

    }

    public void Play(int audioClipIndex, float volume, float pitch)
    {
        // Round-robin step: advances to the next channel and wraps from the last back to 0, so a
        // new sound replaces whatever that channel was playing.
        if (effCurrentChannel < effChannels.Length - 1)
        {
            effCurrentChannel++;
        }
        else
        {
            effCurrentChannel = 0;
        }

        // An index past the end plays nothing, though the channel has still advanced.
        if (audioClipIndex < effAudioClips.Length)
        {
            effChannels[effCurrentChannel].clip = effAudioClips[audioClipIndex];
            effChannels[effCurrentChannel].GetComponent<AudioSource>().volume = volume;
            effChannels[effCurrentChannel].GetComponent<AudioSource>().pitch = pitch;
            effChannels[effCurrentChannel].GetComponent<AudioSource>().Play();
        }
    }

    public void Play(AudioClip clip, float volume, float pitch, Vector3 position)
    {
        if (effCurrentChannel < effChannels.Length - 1)
        {
            effCurrentChannel++;
        }
        else
        {
            effCurrentChannel = 0;
        }

        effChannels[effCurrentChannel].clip = clip;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().volume = volume;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().pitch = pitch;
        // Moves the channel to the given world position before playing.
        effChannels[effCurrentChannel].transform.position = position;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().Play();
    }

    public void Play(AudioClip clip, float volume, float pitch)
    {
        if (effCurrentChannel < effChannels.Length - 1)
        {
            effCurrentChannel++;
        }
        else
        {
            effCurrentChannel = 0;
        }

        effChannels[effCurrentChannel].clip = clip;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().volume = volume;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().pitch = pitch;
        effChannels[effCurrentChannel].GetComponent<AudioSource>().Play();
    }

    public void StopAll()
    {
        // Stops only the Play channels; pooled SoundItem sounds and background music are not
        // touched here.
        for (int i = 0; i < effChannels.Length; ++i)
        {
            effChannels[i].Stop();
        }
    }

    public void Play2DSound(Gallery type)
    {
        var _soundItem = Get2DSoundItem();
        _soundItem.PlaySound(GetAudioClip(type.ToString()));
    }

    /// <summary>
    /// 배경음악을 재생합니다.
    /// </summary>
    /// <param name="type"></param>
    public void PlayBackgroundMusic(BackgroundMusic type = BackgroundMusic.Type1)
    {
        // The music AudioSource is added to this GameObject on first use and reused after that.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        if (audioSource.isPlaying)
            audioSource.Stop();

        // Random.Range with int bounds excludes the upper one, so mode is 0 to 3, then cast to a
        // BackgroundMusic value.
        int mode = UnityEngine.Random.Range(0, 4);
        audioSource.loop = true;
        audioSource.clip = GetBackgroundMusicAudio((BackgroundMusic)mode);
        audioSource.Play();
    }

    IEnumerator PlayBackgroundMusicList()
    {
        // Must run as a coroutine. It plays the four tracks in order with PlayOneShot, stops the
        // source before each one and waits a fixed number of seconds, then hands over to
        // PlayBackgroundMusic for a looping random track.
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;
        }
        audioSource.Stop();
        audioSource.PlayOneShot(GetBackgroundMusicAudio(BackgroundMusic.Type1));
        yield return new WaitForSeconds(71);

        audioSource.Stop();
        audioSource.PlayOneShot(GetBackgroundMusicAudio(BackgroundMusic.Type2));
        yield return new WaitForSeconds(28);

        audioSource.Stop();
        audioSource.PlayOneShot(GetBackgroundMusicAudio(BackgroundMusic.Type3));
        yield return new WaitForSeconds(64);

        audioSource.Stop();
        audioSource.PlayOneShot(GetBackgroundMusicAudio(BackgroundMusic.Type4));
        yield return new WaitForSeconds(18);

        PlayBackgroundMusic();
    }

    public void StopBackgroundMusic()
    {
    }
}
