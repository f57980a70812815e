using UnityEngine;

// Icons beside a warrior's life bar: its class, the danger warning and the attack previews.
public class LifeBarIcons : MonoBehaviour {

	public GameObject[] classIcons; // indexed by Warrior.WarriorClass
	public GameObject dangerIcon;
	public GameObject damagePlus;
	public GameObject damageMinus;
	public GameObject deathPreview;

	public void SetClass( Warrior.WarriorClass _class ) {
		for( int i = 0; i < classIcons.Length; i++ ) {
			classIcons[ i ].SetActive( i == (int) _class );
		}
	}

	public void ShowDangerIcon( bool _show ) {
		dangerIcon.SetActive( _show );
	}

	// bonus (or malus) of the previewed attack over the power-up's base damage
	public void SetDamagePlus( int _bonus ) {
		damagePlus.SetActive( _bonus > 0 );
		damageMinus.SetActive( _bonus < 0 );
	}
}
