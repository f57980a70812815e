/*
 * Draws an attack's preview with a pooled LineRenderer: either a straight two-point line with an
 * optional cover marker, or an arc sampled from a ParabolicShoot with the marker hidden. A sound
 * plays each time the object is enabled.
 */
using UnityEngine;

public class ShootPreview : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public GameObject coverage;
    public AudioClip lineAttackFX;

    public void Set(Vector3 _start, Vector3 _end, Color _color, HexCell _coverage)
    {
        lineRenderer.positionCount = 2;
        lineRenderer.SetPositions(new Vector3[] {_start, _end});
        lineRenderer.startColor = lineRenderer.endColor = _color;

        coverage.SetActive(_coverage != null);
        if (_coverage != null)
            coverage.transform.position = _coverage.transform.position;

    }
    public void Set(ParabolicShoot _shoot, Color _color)
    {
        int numPos = 20;
        Vector3[] positions = new Vector3[numPos];
        float endtime = _shoot.Endtime();

        // Twenty samples from time 0 to endtime: i = 0 gives 0 and i = 19 gives endtime, so both
        // ends of the arc are included.
        for (int i = 0; i < numPos; i++)
        {
            float time = endtime / (numPos - 1) * i;
            positions[i] = _shoot.GetPos(time);
        }

        lineRenderer.positionCount = numPos;
        lineRenderer.SetPositions(positions);
        lineRenderer.startColor = lineRenderer.endColor = _color;

        coverage.SetActive(false);
    }

    /// <summary>
    /// Pooled objects are enabled again on each reuse, so the sound plays for every preview drawn.
    /// </summary>
    public void OnEnable()
    {
        SoundManager.Play(lineAttackFX);
    }
}
