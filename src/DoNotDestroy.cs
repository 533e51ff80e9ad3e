/*
 * Keeps the attached object alive across scene loads.
 */
using UnityEngine;

public class DoNotDestroy : MonoBehaviour
{
    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
