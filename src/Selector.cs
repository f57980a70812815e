using System.Collections.Generic;
using UnityEngine;

// Marks a warrior's turn state: the child object named after the state is the one shown.
public class Selector : MonoBehaviour {

	public enum State { Selectable, Selected, Done }

	public Material OutlineDamageMat;

	State _state;
	public State state {
		get { return _state; }
		set {
			_state = value;
			foreach( State s in System.Enum.GetValues( typeof(State) ) ) {
				Transform child = transform.Find( s.ToString() );
				if( child != null ) {
					child.gameObject.SetActive( s == value );
				}
			}
		}
	}

	List<Material> outlines = new List<Material>();
	Dictionary<Renderer, Material[]> baseMaterials = new Dictionary<Renderer, Material[]>();

	void Awake() {
		state = State.Selectable;
	}

	public void AddOutline( Material _outline ) {
		outlines.Add( _outline );
		RefreshOutlines();
	}

	public void RemoveOutline( Material _outline ) {
		outlines.Remove( _outline );
		RefreshOutlines();
	}

	// the warrior's renderers get their own materials followed by the active outlines
	void RefreshOutlines() {
		foreach( SkinnedMeshRenderer r in GetComponentInParent<Warrior>().GetComponentsInChildren<SkinnedMeshRenderer>() ) {
			if( !baseMaterials.ContainsKey( r ) ) {
				baseMaterials[ r ] = r.materials;
			}
			List<Material> mats = new List<Material>( baseMaterials[ r ] );
			foreach( Material m in outlines ) {
				if( !mats.Contains( m ) ) {
					mats.Add( m );
				}
			}
			r.materials = mats.ToArray();
		}
	}
}
