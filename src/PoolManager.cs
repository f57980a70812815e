/*
 * Reuses the instances of a prefab: Get hands back one that is inactive, else a new one, placed
 * and active. Made on first use in the current scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

	private static PoolManager instance;
	private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static PoolManager Instance {
		get {
			if( instance == null ) {
				instance = new GameObject( "PoolManager" ).AddComponent<PoolManager>();
			}
			return instance;
		}
	}

	public static GameObject Get( GameObject _prefab, Vector3 _position, Quaternion _rotation ) {
		List<GameObject> pool;
		if( !Instance.pools.TryGetValue( _prefab, out pool ) ) {
			pool = Instance.pools[ _prefab ] = new List<GameObject>();
		}
		pool.RemoveAll( go => go == null );
		GameObject obj = pool.Find( go => !go.activeSelf );
		if( obj == null ) {
			obj = Instantiate( _prefab, _position, _rotation );
			pool.Add( obj );
		}
		obj.transform.position = _position;
		obj.transform.rotation = _rotation;
		obj.SetActive( true );
		return obj;
	}

	public static T Get<T>( GameObject _prefab, Vector3 _position, Quaternion _rotation ) where T : Component {
		return Get( _prefab, _position, _rotation ).GetComponent<T>();
	}
}
