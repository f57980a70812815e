/*
 * Waits until the game state exists, then turns off camera rotation once and destroys itself.
 */
using UnityEngine;

public class DisableDragableCameraRotation : MonoBehaviour
{
	public void Update()
	{
		if(GameFSM.Instance != null)
		{
			GameFSM.Instance.hexGrid.GetComponent<DragableCamera>().allowRotation = false;
			Destroy(gameObject);
		}
	}
}
