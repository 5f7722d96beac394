/*
 * Keeps one shared pool of instances of a single prefab. Awake publishes the instance in a static
 * field, Start creates pooledAmount inactive copies, and GetPooledObject hands out an inactive
 * copy, growing the list when that is allowed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolScript : MonoBehaviour {

	public static ObjectPoolScript current;

	public int pooledAmount = 20;

	public bool willGrow = true;

	public GameObject pooledObject;
	public List<GameObject> pooledObjects;

	public void Awake()
	{
		// The most recent pool to run Awake replaces any earlier one.
		current = this;
	}

	public void Start()
	{
		pooledObjects = new List<GameObject> ();

		for (int i = 0; i < pooledAmount; i++)
		{
			GameObject pObject = Instantiate (pooledObject);
			pObject.SetActive (false);
			pooledObjects.Add (pObject);
		}
	}

	public GameObject GetPooledObject()
	{
		for(int i = 0; i < pooledObjects.Count; i++)
		{
			// Destroyed entries compare equal to null in Unity, so they are replaced in place with
			// a fresh inactive copy.
			if(pooledObjects[i] == null)
			{
				GameObject pObject = Instantiate (pooledObject);
				pObject.SetActive (false);
				pooledObjects [i] = pObject;
				return pooledObjects[i];
			}

			// Returned objects are still inactive, so the caller activates them.
			if (!pooledObjects [i].activeInHierarchy) 
			{
				return pooledObjects [i];
			}
		}

		// When every entry is in use, a new instance is appended, or null is returned.
		if (willGrow) 
		{
			GameObject pObject = Instantiate (pooledObject);
			pooledObjects.Add (pObject);
			return pObject;
		}

		return null;
	}
}
