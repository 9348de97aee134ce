using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out copies of one prefab and keeps returned ones, inactive under this object, for reuse.
/// </summary>
public class ObjectPoolSimple : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;

    private readonly Stack<GameObject> pooled = new Stack<GameObject>();

    public GameObject New()
    {
        GameObject go = null;
        // Pooled objects destroyed elsewhere compare equal to null and are skipped.
        while (go == null && pooled.Count > 0)
        {
            go = pooled.Pop();
        }
        if (go == null)
        {
            go = Instantiate(prefab, transform);
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Moves the object under the pool, so it leaves the parent it was laid out in.
    /// </summary>
    public void Return(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        if (!pooled.Contains(go))
        {
            pooled.Push(go);
        }
    }

    public void Clear()
    {
        while (pooled.Count > 0)
        {
            GameObject go = pooled.Pop();
            if (go != null)
            {
                Destroy(go);
            }
        }
    }
}
