using UnityEngine;

/// <summary>
/// Keeps its GameObject across scene loads.
/// </summary>
class PersistentGameObject : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
