using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the scene's component of a type and keeps it, so later calls get the same one while it
/// lives, even when it has been deactivated since.
/// </summary>
public static class ServiceLocator
{
    static Dictionary<Type, Component> services = new Dictionary<Type, Component>();

    public static T GetService<T>(bool allowCreateNew = false) where T : Component
    {
        Component service;
        if (services.TryGetValue(typeof(T), out service) && service != null)
        {
            return (T)service;
        }

        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (found == null && allowCreateNew)
        {
            found = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        if (found != null)
        {
            services[typeof(T)] = found;
        }
        return found;
    }
}
