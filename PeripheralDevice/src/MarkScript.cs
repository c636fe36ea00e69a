/*
 * Places a marker object a given distance from the ball toward the hole and drops it onto the
 * ground below. Start reads a distance-unit flag from an XML file beside the data folder, and
 * MovingMark applies it. Show and Hide toggle the object, and Hide also returns it to the origin.
 */
using UnityEngine;

public class MarkScript : MonoBehaviour
{

    #region IPhoneMark
    bool bIsYard;
    void Start()
    {
        transform.position = Vector3.zero;

        // The path climbs one level above Application.dataPath; the reader takes the first
        // Distance element, and only the text "1" turns on yard mode.
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(Application.dataPath + "/../XML/EnvironInfo.xml");

        reader.Read();
        reader.ReadToFollowing("Distance");
        string s = reader.ReadElementContentAsString();
        Debug.Log("YARD " + s);

        if (s == "1")
            bIsYard = true;

        reader.Close();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        transform.position = Vector3.zero;
    }

    public void MovingMark(Vector3 vHolePos, Vector3 vBallPos, float fDist)
    {
        // If the hole and ball coincide, Normalize leaves a zero vector and the marker stays above
        // the ball.
        Vector3 vDirection = vHolePos - vBallPos;
        vDirection.Normalize();
        // Raising the start 10 units puts the raycast origin above sloped terrain, so the downward
        // ray can hit it.
        vBallPos.y += 10.0f;
        // 1.09361 is the yard-per-metre ratio, so in yard mode an input of 100 places the marker
        // 109.361 units away.
        if (bIsYard)
            fDist = fDist * 1.09361f;

        Vector3 vMarkPos = vBallPos+vDirection*fDist;

        Vector3 vDir = new Vector3(0, -1, 0);
        RaycastHit hit;
        int layermask = 1 << LayerMask.NameToLayer("Ground");

        if (Physics.Raycast(vMarkPos, vDir, out hit, Mathf.Infinity, layermask))
        {
            // Sits a hair above the hit point so the marker is not buried in the surface; with no
            // hit it keeps the raised height.
            vMarkPos.y = hit.point.y + 0.0012f;
        }

        transform.position = vMarkPos;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }


    #endregion
}
