/*
 * Adds, styles or removes the TrailRenderer on the ball's GameObject. Pro mode is checked before
 * Discipline_Ranking mode, so pro styling wins when both apply. Any other mode gets the default
 * style. SetTrailRendererTime changes only the trail lifetime and creates a bare renderer if none
 * exists.
 */
using UnityEngine;

public class BallTailController : MonoBehaviour
{
    [SerializeField]
    Material BallTrailRenderMaterial = null;
    /// <summary>
    /// The default trail narrows from 0.1 to 0.01 and fades over timeEdit (3 s). The DR pair is 80%
    /// of these widths (0.08 and 0.008) and is used in Discipline_Ranking.
    /// </summary>
    private const float startWidthEdit = 0.1f;
    private const float endWidthEdit = 0.01f;
    private const float startWidthEditDR = 0.08f;
    private const float endWidthEditDR = 0.008f;
    /// <summary>
    /// The pro start and end widths are equal, so the pro trail keeps a constant 0.04 width and
    /// lasts 60 s, far longer than the 3 s default.
    /// </summary>
    private float fStartWidthEditPro = 0.04f;
    private float fEndWidthEditPro = 0.04f;
    private const float timeEdit = 3f;
    private float fTimePro = 60f;

    public void SetTrailRendererEnabled(bool enabled)
    {
        if (enabled)
        {
            TrailRenderer traceRenderer = gameObject.GetComponent<TrailRenderer>();
            if (traceRenderer == null)
            {
                // An existing renderer is reused, so repeated calls restyle a single trail instead
                // of stacking components.
                traceRenderer = gameObject.AddComponent<TrailRenderer>();
            }
            
            if (VSE_Setting.i.GetProModeOn())
            {
                traceRenderer.startWidth = fStartWidthEditPro;
                traceRenderer.endWidth = fEndWidthEditPro;
                traceRenderer.time = fTimePro;
                traceRenderer.material =
                   AssetBundleInfo.i.GetMaterial("BallTraceLine3");
            }
            else if (RoundInfo.Instance.GameMode == Define.GameMode.Discipline_Ranking)
            {
                traceRenderer.startWidth = startWidthEditDR;
                traceRenderer.endWidth = endWidthEditDR;
                traceRenderer.time = timeEdit;
                traceRenderer.material =
                   AssetBundleInfo.i.GetMaterial("BallTraceLine3");
            }
            else
            {
                traceRenderer.startWidth = startWidthEdit;
                traceRenderer.endWidth = endWidthEdit;
                traceRenderer.time = timeEdit;
                traceRenderer.material =
                   AssetBundleInfo.i.GetMaterial("BallTrajectory");
            }
        }
        else
        {
            //disable trace line

            TrailRenderer tr = gameObject.GetComponent<TrailRenderer>();
            // Destroy takes effect at the end of the frame, so the component still exists for the
            // rest of this frame.
            if (tr)
            {
                Destroy(tr);
            }
        }
    }
    /// <summary>
    /// Sets only the lifetime. A renderer added here keeps the engine's default widths and material
    /// until SetTrailRendererEnabled(true) restyles it.
    /// </summary>
    public void SetTrailRendererTime(float time)
    {
        TrailRenderer traceRenderer = gameObject.GetComponent<TrailRenderer>();
        if (traceRenderer == null)
        {
            traceRenderer = gameObject.AddComponent<TrailRenderer>();
        }
       
        traceRenderer.time = time;
    }
}
