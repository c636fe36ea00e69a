/*
 * Captures webcam frames into a fixed ring of 400 textures at the configured rate, and shows
 * either the live webcam or a replay of stored frames on every registered screen renderer. Init
 * reads the settings from XML. If a webcam exists, it then creates the webcam texture, allocates
 * the ring and starts WebcamPlay, which on each tick either pushes the live feed or steps a replay
 * cursor. StartToRecord runs Record, which copies frames into the slot at lastFrame until
 * StopRecording clears bRecord. The StartReplay overloads turn realtime stamps into slots through
 * GetFrame(float) and set the cursor, end and callback that WebcamPlay consumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class RecordManager : Singleton<RecordManager>
{
    /// <summary>
    /// Requested webcam size and capture rate, set once by LoadDataFromXML; fps also fixes
    /// deltaTime.
    /// </summary>
    public int width { get; private set; }

    public int height { get; private set; }

    public int fps { get; private set; }

    public float beforeTime { get; private set; }

    public float afterTime { get; private set; }

    /// <summary>
    /// Ring capacity, which bounds how far back a replay reaches; e.g. at 20 fps the 399 frames the
    /// ring can hold cover about 20 seconds.
    /// </summary>
    private const int maxFrameCount = 400;

    /// <summary>
    /// Seconds between ticks of both coroutines, 1/fps; e.g. fps 25 gives 0.04.
    /// </summary>
    private float deltaTime;

    /// <summary>
    /// Shared by every ring slot as its pixel source and shown directly on screens during live
    /// view.
    /// </summary>
    private WebCamTexture webCamTex;

    /// <summary>
    /// Ring buffer: startFrame is the oldest valid slot and lastFrame the one the next capture goes
    /// to, and indices wrap from 399 back to 0.
    /// </summary>
    private RecordData[] recordData;
    private int startFrame;
    private int lastFrame;
    // The replay's own cursor and end, so that replaying moves neither end of the ring.
    private int replayFrame;
    private int replayLastFrame;
    /// <summary>
    /// Run once when a replay reaches its end in WebcamPlay; StopReplaying ends a replay without
    /// calling it.
    /// </summary>
    private System.Action afterReplayCallback;

    /// <summary>
    /// Record checks this both before and after each wait, so a stop during the wait leaves
    /// lastFrame unmoved.
    /// </summary>
    private bool bRecord;

    private bool bHasWebcamDevices;

    /// <summary>
    /// IsActive needs both flags; this one starts true and no member of this class changes it, so
    /// activity follows whether a webcam device is found.
    /// </summary>
    private bool bUseRecord = true;

    private enum State
    {
        ReplayingRecorded,

        None
    }

    /// <summary>
    /// ReplayingRecorded makes WebcamPlay show stored slots, and None makes it show the live feed.
    /// </summary>
    private State state = State.None;

    /// <summary>
    /// Renderers that receive each tick's texture; entries whose renderer or material is gone are
    /// dropped by SetScreen.
    /// </summary>
    private List<ScreenData> screenList = new List<ScreenData>();

    #region ActiveWebcam

    public bool IsActive()
    {
        return this.bHasWebcamDevices && this.bUseRecord;
    }

    private void CheckIsActive()
    {
        // Rechecked when the webcam stops playing, so losing the last device makes IsActive false
        // and ends the coroutine loops.
        this.bHasWebcamDevices = WebCamTexture.devices.Length != 0;
    }

    #endregion

    protected override void Init()
    {
        // The settings, then with a camera the webcam and its frame ring, shown while it lasts.
        this.LoadDataFromXML();
        this.CheckIsActive();
        // Without a webcam nothing is allocated, and the record, stop and StartReplay calls return
        // early through IsActive.
        if (this.IsActive())
        {
            this.webCamTex = new WebCamTexture(this.width, this.height, this.fps);
            this.InitRecordQueue();
            StartCoroutine(this.WebcamPlay());
        }
    }

    private void LoadDataFromXML()
    {
        XmlDocument doc = new XmlDocument();
        // A missing file or node, or text that does not parse, throws here and aborts Init before
        // the webcam is set up.
        doc.Load(Application.streamingAssetsPath + "/Data/record_setup.xml");
        this.fps = int.Parse(doc.SelectSingleNode("Record/FPS").InnerText);
        this.width = int.Parse(doc.SelectSingleNode("Record/Width").InnerText);
        this.height = int.Parse(doc.SelectSingleNode("Record/Height").InnerText);
        this.beforeTime = float.Parse(doc.SelectSingleNode("Record/BeforeTime").InnerText);
        this.afterTime = float.Parse(doc.SelectSingleNode("Record/AfterTime").InnerText);

        this.deltaTime = 1f / this.fps;
    }


    private void InitRecordQueue()
    {
        // All 400 textures are created up front, each sized from webCamTex, so recording itself
        // never allocates.
        this.recordData = new RecordData[maxFrameCount];
        for (int idx = 0; idx < maxFrameCount; idx++)
        {
            this.recordData[idx] = new RecordData(webCamTex, this.width, this.height);
        }
    }

    /// <summary>
    /// Per-tick loop: while replaying, shows the slot at replayFrame and advances it; otherwise
    /// keeps the webcam playing and shows it live.
    /// </summary>
    IEnumerator WebcamPlay()
    {
        state = State.None;
        // startFrame equal to lastFrame means the ring is empty.
        this.startFrame = 0;
        this.lastFrame = 0;

        while (this.IsActive())
        {
            yield return new WaitForSeconds(this.deltaTime);
            // IsActive may have changed during the wait; continue skips this tick, and the while
            // test then ends the loop.
            if (false == this.IsActive())
            {
                continue;
            }

            switch (this.state)
            {
                case State.ReplayingRecorded:
                    if (null != this.recordData && this.recordData.Length > 0)
                    {
                        Debug.LogWarning("### recordData Count : " + recordData.Length);
                        Debug.LogWarning("### recordData startFrame : " + startFrame + "   endFrame : " + lastFrame);
                    }
                    else
                    {
                        Debug.LogWarning("### recordData Count : " + 0);
                    }

                    // The current slot is shown before advancing, so the slot at replayLastFrame
                    // is shown too before replay ends.
                    this.SetScreen(this.recordData[this.replayFrame].texture);

                    // Replay ends when replayFrame reaches replayLastFrame, and the callback then
                    // runs once.
                    if (false == this.TryNextFrame(ref this.replayFrame, this.replayLastFrame))
                    {
                        this.state = State.None;
                        if (null != this.afterReplayCallback)
                        {
                            this.afterReplayCallback();
                        }
                    }
                    break;

                default:
                    // A stopped webcam triggers a recheck of the devices before it is restarted,
                    // and the live texture is assigned to the screens either way.
                    if (!this.webCamTex.isPlaying)
                    {
                        this.CheckIsActive();

                        if (this.IsActive())
                        {
                            this.webCamTex.Play();
                        }
                    }
                    this.SetScreen(this.webCamTex);
                    break;
            }
        }
    }

    /// <summary>
    /// This is the same clock that stamps each slot, so values read here can be passed to the
    /// StartReplay overloads.
    /// </summary>
    public float GetRecordTime()
    {
        return RecordData.GetRecordTime();
    }


    #region Record

    public void StartToRecord()
    {
        if (!this.IsActive())
        {
            return;
        }
        this.bRecord = true;
        // Each call starts a Record coroutine, which begins by emptying the ring.
        StartCoroutine(this.Record());
    }

    public void StopRecording()
    {
        if (!this.IsActive())
        {
            return;
        }
        // Only clears the flag; Record stops at its next check.
        this.bRecord = false;
    }

    #endregion

    #region Replay

    /// <summary>
    /// TryRecord copies the webcam pixels into the slot at lastFrame and stamps the time, and
    /// SetNextFrame then advances the ring. If the webcam is not playing or recording stopped
    /// during the wait, lastFrame stays put and that slot is overwritten next time.
    /// </summary>
    public IEnumerator Record()
    {
        this.startFrame = 0;
        this.lastFrame = 0;

        while (this.bRecord && this.IsActive())
        {
            yield return new WaitForSeconds(this.deltaTime);
            if (this.recordData[this.lastFrame].TryRecord() && this.bRecord && this.IsActive())
            {
                this.SetNextFrame(ref this.startFrame, ref this.lastFrame);
            }
        }
    }

    #region Play

    public void StartReplayAll(System.Action callback = null)
    {
        if (!this.IsActive()) return;
        // Covers every stored frame, from the oldest slot up to the end of the ring.
        StartReplay(this.startFrame, this.lastFrame, callback);
    }

    public void StartReplay(float startTime, System.Action callback = null)
    {
        if (!this.IsActive()) return;
        // Starts at the first frame newer than startTime and runs to the end of the ring.
        StartReplay(this.GetFrame(startTime), this.lastFrame, callback);
    }

    public void StartReplay(float startTime, float totalTime, System.Action callback = null)
    {
        if (!this.IsActive()) return;
        // The end is the first frame newer than startTime + totalTime. E.g. with frames every 0.05
        // s stamped from 10.00, startTime 10.02 and totalTime 0.1 show the slots stamped 10.05
        // through 10.15.
        StartReplay(this.GetFrame(startTime), this.GetFrame(startTime + totalTime), callback);
    }

    #region 어드민 용

    public void StartReplayLastTime(float totalTime, System.Action callback = null)
    {
        this.afterReplayCallback = callback;
        if (null != this.afterReplayCallback)
        {
            this.afterReplayCallback();
        }
    }

    #endregion

    /// <summary>
    /// Sets the replay's cursor and end; the ring and a recording that continues are left as they are.
    /// </summary>
    private void StartReplay(int start, int last, System.Action callback)
    {
        // WebcamPlay reads the new state on its next tick, so frames start showing after at most
        // one deltaTime.
        this.state = State.ReplayingRecorded;
        this.replayFrame = start;
        this.replayLastFrame = last;
        this.afterReplayCallback = callback;
    }

    public void StopReplaying()
    {
        if (!this.IsActive()) return;
        // Ends a replay without running afterReplayCallback; WebcamPlay goes back to the live feed
        // on the next tick.
        this.state = State.None;
    }

    #endregion

    #endregion

    #region Frame

    /// <summary>
    /// Walks the list backwards so that RemoveAt does not skip entries. A null texture restores
    /// each screen's own baseTexture.
    /// </summary>
    private void SetScreen(Texture texture = null)
    {
        for (int idx = this.screenList.Count - 1; 0 <= idx; idx--)
        {
            if(null == texture)
            {
                if(false == this.screenList[idx].TrySetTexture(this.screenList[idx].baseTexture))
                {
                    this.screenList.RemoveAt(idx);
                }
            }
            else
            {
                if(false == this.screenList[idx].TrySetTexture(texture))
                {
                    this.screenList.RemoveAt(idx);
                }
            }
        }
    }

    /// <summary>
    /// Returns false without moving when the cursor already sits on the end; otherwise steps one
    /// slot with wrap, e.g. 399 to 0.
    /// </summary>
    private bool TryNextFrame(ref int nowFrame, int lastFrame)
    {
        if (nowFrame == lastFrame)
        {
            return false;
        }

        nowFrame = this.GetFrame(nowFrame + 1);
        return true;
    }

    /// <summary>
    /// When last lands on start the ring is full, so start moves one on and the oldest frame is
    /// dropped. This keeps at most 399 frames from start up to the slot before last; e.g. start 0
    /// and last 399 become start 1 and last 0.
    /// </summary>
    private void SetNextFrame(ref int start, ref int last)
    {
        last = this.GetFrame(last + 1);
        if (last == start)
        {
            start = this.GetFrame(start + 1);
        }
    }

    /// <summary>
    /// Any index at or past 400 becomes 0, which is the right wrap for callers that add one to a
    /// valid slot.
    /// </summary>
    private int GetFrame(int frame)
    {
        if (frame >= RecordManager.maxFrameCount)
        {
            frame = 0;
        }
        return frame;
    }

    /// <summary>
    /// Maps a realtime-since-startup timestamp to a slot: clamps to the oldest slot, or to lastFrame
    /// when no slot up to the newest written one (before lastFrame) is newer, otherwise returns
    /// the first slot newer than time.
    /// </summary>
    private int GetFrame(float time)
    {
        if (this.recordData[this.startFrame].time >= time)
        {
            return this.startFrame;
        }
        // (lastFrame + 399) % 400 is the newest written slot; e.g. lastFrame 0 gives 399.
        if (this.recordData[(this.lastFrame + maxFrameCount - 1) % maxFrameCount].time <= time)
        {
            return this.lastFrame;
        }

        // The walk never passes lastFrame, so it ends there at the latest.
        int idx = this.startFrame;
        while (idx != this.lastFrame)
        {
            if (this.recordData[idx].time > time)
            {
                break;
            }
            idx = this.GetFrame(idx + 1);
        }
        return idx;
    }

    #endregion

    #region Screen

    public void AddScreen(Renderer screen)
    {
        // A renderer that is already present is ignored; ScreenData stores its current main
        // texture for later restoring.
        if (this.GetScreenIndex(screen) == -1)
        {
            this.screenList.Add(new ScreenData(screen));
        }
    }

    public void RemoveScreen(Renderer screen)
    {
        int idx = this.GetScreenIndex(screen);
        if (idx != -1)
        {
            this.screenList.RemoveAt(idx);
        }
    }

    /// <summary>
    /// Linear search by renderer reference; returns -1 when absent.
    /// </summary>
    private int GetScreenIndex(Renderer screen)
    {
        for (int idx = 0, cov = screenList.Count; idx < cov; idx++)
        {
            if (this.screenList[idx].IsSameRenderer(screen))
            {
                return idx;
            }
        }

        return -1;
    }

    #endregion

    public void ActiveWebcam(bool bOnOff)
    {

    }
    #region Data

    /// <summary>
    /// One ring slot: a texture holding a copy of a webcam frame and the realtime at which it was
    /// taken.
    /// </summary>
    private class RecordData
    {
        private WebCamTexture webcamTexture;
        private int width, height;
        public Texture2D texture { get; private set; }
        public float time { get; private set; }

        public RecordData(WebCamTexture webcamTexture, int width, int height)
        {
            this.webcamTexture = webcamTexture;
            // The slot texture takes the webcam texture's size at the moment it is built.
            this.width = webcamTexture.width;
            this.height = webcamTexture.height;

            this.texture = new Texture2D(this.width, this.height);
            this.time = 0;
        }

        /// <summary>
        /// Returns false without touching the slot when the webcam is missing or not playing.
        /// Otherwise it copies all pixels, uploads them with Apply and stamps the time.
        /// </summary>
        public bool TryRecord()
        {
            if (null == this.webcamTexture || !this.webcamTexture.isPlaying)
            {
                return false;
            }
            this.texture.SetPixels(this.webcamTexture.GetPixels());
            this.texture.Apply();

            this.time = GetRecordTime();
            return true;
        }

        /// <summary>
        /// Unscaled realtime, so changing Time.timeScale does not affect the clock that replays are
        /// searched by.
        /// </summary>
        public static float GetRecordTime()
        {
            return Time.realtimeSinceStartup;
        }
    }

    #endregion

    #region ScreenData

    /// <summary>
    /// Tracks one display renderer and the texture it had when added.
    /// </summary>
    private class ScreenData
    {
        public Renderer renderer { get; private set; }

        public Texture baseTexture { get; private set; }

        public int key { get; private set; }

        public ScreenData(Renderer renderer)
        {
            this.renderer = renderer;

            this.baseTexture = renderer.material.mainTexture;

            this.key = this.renderer.GetEntityId().GetHashCode();
        }

        public bool IsSameRenderer(Renderer ren)
        {
            return this.renderer == ren;
        }

        /// <summary>
        /// Returns false when the renderer was destroyed (Unity's null check) or has no material,
        /// which tells SetScreen to drop the entry.
        /// </summary>
        public bool TrySetTexture(Texture texture)
        {
            if(null == this.renderer || null == this.renderer.material)
            {
                return false;
            }

            this.renderer.material.mainTexture = texture;
            return true;
        }
    }

    #endregion


    protected override void Destructor()
    {
    }
}
