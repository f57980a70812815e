using UnityEngine;
using UnityEngine.UI;

// A bar whose full length is the value of the first Set; it is divided into segments of segmentValue each.
public class LifeBar : MonoBehaviour {

	public Image fill;

	public float max { get; private set; }
	public float segmentValue { get; private set; }

	public void Set( float _value, float _segmentValue = 0 ) {
		if( max <= 0 ) {
			max = _value;
		}
		if( _segmentValue > 0 ) {
			segmentValue = _segmentValue;
		}
		fill.fillAmount = max > 0 ? Mathf.Clamp01( _value / max ) : 0;
	}
}
