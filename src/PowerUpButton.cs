/*
 * Shows one power-up on a button. Set switches on the icon child named after the power-up's class,
 * lays out cooldown dividers and sets the fill bar. The state property tints the selection images
 * and toggles clickability and the full-shine highlight. Awake hides the divider template and
 * builds a Dividers container beside it for Set to fill from the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpButton : MonoBehaviour
{
	public enum State
	{
		Selectable,
		Selected,
		Disabled
	}
	
	//--------------------------------------------------------
	public Image[] 	selectionImages;
	public Image	fillBar;
	public Color 	colorNormal;
	public Color 	colorSelected;
	public Color 	colorDisabled;
	public Transform icons;

	public GameObject dividerPrefab;
	private Transform dividersPivot;

	public GameObject fullShine;

	//--------------------------------------------------------
	private State _state;
	public	State state
	{
		get { return _state; }
		set
		{
			_state = value;

			Color color = colorNormal;
			switch (value)
			{
				case State.Selectable:
				{
					color = colorNormal;
				}
				break;

				case State.Selected:
				{
					color = colorSelected;
				}
				break;

				case State.Disabled:
				{
					color = colorDisabled;
				}
				break;
			}
			
			foreach (Image image in selectionImages)
			{
				image.color = color;
			}

			// Disabled is the only state that blocks clicks.
			GetComponent<Button>().interactable = _state != State.Disabled;

			if(fillBar != null)
			{
				// The shine is shown only in the Selectable state, and only on buttons that have a
				// fill bar.
				fullShine.gameObject.SetActive(value == State.Selectable);
			}
		}
	}

	//--------------------------------------------------------
	public void Awake()
	{
		if (dividerPrefab != null)
		{
			dividerPrefab.gameObject.SetActive(false);

			dividersPivot = new GameObject("Dividers").transform;
			dividersPivot.transform.parent = dividerPrefab.transform.parent;
			dividersPivot.transform.localPosition = Vector3.zero;
			dividersPivot.transform.localRotation = Quaternion.identity;
			dividersPivot.transform.localScale = Vector3.one;
		}
	}

	//--------------------------------------------------------
    public void Set(PowerUp _powerUp)
	{
		foreach (Transform icon in icons)
		{
			// Only the child named Icon_Power_ plus the class name stays active; if none matches,
			// every icon is hidden.
			icon.gameObject.SetActive(icon.name == "Icon_Power_" + _powerUp.GetType().Name);
		}

		if (dividerPrefab != null)
		{
			// Old dividers are deactivated, not destroyed, before the new set is drawn.
			foreach (Transform divider in dividersPivot)
			{
				divider.gameObject.SetActive(false);
			}

			// coolDown minus one dividers split the bar into coolDown segments. With coolDown 4, i
			// = 1, 2, 3 gives x = -12.2, 0 and 12.2; coolDown 1 or less draws none.
			for (int i = 1; i < _powerUp.coolDown; i++)
			{
				GameObject go = PoolManager.Get(dividerPrefab, dividerPrefab.transform.position, dividerPrefab.transform.rotation);
				go.SetActive(true);
				go.transform.parent = dividersPivot;
				go.transform.localScale = dividerPrefab.transform.localScale;

				float y = 30.8f;
				float x = Mathf.Lerp(-24.4f, 24.4f, (float)i / _powerUp.coolDown);
				go.transform.localPosition = new Vector3(x, y, 0);
			}
		}

		if (fillBar != null)
		{
			fillBar.fillAmount = _powerUp.CoolDownPercent;
		}
	}
}
