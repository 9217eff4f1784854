using UnityEngine;

/// <summary>
/// Sits in the main scene; loaded turns true once the scene has loaded and started.
/// </summary>
public class LoadMainScene : MonoBehaviour
{
    public static bool loaded;

    void Start()
    {
        loaded = true;
    }
}
