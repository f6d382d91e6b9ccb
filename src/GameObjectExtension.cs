using UnityEngine;

public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject target) where T: Component
    {
        T componentIn = target.GetComponent<T>();

        // The cast to Object uses Unity's null check, so a destroyed component also counts as
        // missing.
        if ((Object)componentIn != null)
        {
            return componentIn;
        }

        return target.AddComponent<T>();
    }
}
