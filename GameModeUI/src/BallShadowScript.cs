/*
 * Every frame, moves this object to Ball.Instance's position and then raises it 1.5 units.
 */
using UnityEngine;

public class BallShadowScript : MonoBehaviour
{
    void Update()
    {
        transform.position = Ball.Instance.transform.position;
        Vector3 vTemp = transform.position;
        vTemp.y += 1.5f;
        transform.position = vTemp;
    }
}
