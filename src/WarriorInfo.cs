/*
 * Fills the panel's texts from a warrior's model, level, life, attack, deffense and movement and
 * activates the panel; hideInfo deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

// Panel showing the selected warrior's stats.
public class WarriorInfo : MonoBehaviour {

	public Text nameText;
	public Text levelText;
	public Text lifeText;
	public Text attackText;
	public Text deffenseText;
	public Text movementText;

	public void showInfo( Warrior _warrior ) {
		gameObject.SetActive( true );
		nameText.text = _warrior.model.ToString();
		levelText.text = _warrior.level.ToString();
		// A warrior with 40 of 100 life and a shield of 15 reads 40/100+15; with no shield it
		// reads 40/100.
		lifeText.text = _warrior.shield > 0 ? string.Format( "{0}/{1}+{2}", _warrior.JustLife, _warrior.maxLife, _warrior.shield ) : string.Format( "{0}/{1}", _warrior.JustLife, _warrior.maxLife );
		attackText.text = _warrior.attack.ToString();
		deffenseText.text = _warrior.deffense.ToString();
		movementText.text = _warrior.movement.ToString();
	}

	public void hideInfo() {
		gameObject.SetActive( false );
	}
}
