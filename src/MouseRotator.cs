/*
 * Turns the assigned transform about world up while the left button is held, by the horizontal
 * shift of the cursor's point on a camera-facing plane.
 */
using UnityEngine;

public class MouseRotator : MonoBehaviour
{
    public Transform t;
    private Vector3 mousePreviousPos;
    public float speed = 1f;

    private void Update()
    {
        // The press frame only stores the start point; turning begins on the next frame.
        if (Input.GetMouseButtonDown(0))
            mousePreviousPos = MouseColl();
        else if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = MouseColl();
            // Negated world x change, so a 0.5-unit drag right turns by -0.5 × speed × deltaTime
            // degrees.
            float shift = -(mousePos - mousePreviousPos).x;
            mousePreviousPos = MouseColl();
            t.Rotate(Vector3.up, shift * speed * Time.deltaTime, Space.World);
        }
    }

    private Vector3 MouseColl(float dist = 200f)
    {
        Plane plane = new Plane(-Camera.main.transform.forward, Camera.main.transform.position + Camera.main.transform.forward * dist);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float enter;
        plane.Raycast(ray, out enter);
        return ray.GetPoint(enter);
    }
}
