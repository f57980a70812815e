/*
 * Shows a warrior's icon as a HUD portrait. Set links thumbnail and warrior both ways, hides
 * deadMark, and places a copy of the model's icon under iconPivot, keeping its Images.
 * SetBlackAndWhite then swaps those Images between the two materials. MarkAsDead greys them for
 * good and shows deadMark.
 */
using UnityEngine;
using UnityEngine.UI;

// A player's warrior portrait in the HUD; its child UIButtonClick (id "warrior") selects the warrior.
public class WarriorThumbnail : MonoBehaviour {

	public Transform iconPivot;
	public Material materialNormal;
	public Material materialBlackAndWhite;
	public GameObject deadMark;

	[HideInInspector] public Warrior warrior;
	public bool dead { get; private set; }

	/// <summary>
	/// This stays empty until Set runs, so SetBlackAndWhite called before Set changes nothing.
	/// </summary>
	Image[] images = new Image[ 0 ];

	public void Set( Warrior _warrior ) {
		warrior = _warrior;
		warrior.thumbnail = this;
		GameObject icon = Instantiate( Warrior.GetIconPrefab( _warrior.model ) );
		icon.transform.SetParent( iconPivot, false );
		images = icon.GetComponentsInChildren<Image>();
		deadMark.SetActive( false );
	}

	public void SetBlackAndWhite( bool _bw ) {
		foreach( Image image in images ) {
			image.material = _bw ? materialBlackAndWhite : materialNormal;
		}
	}

	public void MarkAsDead() {
		dead = true;
		SetBlackAndWhite( true );
		deadMark.SetActive( true );
	}
}
