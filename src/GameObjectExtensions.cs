/*
 * InstantiateOnParent clones a prefab under a parent, keeping the prefab's local placement.
 * ChangeLayerRecursively sets the layer of an object and of everything below it.
 */
using UnityEngine;

public static class GameObjectExtensions {

	public static GameObject InstantiateOnParent( this GameObject _prefab, GameObject _parent ) {
		return Object.Instantiate( _prefab, _parent.transform );
	}

	public static void ChangeLayerRecursively( this GameObject _obj, int _layer ) {
		_obj.layer = _layer;
		foreach( Transform child in _obj.transform ) {
			child.gameObject.ChangeLayerRecursively( _layer );
		}
	}
}
