using UnityEngine;

public class FirstEnterGameObjectScale : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

}
