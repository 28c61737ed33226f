using UnityEngine;

public static class GetComponentFromChild
{
    /// <summary>
    /// The component of the first object named childName in root's hierarchy, root included.
    /// </summary>
    public static T GetComponentFromNamedChild<T>(GameObject root, string childName)
    {
        foreach (Transform child in root.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == childName)
                return child.GetComponent<T>();
        }
        return default;
    }
}
