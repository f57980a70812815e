/*
 * Moves the game camera by hand. A drag (left button or one touch) that passes dragThreshold
 * pixels pans it so the ground point under the pointer follows the pointer; a right-button drag
 * or a two-finger twist turns it about the ground point at the screen centre, only while
 * allowRotation is set; the scroll wheel moves it along its forward. cameraLimits, when set, keeps
 * the screen centre's ground point inside its area and the height inside its range.
 */
using UnityEngine;

public class DragableCamera : MonoBehaviour {

	public Camera cam;
	public CameraLimits cameraLimits;
	public bool allowRotation = true;
	public float dragThreshold = 10f;	// pixels
	public float zoomSpeed = 20f;		// units per unit of the scroll axis
	public float rotationSpeed = 0.25f;	// degrees per pixel of a right-button drag

	private bool pressed, dragging;
	private int lastTouchCount;
	private Vector3 pressPos, lastPos;
	private float lastAngle;

	public bool IsDragging() {
		return dragging;
	}

	// takes the current pointers as the drag's reference, so a camera moved meanwhile does not jump
	public void RemapTouches() {
		lastPos = PointerPosition();
		lastAngle = TouchAngle();
	}

	private void Update() {
		if( cam == null ) {
			return;
		}
		int touches = Input.touchCount;
		Vector3 pos = PointerPosition();
		if( touches == 0 && !Input.GetMouseButton( 0 ) && !Input.GetMouseButton( 1 ) ) {
			pressed = dragging = false;
		} else if( !pressed || touches != lastTouchCount ) {
			pressed = true;
			pressPos = pos;
			RemapTouches();
		} else {
			dragging |= touches > 1 || ( pos - pressPos ).magnitude > dragThreshold;
			if( dragging ) {
				if( touches > 1 || touches == 0 && Input.GetMouseButton( 1 ) ) {
					Vector3 center;
					if( allowRotation && Ground( CenterRay(), out center ) ) {
						float angle = touches > 1 ? Mathf.DeltaAngle( lastAngle, TouchAngle() ) : ( pos.x - lastPos.x ) * rotationSpeed;
						cam.transform.RotateAround( center, Vector3.up, angle );
					}
				} else {
					Vector3 from, to;
					if( Ground( cam.ScreenPointToRay( lastPos ), out from ) && Ground( cam.ScreenPointToRay( pos ), out to ) ) {
						cam.transform.position += from - to;
					}
				}
				KeepInLimits();
			}
			RemapTouches();
		}
		lastTouchCount = touches;

		float scroll = Input.GetAxis( "Mouse ScrollWheel" );
		if( scroll != 0 ) {
			Transform t = cam.transform;
			Vector3 target = t.position + t.forward * scroll * zoomSpeed;
			if( cameraLimits != null && t.forward.y != 0 ) {
				target = t.position + t.forward * ( ( Mathf.Clamp( target.y, cameraLimits.minY, cameraLimits.maxY ) - t.position.y ) / t.forward.y );
			}
			t.position = target;
			KeepInLimits();
		}
	}

	private void KeepInLimits() {
		Vector3 center;
		if( cameraLimits != null && Ground( CenterRay(), out center ) ) {
			cam.transform.position += cameraLimits.Clamp( center ) - center;
		}
	}

	private Ray CenterRay() {
		return cam.ViewportPointToRay( new Vector3( 0.5f, 0.5f, 0f ) );
	}

	// where a ray meets the grid's ground plane; false for a ray that never reaches it
	private bool Ground( Ray _ray, out Vector3 _point ) {
		float dist;
		bool hit = new Plane( Vector3.up, transform.position ).Raycast( _ray, out dist );
		_point = _ray.GetPoint( dist );
		return hit;
	}

	private Vector3 PointerPosition() {
		return Input.touchCount > 0 ? (Vector3) Input.GetTouch( 0 ).position : Input.mousePosition;
	}

	private float TouchAngle() {
		if( Input.touchCount < 2 ) {
			return 0f;
		}
		Vector2 d = Input.GetTouch( 1 ).position - Input.GetTouch( 0 ).position;
		return Mathf.Atan2( d.y, d.x ) * Mathf.Rad2Deg;
	}
}
