/*
 * Loads a GameObject prefab from Resources path Prefabs/<type name>/<prefab>, for example
 * Prefabs/UI/WinUI.
 */
using UnityEngine;
public class ResourcesReferences : MonoBehaviour
{
    public enum PrefabType
    {
        UI = 0,
        Cinematic = 1,
        Tutorials = 2,
        Unmask = 3
    }

    public static GameObject Load(string prefab, PrefabType type)
    {
        return Resources.Load("Prefabs/" + type + "/" + prefab) as GameObject;
    }
}
