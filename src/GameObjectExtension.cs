using UnityEngine;

public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject target) where T: Component
    {
        T componentIn = target.GetComponent<T>();

        // Unity's null check counts a destroyed component as missing too.
        if (componentIn != null)
        {
            return componentIn;
        }

        return target.AddComponent<T>();
    }
}
