/*
 * Tilts a motion plate to match the ground under the ball. ActivePlate reads an XML config next to
 * the data folder and picks the products item whose model attribute matches install/model. It
 * stores that item's serial settings in static properties, then makes the scene's SwingPlate the
 * static Instance and calls its Connect. SetPlate turns a ball position and target direction into
 * pitch and roll degrees by sampling ground heights around the ball, then hands them to the
 * subclass's Move. Subclasses supply Connect, Disconnect, Move and Flat. In the editor no instance
 * is set, so SetPlate and SetPlateToFlat do nothing.
 */
using System;
using System.IO.Ports;
using System.Xml;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Xml.Serialization;

public abstract class SwingPlate : MonoBehaviour
{
    /// <summary>
    /// Static, so one plate instance and one set of serial settings are shared by every SwingPlate.
    /// </summary>
    static SwingPlate Instance = null;
    static XmlDocument xml = null;
    protected static string model { get; private set; }
    protected static string port { get; private set; }
    protected static int baudRate { get; private set; }
    protected static Parity parity { get; private set; }
    protected static int dataBits { get; private set; }
    protected static StopBits stopBits { get; private set; }
    protected static Handshake handShake { get; private set; }

    public static void ActivePlate()
    {
        // Returns before reading any XML, so the editor never connects to hardware.
        if (Application.isEditor)
        {
            Instance = null;
            return;
        }

        xml = new XmlDocument();
        xml.Load(Application.dataPath + "/../XML/SwingPlate.xml");

        XmlNode install = xml.SelectSingleNode("machine/install");
        bool use = false;
        // If the text does not parse, TryParse leaves use false and the method returns. In that
        // case Instance keeps whatever value it had.
        bool.TryParse(install.SelectSingleNode("use").InnerText, out use);
        if (!use) return;

        model = install.SelectSingleNode("model").InnerText;

        XmlNode node = null;
        XmlNodeList nodes = xml.SelectNodes("machine/products/item");
        // The first item whose model attribute equals install/model wins. If none matches, node
        // stays null and TryGetPlateData returns false.
        foreach (XmlNode n in nodes) {
            if (n.Attributes["model"].Value != model) continue;
            node = n;
            break;
        }

        // The plate's object in the scene becomes the instance, connected with its item's port.
        if (!TryGetPlateData(node)) return;
        Instance = FindObjectOfType<SwingPlate>();
        // Connect runs only on an object actually found in the scene.
        if (Instance != null) Instance.Connect();
    }

    void Start()
    {
        // Each SwingPlate's Start reloads the config and reconnects.
        ActivePlate();
    }

    /// <summary>
    /// A missing child node throws NullReferenceException and bad text throws FormatException. Both
    /// are logged and return false, but properties set before the failing node keep their new
    /// values. Parity, stop bits and handshake are read as the integer values of the serial-port
    /// enums.
    /// </summary>
    static bool TryGetPlateData(XmlNode node)
    {
        if (node == null) return false;
        try
        {
            port = node.SelectSingleNode("port").InnerText;
            baudRate = int.Parse(node.SelectSingleNode("bps").InnerText);
            dataBits = int.Parse(node.SelectSingleNode("databits").InnerText);
            parity = (Parity)(int.Parse(node.SelectSingleNode("parity").InnerText));
            stopBits = (StopBits)(int.Parse(node.SelectSingleNode("stopbits").InnerText));
            handShake = (Handshake)(int.Parse(node.SelectSingleNode("handshake").InnerText));
            return true;

        }
        catch (Exception ex) {
            Debug.Log(ex.ToString());
            return false;
        }
    }
    void OnDisable()
    {
        // Levels the plate whenever the component is disabled.
        Flat();
    }

    public static void SetPlate(Vector3 ballPos, Vector3 targetDir)
    {
        if (Instance != null)
        {
            Vector2 angle = Instance.CalPlateAngle(ballPos, targetDir);
            Instance.Move(angle.x, angle.y);
        }
    }

    Vector2 CalPlateAngle(Vector3 vBallPos, Vector3 vTargetDir)
    {
        // Works only in the horizontal plane. The ball's height is dropped, and ground heights are
        // filled in later by raycasts.
        vBallPos.y = 0;
        vTargetDir.Normalize();

        Vector3 vTemp1, vTemp2, vTemp3, vTemp4;

        float fAngleY = 0f;
        Vector3 front = vBallPos; // 앞 쪽
        Vector3 rear = vBallPos; //뒤 쪽 (현재 공 위치)
        Vector3 left = vBallPos;
        Vector3 right = vBallPos;

        // front and rear are the ball position shifted one unit along the target direction and
        // against it. With a horizontal direction, ax, the distance between them, is 2.
        vTemp1 = vTargetDir * (1.0f);
        vTemp2 = vTargetDir * (-1.0f);

        Matrix4x4 matRot = new Matrix4x4();
        // Rotating the direction 90 degrees about Y gives the sideways axis. For a target of
        // (0,0,1) the result is about (-1,0,0), so left is the ball plus (1,0,0) and right is the
        // ball minus it.
        matRot = Matrix_RotateY(90f);
        vTargetDir = matRot.MultiplyVector(vTargetDir);

        vTemp3 = vTargetDir * (-1.0f);
        vTemp4 = vTargetDir * (1.0f);

        Matrix4x4 mat = new Matrix4x4();

        //일반좌표계(XZ) -> 볼링볼 중심 좌표계
        mat.SetTRS(vTemp1, Quaternion.identity, Vector3.one);
        // SetTRS with identity rotation and unit scale is a pure translation, so MultiplyPoint
        // adds the offset to the point.
        front = mat.MultiplyPoint(front);
        mat.SetTRS(vTemp2, Quaternion.identity, Vector3.one);
        rear = mat.MultiplyPoint(rear);

        Vector3 vtemp1 = front - rear;

        float ax = vtemp1.magnitude;

        //일반좌표계(XZ) -> 볼링볼 중심 좌표계
        mat.SetTRS(vTemp3, Quaternion.identity, Vector3.one);
        left = mat.MultiplyPoint(left);
        mat.SetTRS(vTemp4, Quaternion.identity, Vector3.one);
        right = mat.MultiplyPoint(right);
        //볼링볼 중심 좌표계의 좌표들을 얻는다(left, right, front, rear)

        Vector3 vtemp2 = left - right;

        // az is 2 for a horizontal direction, since the rotation keeps the direction's length in
        // the XZ plane.
        float az = vtemp2.magnitude;

        float raycastHeight = 500f;
        Vector3 rayStartHeight = left;
        rayStartHeight.y += raycastHeight;
        RaycastHit hit;
        // Rays start 500 units above each point, point straight down, and hit only the Default
        // layer. A point whose ray misses keeps the height it already had.
        int defaultLayerMask = 1 << LayerMask.NameToLayer("Default");

        if (Physics.Raycast(rayStartHeight, -Vector3.up, out hit, Mathf.Infinity, defaultLayerMask))
        {
            left.y = hit.point.y;
        }

        rayStartHeight = right;
        rayStartHeight.y += raycastHeight;
        if (Physics.Raycast(rayStartHeight, -Vector3.up, out hit, Mathf.Infinity, defaultLayerMask))
        {
            right.y = hit.point.y;
        }

        rayStartHeight = front;
        rayStartHeight.y += raycastHeight;
        if (Physics.Raycast(rayStartHeight, -Vector3.up, out hit, Mathf.Infinity, defaultLayerMask))
        {
            front.y = hit.point.y;
        }

        rayStartHeight = rear;
        rayStartHeight.y += raycastHeight;
        if (Physics.Raycast(rayStartHeight, -Vector3.up, out hit, Mathf.Infinity, defaultLayerMask))
        {
            rear.y = hit.point.y;
        }

        float diffPlateY = front.y - rear.y;
        float diffPlateYLR = left.y - right.y;

        // The pitch angle is the height difference over the front-to-rear span. For example, front
        // 0.1 above rear with ax 2 gives atan2(0.1, 2), about 2.86 degrees. Roll is found the same
        // way from left minus right. A zero direction puts all four points on the same spot, so
        // both angles come out 0.
        fAngleY = Mathf.Atan2(diffPlateY, ax);
        float fAngleZ = Mathf.Atan2(diffPlateYLR, az);

        float fAngleXDegree = fAngleY * Mathf.Rad2Deg;
        float fAngleZDegree = fAngleZ * Mathf.Rad2Deg;

        Vector2 vResult;
        vResult.x = fAngleXDegree;
        vResult.y = fAngleZDegree;

        return vResult;
    }

    Matrix4x4 Matrix_RotateY(float _Degree)
    {
        // new Matrix4x4() starts with all entries zero. Only the X and Z rows are filled, so the
        // result drops any Y component of the vector.
        Matrix4x4 m = new Matrix4x4();

        float CosTh;

        if (_Degree == 0)
        {
            return m;
        }

        // At 90 degrees the cosine is about zero and the sine is 1. Then m02 is -1 and m20 is 1,
        // which maps (x,y,z) to roughly (-z,0,x).
        CosTh = Mathf.Cos(_Degree * Mathf.Deg2Rad);
        float SinTh = Mathf.Sin(_Degree * Mathf.Deg2Rad);

        m.m00 = CosTh;
        m.m02 = -SinTh;
        m.m20 = SinTh;
        m.m22 = CosTh;

        return (m);
    }

    public static void SetPlateToFlat()
    {
        // Flattening is skipped when no plate was activated.
        if (Instance != null)
        {
            Instance.Flat();
        }
    }

    /// <summary>
    /// Called only from ActivePlate, after the static serial settings have been filled from the
    /// config.
    /// </summary>
    protected abstract void Connect();
    protected abstract void Disconnect();
    protected abstract void Move(float x, float y);
    protected abstract void Flat();
}
