/*
 * Previews an attack on one hex cell. Set writes the number, then outlines and highlights the
 * warrior under the cell, shows a hit preview on its life bar, and shows a death icon when the
 * damage reaches its total life. Disabling the preview undoes each of these on the same remembered
 * warrior and resets the bars to its current life and shield.
 */
using UnityEngine;

public class DamagePreview : MonoBehaviour {
	public TextMesh text;
	public Material redOutline;

	public Color damageColor = Color.red;
	public Color healColor = Color.green;

	Warrior warrior;

	public void Set(PowerUp.HexAttackInfo _attackInfo, PowerUp.HexAttackInfo.Damage _damage, int _damageBonus = 0) {
		Set (_damage.cell, _damage.damage, _damageBonus);
	}

	public void Set(HexCell _c, int _damage, int _damageBonus = 0) {
		text.text = Mathf.Abs (_damage).ToString ();
		// Negative values mean healing; zero counts as damage here, unlike in the floating number.
		text.color = _damage < 0 ? healColor : damageColor;


		warrior = _c.GetComponentInChildren<Warrior>();

		if(warrior != null) {
			warrior.selector.AddOutline(warrior.selector.OutlineDamageMat);

			Highlighter highlighter = warrior.lifeBar.GetComponent<Highlighter>();
			
			if(highlighter != null) {
				highlighter.Highlight(true);
			}

			warrior.SetHitPreview(_damage);

			LifeBarIcons icons = warrior.lifeBar.GetComponent<LifeBarIcons>();

			if(icons != null) {
				icons.SetDamagePlus(_damageBonus);
				icons.deathPreview.SetActive(_damage >= warrior.TotalLife);
			}
		}
	}

	void OnDisable() {
		if(warrior != null) {

			warrior.selector.RemoveOutline(warrior.selector.OutlineDamageMat);

			if(warrior.lifeBar != null) {

				Highlighter highlighter = warrior.lifeBar.GetComponent<Highlighter>();
				
				if(highlighter != null) {
					highlighter.Highlight(false);
				}

				warrior.lifeBar.Set(warrior.JustLife);

				LifeBarIcons icons = warrior.lifeBar.GetComponent<LifeBarIcons>();
				if(icons != null) {
					icons.SetDamagePlus(0);
					icons.deathPreview.SetActive(false);
				}
			}

			if(warrior.shieldBar != null && warrior.shieldBar.gameObject.activeSelf) {
				warrior.shieldBar.Set(warrior.shield);
			}

		}
	}
}
