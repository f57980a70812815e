using System;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;//Esto es para evitar que el DeltaDNAAnalytics tenga el "ambiguous reference between 'UnityEngine.Debug' and 'DeltaDNA.Debug' "

public class PopupManager : MonoBehaviour
{
	public GameObject separatorPrefab;

	public AudioClip openFX;
	public AudioClip closeFX ;

	//--------------------------------------------------------
	private static PopupManager instance;

	//--------------------------------------------------------
	private int currentLayerIdx = 3000;

	public static PopupManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<PopupManager>();
				if(instance == null)
				{
					Debug.LogError("[PopUpManager] Manager not found");
				}
			}
			
			return instance;
		}
	}

	//--------------------------------------------------------
	public void OnDestroy()
	{
		instance = null;
	}

	//--------------------------------------------------------
	/// <summary>
	/// Shows the popup in front of the others, over its own background separator.
	/// </summary>
	/// <param name="_popup">Popup.</param>
	public void Show(Popup _popup)
	{
		GameObject separator = Instantiate(separatorPrefab);
		separator.GetComponent<Canvas>().sortingOrder = currentLayerIdx++;
		separator.GetComponentInChildren<PopupSeparator>().GetComponent<Image>().color = _popup.BGColor();
		_popup.transform.SetParent(separator.transform, false);

		SoundManager.Play(openFX);
		_popup.AnimateIn();
	}

	//--------------------------------------------------------
	/// <summary>
	/// Closes the specified popup.
	/// </summary>
	/// <param name="_popup">Popup.</param>
	/// <param name="_onDone">on done.</param>
	public void Done(Popup _popup, Action _onDone)
	{
		currentLayerIdx--;

		_popup.AnimateOut( () =>
		                  {
			_popup.transform.parent.gameObject.SetActive (false);
			
			_onDone.SafeInvoke();
			Destroy(_popup.gameObject);
		                  });
		SoundManager.Play (closeFX);
	}

	//--------------------------------------------------------
	/// <summary>
	/// Creates a popup from its resource name.
	/// </summary>
	/// <param name="name">Name.</param>
	public Popup CreatePopupFromName(string name)
	{
		GameObject popupPrefab = Resources.Load("Popups/"+name) as GameObject;
		if(popupPrefab == null)
		{
			Debug.LogError("[FrozenPopups] Popup not found for key: " + name);
			return null;
		}

		Popup prefab = popupPrefab.GetComponent<Popup>();
		Popup popup = GameObject.Instantiate(prefab);

		return popup;
	}

	//--------------------------------------------------------
	/// <summary>
	/// Determines whether this instance is in front the specified _popup.
	/// </summary>
	/// <returns><c>true</c> if this instance is in front the specified _popup; otherwise, <c>false</c>.</returns>
	/// <param name="_popup">Popup.</param>
	public bool IsInFront(Popup _popup)
	{
		Canvas canvas = _popup.GetComponentInParent<Canvas>();
		return canvas.sortingOrder == currentLayerIdx-1;
	}
}
