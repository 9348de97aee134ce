using UnityEngine;

/// <summary>
/// Base of the game's one-of-a-kind components: each subclass registers itself as Instance in Awake.
/// </summary>
public class SingleInstance<T> : MonoBehaviour
{
    public static T Instance { get; set; }
}
