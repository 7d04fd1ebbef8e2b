/*
 * Stores the first instance of T to run Awake in the static Instance. A later instance only logs
 * an error and stays alive, and Instance keeps pointing at the first one.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance;

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Debug.LogError(GetType().Name + " is a Singleton and you have several instances of " + GetType().Name + " in your scene. Please ensure that there is only 1 instance of " + GetType().Name + " in the scene!");
        }
    }
}
