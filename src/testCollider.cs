using UnityEngine;

public class testCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Logs each 3D and 2D trigger contact's collider name at error level.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.LogError("" + other.name);
    }

    private void OnTriggerEnter2D(Collider2D other)  
    {  
        Debug.LogError("fuck you " + other.name);
    }
}
