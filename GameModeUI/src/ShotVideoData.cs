/// <summary>
/// Everything one best-shot video upload needs, copied from the shot and its video files when the
/// upload list is prepared.
/// </summary>
public class ShotVideoData
{
    public uint addTime;
    public string shotId;
    public string userId;
    public string deviceId;
    public string shotDate;
    public string vse_model;
    public string strTimeZone;
    public string frontFileName;
    public string backFileName;
    public string frontFileFullPaht;
    public string backFileFullPaht;
    public int club;
    public int practiceMode;
    public float totalDistance;
}
