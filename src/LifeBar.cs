using UnityEngine;
using UnityEngine.UI;

// A bar whose full length is the value of the first Set; it is divided into segments of segmentValue each.
public class LifeBar : MonoBehaviour {

	public Image fill;

	public float value { get; private set; }
	public float max { get; private set; }
	public float segmentValue { get; private set; }

	public int Segments { get { return segmentValue > 0 ? Mathf.CeilToInt( max / segmentValue ) : 1; } }

	public void Set( float _value, float _segmentValue = 0 ) {
		if( max <= 0 ) {
			max = _value;
		}
		if( _segmentValue > 0 ) {
			segmentValue = _segmentValue;
		}
		value = _value;
		fill.fillAmount = max > 0 ? Mathf.Clamp01( value / max ) : 0;
	}
}
