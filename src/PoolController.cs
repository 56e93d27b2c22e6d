/*
 * Keeps a pool of inactive copies of a template object under this transform. instanses and isFree
 * are parallel lists, so slot i's free flag belongs to instance i. Get activates a free copy under
 * the requested parent and grows the pool by one when none is free. Return reparents the copy back
 * and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolController : MonoBehaviour
{
    [SerializeField] private GameObject template;
    [SerializeField] private int objectsNumber;
    private List<GameObject> instanses = new List<GameObject>();
    private List<bool> isFree = new List<bool>();

    private void Awake()
    {
        if (transform.parent == null) {
            DontDestroyOnLoad(gameObject);
        }
        prespawnObjects();
    }

    public void Init(GameObject prefab, int number){
        template = prefab;
        objectsNumber = number;
        prespawnObjects();
    }

    /// <summary>
    /// Only adds instances until objectsNumber is reached; lowering objectsNumber never removes
    /// any.
    /// </summary>
    private void prespawnObjects(){
        if (template == null) { return;}
        while (instanses.Count < objectsNumber)
        {
            var obj = Instantiate(template, transform);
            obj.SetActive(false);
            obj.name = template.name;
            instanses.Add(obj);
            isFree.Add(true);
        }
    }

    public T Get<T>(Transform parent) where T:MonoBehaviour
    {
        return Get(parent).GetComponent<T>();
    }

    public GameObject Get(Transform parent)
    {
        GameObject temp = null;
        for (int i = 0; i < objectsNumber; i++)
        {
            // Keeps overwriting temp, so the last free slot in the list is the one handed out.
            if (isFree[i] == true){
                temp = instanses[i].gameObject;
            }
        }

        if (temp == null)
        {
            objectsNumber++;
            prespawnObjects();
            for (int i = 0; i < objectsNumber; i++)
            {
                if (isFree[i] == true)
                {
                    temp = instanses[i].gameObject;
                }
            }
        }

        temp.transform.SetParent(parent);
        temp.gameObject.SetActive(true);
        int index = instanses.IndexOf(temp.gameObject);
        isFree[index] = false;
        return temp;
    }

    public void Return(GameObject obj){
        int index = instanses.IndexOf(obj);
        // An object not from this pool gives index -1, and the isFree indexer throws
        // ArgumentOutOfRangeException.
        isFree[index] = true;
        obj.transform.SetParent(transform);
        obj.gameObject.SetActive(false);

    }
}
