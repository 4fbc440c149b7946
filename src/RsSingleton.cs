/*
 * Get creates one T per closed type on first access, without locking; T needs a public
 * parameterless constructor.
 */
using UnityEngine;

public abstract class RsSingleton<T> where T : RsSingleton<T>, new()
{
    public static T Get
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new T();
            }
            return _Instance;
        }
    }

    private static T _Instance;

    protected RsSingleton()
    {

    }
}
