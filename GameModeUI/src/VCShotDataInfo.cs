/// <summary>
/// Defines the service connection constants and two data holders for a single shot, one for ball
/// flight values and one for club delivery values. Each holder can take on another instance's
/// values through its copy constructor or SetData, and can print itself as a block of text. Both
/// the copy and the printout enumerate the class's public fields by reflection at run time, so a
/// public field added to either class is copied and printed with no other change.
/// </summary>
public static class VCMSCConstants
{
    public static readonly string MSCBaseUrlLive = "https://api.shotservice.example/mysc2";
    public static readonly string MSCBaseUrlDev = "http://api-dev.shotservice.example/mysc2";

    /// <summary>
    /// Static fields initialize in textual order, so this must stay below MSCBaseUrlLive; moved
    /// above it, this would be null. Requests go to the live server.
    /// </summary>
    public static readonly string MSCBaseUrl = MSCBaseUrlLive;
    public static readonly string MSCPlatformCode = "111";
}

public class VCShotBallDataInfo
{
    public float carry;
    public float total;
    public float sideCarry;
    public float sideTotal;
    public float  apex;
    public float  launchAngle;
    public float ballSpeed;
    public float  launchDirection;
    public float  totalSpin;
    public float spinAxis;
    public float  sideSpin;
    public float  backSpin;
    public float  equalizer;

    /// <summary>
    /// All fields keep their default of 0 until SetData or direct assignment.
    /// </summary>
    public VCShotBallDataInfo()
    {

    }

    /// <summary>
    /// A null source leaves every field at 0, because SetData returns early.
    /// </summary>
    public VCShotBallDataInfo(VCShotBallDataInfo info)
    {
        SetData(info);
    }

    public void SetData(VCShotBallDataInfo info)
    {
        if (info == null)
        {
            return;
        }

        // Each field is matched by name on the source's runtime type, then its value is boxed and
        // assigned to this instance.
        foreach (System.Reflection.FieldInfo field_info in typeof(VCShotBallDataInfo).GetFields())
        {
            typeof(VCShotBallDataInfo)
                .GetField(field_info.Name)
                .SetValue(this, info
                    .GetType()
                    .GetField(field_info.Name).GetValue(info));
        }
    }
    /// <summary>
    /// Produces one "name: value" line per field, between START and END marker lines, in the order
    /// reflection returns the fields.
    /// </summary>
    public override string ToString()
    {
        string str = "[VCShotBallDataInfo] ------------ START\n";
        foreach (System.Reflection.FieldInfo field_info in typeof(VCShotBallDataInfo).GetFields())
        {
            str += $"{field_info.Name}: {field_info.GetValue(this)?.ToString()}\n";
        }
        str += "[VCShotBallDataInfo] ------------ END";
        return str;
    }
}

public class VCShotClubDataInfo
{
    public float  clubSpeed;
    public float  clubPath;
    public float  attackAngle;
    public float  smashFactor;
    public float  faceAngle;
    public float  lieAngle;
    public float  loftAngle;
    
    public VCShotClubDataInfo() {

    }

    public VCShotClubDataInfo(VCShotClubDataInfo info)
    {
        SetData(info);
    }

    /// <summary>
    /// Works like the ball version: null changes nothing, and otherwise every field is overwritten
    /// from the source.
    /// </summary>
    public void SetData(VCShotClubDataInfo info)
    {
        if (info == null)
        {
            return;
        }
        foreach (System.Reflection.FieldInfo field_info in typeof(VCShotClubDataInfo).GetFields())
        {
            typeof(VCShotClubDataInfo)
                .GetField(field_info.Name)
                .SetValue(this, info
                    .GetType()
                    .GetField(field_info.Name).GetValue(info));
        }
    }
    public override string ToString()
    {
        string str = "[VCShotClubDataInfo] ------------ START\n";
        foreach (System.Reflection.FieldInfo field_info in typeof(VCShotClubDataInfo).GetFields())
        {
            str += $"{field_info.Name}: {field_info.GetValue(this)?.ToString()}\n";
        }
        str += "[VCShotClubDataInfo] ------------ END";
        return str;
    }
}
