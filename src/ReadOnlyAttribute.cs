using UnityEngine;

/// <summary>
/// Make the property visible inside the inspector but not editable
///     Simply add the attribute before the property:
///     [SerializeField] [ReadOnly] private int Property = 0;
///     
/// Remember you still need to handle is as such
///    inside your components
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute  {
}
