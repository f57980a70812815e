/*
 * Scales the event system's drag threshold with screen density: 6 pixels at 210 dpi and 12 at 420
 * dpi.
 */
using UnityEngine;
using UnityEngine.EventSystems;

 
public class DragCorrector : MonoBehaviour
{
	private void Start()
	{
		var eventSystem = GetComponent<EventSystem>();
		eventSystem.pixelDragThreshold = 6 * (int)Screen.dpi / 210;
	}
}
