/*
 * Runs one full-screen fade overlay that survives scene loads and shows a random loading tip
 * chosen per game mode. Awake keeps the first instance, reads the tip tables from a
 * language-specific XML file and starts fully faded in (blind widgets transparent). TryFadeOut and
 * TryFadeIn each start the StartBlinding coroutine, which moves an alpha between 0 and 1 over
 * blindingTime and writes it through SetBlinder. Only one fade runs at a time, and the two calls
 * must alternate because each refuses to repeat the state already reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Scene blinder - controll game scene blind effect
/// </summary>
public class SceneBlinder : MonoBehaviour
{
    /// <summary>
    /// Blinding time - blind time
    /// </summary>
    [SerializeField]
    private float blindingTime = 1f;

    /// <summary>
    /// Blind type.
    /// </summary>
    private enum BlindType
    {
        FadeOut,
        FadeIn
    }

    /// <summary>
    /// Widgets whose alpha follows the fade value: 0 when faded in, 1 when faded out.
    /// </summary>
    [SerializeField]
    private List<UIWidget> blindWidgetList;

    /// <summary>
    /// Widgets given the opposite alpha, 1 minus the fade value.
    /// </summary>
    [SerializeField]
    private List<UIWidget> invBlindWidgetList;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private UILabel tipLabel;

    [SerializeField]
    private UISprite tipImage;

    /// <summary>
    /// True while StartBlinding is running; both Try methods refuse to start a fade while it is
    /// set.
    /// </summary>
    private bool nowBlinding;
    private BlindType toBlindType;
    /// <summary>
    /// Set only when a fade finishes or is applied at once, so it names the last completed state.
    /// </summary>
    private BlindType nowBlindType;

    /// <summary>
    /// Cached reciprocal so each frame multiplies instead of divides when turning elapsed time into
    /// alpha.
    /// </summary>
    private float invBlindingTime;

    /// <summary>
    /// The callback.
    /// </summary>
    private Action callback;

    /// <summary>
    /// Tips text table
    /// </summary>
    private Dictionary<Define.GameMode, List<int>> tipTextTable;

    /// <summary>
    /// Tips image table
    /// </summary>
    private Dictionary<Define.GameMode, List<string>> tipImageTable;

    /// <summary>
    /// instance for SceneBlinder
    /// </summary>
    private static SceneBlinder instance;

    /// <summary>
    /// This method is called when the script instance is being loaded. OnAwake.
    /// instance for scene, invBlindIngTime, setblindimm
    /// </summary>
    private void Awake()
    {
        // A second copy, for example one loaded with a later scene, destroys itself so the static
        // instance stays the first one.
        if (instance != null)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        instance = this;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);

        LoadXML();

        // Example: blindingTime 0.5 gives 2, so alpha changes by 2 per second of elapsed time.
        invBlindingTime = 1 / blindingTime;
        // Begins faded in with no animation; callback is still null here, so nothing is invoked.
        SetBlinderImm(BlindType.FadeIn);
    }

    /// <summary>
    /// Sets the tip through XML
    /// </summary>
    private void LoadXML()
    {
        var nowLanguage = SettingInfo.Instance.language;

        string path = string.Format(Application.streamingAssetsPath + "/Text/{0}/tip.xml", nowLanguage.ToString());
        XmlDocument doc = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities named in the file.
        doc.XmlResolver = null;

        doc.Load(path);

        // TEXT
        tipTextTable = new Dictionary<Define.GameMode, List<int>>();
        foreach (XmlNode node in doc.SelectNodes("TIP/Text"))
        {
            // The GameMode attribute must hold the enum's integer value; a missing attribute or
            // non-numeric text throws out of Awake.
            var gameMode = (Define.GameMode)Int32.Parse(node.Attributes["GameMode"].Value);
            var textSheetId = Int32.Parse(node.InnerText);

            if (!tipTextTable.ContainsKey(gameMode))
            {
                tipTextTable.Add(gameMode, new List<int>());
            }

            // Repeated entries for the same mode are kept once, so they don't raise that tip's
            // chance of being picked.
            if (!tipTextTable[gameMode].Contains(textSheetId))
            {
                tipTextTable[gameMode].Add(textSheetId);
            }
        }

        // IMAGE
        tipImageTable = new Dictionary<Define.GameMode, List<string>>();
        foreach (XmlNode node in doc.SelectNodes("TIP/Image"))
        {
            var gameMode = (Define.GameMode)Int32.Parse(node.Attributes["GameMode"].Value);
            var imageName = node.InnerText;

            if (!tipImageTable.ContainsKey(gameMode))
            {
                tipImageTable.Add(gameMode, new List<string>());
            }

            if (!tipImageTable[gameMode].Contains(imageName))
            {
                tipImageTable[gameMode].Add(imageName);
            }
        }
    }

    /// <summary>
    /// Starts the blinding - blinding if change game scene
    /// </summary>
    private IEnumerator StartBlinding(BlindType type, Action finish)
    {
        nowBlinding = true;
        var dTime = 0f;
        // FadeOut counts up from 0 and FadeIn counts down from 1.
        var addValue = type == BlindType.FadeOut ? 1 : -1;
        var startValue = type == BlindType.FadeOut ? 0 : 1;
        toBlindType = type;
        callback = finish;

        // Shown before the first frame so the fade is visible; only TryFadeIn's added HideRoot
        // turns it off again.
        if (!root.activeSelf)
        {
            root.SetActive(true);
        }

        while (nowBlinding)
        {
            dTime += Time.deltaTime;
            if (dTime >= blindingTime)
            {
                // Clamping the last frame makes alpha land on exactly 0 or 1. Example:
                // blindingTime 1, dTime 0.25 on a FadeIn gives 1 - 0.25 = 0.75.
                dTime = blindingTime;
                nowBlindType = toBlindType;
                nowBlinding = false;
            }

            var alpha = startValue + (addValue * dTime * invBlindingTime);
            SetBlinder(alpha);

            yield return null;
        }

        // The field is cleared before the call, so a callback that starts another fade keeps the
        // new callback that fade stores.
        var finished = callback;
        callback = null;

        if (null != finished)
        {
            finished();
        }
    }

    /// <summary>
    /// Sets the blinder immediate
    /// </summary>
    /// <param name="type">Type.</param>
    private void SetBlinderImm(BlindType type)
    {
        toBlindType = type;
        nowBlindType = toBlindType;
        nowBlinding = false;

        if (type == BlindType.FadeOut)
        {
            SetBlinder(1f);
        }
        else
        {
            SetBlinder(0f);
        }

        StopAllCoroutines();

        // 완료 Callback 시
        if (null != callback)
        {
            callback();
        }
    }

    /// <summary>
    /// Sets the blinder
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void SetBlinder(float alpha)
    {
        Color tmpColor;

        // Fade Out라면 999 이미지 보임
        for (int i = 0, cnt = blindWidgetList.Count; i < cnt; i++)
        {
            tmpColor = blindWidgetList[i].color;
            tmpColor.a = alpha;
            blindWidgetList[i].color = tmpColor;
        }

        // 999 이미지 Inv
        for (int i = 0, cnt = invBlindWidgetList.Count; i < cnt; i++)
        {
            tmpColor = invBlindWidgetList[i].color;
            tmpColor.a = 1 - alpha;
            invBlindWidgetList[i].color = tmpColor;
        }
    }

    /// <summary>
    /// Sets the random tip
    /// </summary>
    /// <param name="gameMode">Game mode.</param>
    public static void SetRandomTip(Define.GameMode gameMode)
    {
        if (instance == null || instance.tipLabel == null)
        {
            return;
        }

        instance.SetRandomTipText(gameMode);
        instance.SetRandomTipImage(gameMode);
    }

    /// <summary>
    /// Sets the random tip text - tip in list
    /// </summary>
    /// <param name="gameMode">Game mode.</param>
    private void SetRandomTipText(Define.GameMode gameMode)
    {
        var tipList = new List<int>();

        // Mode-specific entries are merged with the Common ones; asking for Common itself adds
        // that list only once.
        if (gameMode != Define.GameMode.Common && tipTextTable.ContainsKey(gameMode))
        {
            foreach (var tip in tipTextTable[gameMode])
            {
                tipList.Add(tip);
            }
        }

        if (tipTextTable.ContainsKey(Define.GameMode.Common))
        {
            foreach (var tip in tipTextTable[Define.GameMode.Common])
            {
                tipList.Add(tip);
            }
        }

        // With no tips for either list the label keeps its previous text.
        if (tipList.Count <= 0)
        {
            return;
        }

        // Range with integer bounds excludes the upper bound, so the index stays within the list.
        var tipIndex = tipList[UnityEngine.Random.Range(0, tipList.Count)];
        tipLabel.text = TextLoader.Get(tipIndex);
    }

    private void SetRandomTipImage(Define.GameMode gameMode)
    {
        var tipList = new List<string>();

        if (gameMode != Define.GameMode.Common && tipImageTable.ContainsKey(gameMode))
        {
            foreach (var tip in tipImageTable[gameMode])
            {
                tipList.Add(tip);
            }
        }

        if (tipImageTable.ContainsKey(Define.GameMode.Common))
        {
            foreach (var tip in tipImageTable[Define.GameMode.Common])
            {
                tipList.Add(tip);
            }
        }

        if (tipList.Count <= 0)
        {
            return;
        }

        var tipImageName = tipList[UnityEngine.Random.Range(0, tipList.Count)];
        tipImage.spriteName = tipImageName;
    }

    public static bool TryFadeOut(Action finishedCallback = null)
    {
        if (instance == null)
        {
            return false;
        }

        if (instance.nowBlinding)
        {
            return false;
        }

        // Refuses to fade out again when the screen is already covered.
        if (instance.nowBlindType == BlindType.FadeOut)
        {
            return false;
        }

        instance.StartCoroutine(instance.StartBlinding(BlindType.FadeOut, finishedCallback));
        return true;
    }

    public static bool TryFadeIn(Action finishedCallback = null)
    {
        if (instance == null)
        {
            return false;
        }

        if (instance.nowBlinding)
        {
            return false;
        }

        if (instance.nowBlindType == BlindType.FadeIn)
        {
            return false;
        }

        // Delegate combination appends HideRoot, so the caller's callback runs first and the root
        // is deactivated afterwards; with no caller callback, HideRoot alone runs.
        finishedCallback += instance.HideRoot;

        instance.StartCoroutine(instance.StartBlinding(BlindType.FadeIn, finishedCallback));
        return true;
    }

    private void HideRoot()
    {
        root.SetActive(false);
    }
}
