/*
 * Keeps one pool of PoolableObject instances per ID, where the ID comes from the PoolableObject on
 * the object the pool was created from. GetObject creates a pool on the first request for an ID,
 * then gets an object from it: the front entry if it is inactive; otherwise a new instance, or at
 * MaxCapacity the front one taken back. Each object handed out is moved to the end of the list and
 * activated. PoolObject deactivates an object and parents it under its pool folder.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PoolerScript : MonoBehaviour
{
    [System.Serializable]
    public class PrefabPool
    {
        public GameObject Prefab;
        public int ID = -1;
        /// <summary>
        /// Number of instances Init creates when the list is empty.
        /// </summary>
        public int Capacity = 10;
        /// <summary>
        /// Limits list growth when every entry is busy; 0 means no limit.
        /// </summary>
        public int MaxCapacity;

        public Transform Folder;


        /// <summary>
        /// GetPooledObject takes from the front and appends to the back, so the front is always the
        /// object handed out least recently.
        /// </summary>
        public List<PoolableObject> GameObjects = new List<PoolableObject>();
        
        public virtual void Init(Transform parent){
            // Does nothing unless the prefab has a PoolableObject.
            if (Prefab != null && Prefab.GetComponent<PoolableObject>() != null) {

                // Create folders in hierarchy
                if (Folder == null) {
                    GameObject folderGameObject = new GameObject(Prefab.name);
                    Folder = folderGameObject.transform;
                    Folder.SetParent(parent);
                }

                // Fill pool with object
                if (GameObjects.Count == 0) {
                    for (int i = 0; i < Capacity; i++)
                    {
                        GameObject buffGo = Instantiate(Prefab);
                        PoolableObject p = buffGo.GetComponent<PoolableObject>();

                        // Awake is called explicitly so the IPoolable array is filled before
                        // PoolEnter notifies the components.
                        p.Awake();
                        this.PoolEnter(p);
                        GameObjects.Add(p);
                    }
                }

                // The pool takes the prefab's ID, so lookups by any instance's ID land here.
                ID = Prefab.GetComponent<PoolableObject>().ID;
            }
        }

        public virtual void PoolEnter(PoolableObject poolableObject)
        {
            poolableObject.OnPoolEnter(); // notify the poolable object
            poolableObject.gameObject.SetActive(false);
            if (poolableObject.transform.parent != Folder)
                poolableObject.transform.SetParent(Folder);
        }
        /// <summary>
        /// Activates before notifying, so exit handlers see an active object.
        /// </summary>
        public virtual void PoolExit(PoolableObject poolableObject){
            poolableObject.gameObject.SetActive(true);
            poolableObject.OnPoolExit();

        }
        public virtual GameObject GetPooledObject()
        {
            GameObject go = null;

            // Example with Capacity 10: if the front object is idle, it is removed and re-added at
            // the back. If all 10 are active and MaxCapacity is 10, the front one is recycled;
            // with MaxCapacity 0, a new instance is made and the list grows to 11.
            if (GameObjects[0].IsReady() == true)
            {
				go = GameObjects [0].gameObject;
				go.transform.parent = null;
                GameObjects.RemoveAt(0);
            }
            else
            {
                if (GameObjects.Count < MaxCapacity || MaxCapacity == 0)
                {
                    go = Instantiate(Prefab);
                }
                else
				{
					go = GameObjects [0].gameObject;
					GameObjects.RemoveAt(0);
					go.transform.parent = null;
                }

                // New and recycled objects go through PoolEnter first, so they get the same
                // enter/exit cycle as an idle one.
                PoolEnter(go.GetComponent<PoolableObject>());
            }

			if (go != null)
			{
				PoolableObject p = go.GetComponent<PoolableObject> ();
				this.PoolExit (p);
				GameObjects.Add (p);

				// Handed-out objects end up parented under the pool folder.
				go.transform.parent = this.Folder;
			}

            return go;
        }
    }

    [ShowInDebug]
    public int LastId;
    
    public int DefaultPoolCapacity = 10;
     
    public List<PrefabPool> PrefabPools = new List<PrefabPool>();

    /// <summary>
    /// Two prefabs sharing an ID share one pool here.
    /// </summary>
    protected Dictionary<int, PrefabPool> PoolerDictionary = new Dictionary<int, PrefabPool>();

    public static PoolerScript Instance = null;
          
    private void Awake()
    {              
        Instance = this;
        // hash ids
        for (int i = 0; i < PrefabPools.Count; i++)
        {
            PrefabPool pool = PrefabPools[i];
            // Dictionary.Add throws if two inspector pools have the same ID.
            PoolerDictionary.Add(pool.ID, pool);
        }        
    }

   

    protected virtual void CreatePoolerList (GameObject prefabObject, int capacity=0)
    {        
        PrefabPool pool = new PrefabPool();
        pool.Prefab = prefabObject;
        // A capacity of 0 uses DefaultPoolCapacity; for example, with the default setting it gives
        // 10.
        pool.Capacity = (capacity == 0) ? DefaultPoolCapacity : capacity;   

        pool.Init(transform);

        PoolerDictionary.Add(pool.Prefab.GetComponent<PoolableObject>().ID, pool);	
    }


    /// <summary>
    /// Returns null when the prefab has no PoolableObject; otherwise it creates the pool the first
    /// time the ID is requested.
    /// </summary>
    public virtual GameObject GetObject (GameObject prefabObject)
    {		
        GameObject go = null;

        PoolableObject pObject = prefabObject.GetComponent<PoolableObject>();
        if (pObject != null)
        {		
            int id = prefabObject.GetComponent<PoolableObject>().ID;

            if (!PoolerDictionary.ContainsKey(id)){
				CreatePoolerList(prefabObject);
            }
            go = PoolerDictionary[id].GetPooledObject();

        }

        return go;
    }

	public virtual void PoolObject(GameObject go)
	{														
		PoolableObject pObject = go.GetComponent<PoolableObject>();
		if (pObject != null) {
            // we need the right index, we are not accessing the original prefab and id index in
            //PrefabPools[id], so we need to create some intermediary variables
            int id = pObject.ID;

			// With no pool for this ID yet, a pool is created from this instance as its prefab and
			// filled with copies of it.
			if (!PoolerDictionary.ContainsKey(id)) {
				CreatePoolerList(go);                
            }
            // Only deactivates and reparents the object; one obtained through GetPooledObject is
            // already in the list, so it is not added again.
            PoolerDictionary[id].PoolEnter(pObject);
        }				
	}
}
