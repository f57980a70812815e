using UnityEngine;

// Arc from start to end in the vertical plane through both, leaving start at angle degrees above
// the horizontal and covered at speed units per second along the straight line.
public class ParabolicShoot : MonoBehaviour {

	public Vector3 start;
	public Vector3 end;
	public float speed = 6f;
	public float angle = 45f;

	public float Endtime() {
		return Vector3.Distance( start, end ) / speed;
	}

	public Vector3 GetPos( float _time ) {
		float endtime = Endtime();
		float t = endtime > 0 ? _time / endtime : 1f;
		Vector3 flat = end - start;
		flat.y = 0;
		// the height of the arc over the straight line makes the launch slope tan(angle)
		float arc = ( flat.magnitude * Mathf.Tan( angle * Mathf.Deg2Rad ) - ( end.y - start.y ) ) / 4f;
		return Vector3.Lerp( start, end, t ) + Vector3.up * arc * 4f * t * ( 1f - t );
	}
}
