/*
 * Loads a decoration prefab by type, copies it, names it and puts it under the given parent on
 * that parent's layer.
 */
using UnityEngine;

/// <summary>
/// Makes the scene decorations (birds, clouds) that fly over the maps.
/// </summary>
public class ActorFactory
{
    public class ActorType
    {
        public const int Bird = 0;
        public const int Cloud = 1;
    }

    private static string s_actor_path = "prefab/scene/Actor/";
    /// <summary>
    /// Indexed by ActorType, so Bird 0 gives "bird" and Cloud 1 gives "cloud"; the entry is both
    /// the prefab's file name and the copy's name.
    /// </summary>
    private static string[] s_actor_names = { "bird", "cloud" };

    public static GameObject CreateActor(int actor_type, Transform parent)
    {
        GameObject prefab = (GameObject)ResourceManager.Load(s_actor_path + s_actor_names[actor_type], string.Empty);
        // A missing prefab returns null, so callers must check before use.
        if (prefab == null)
        {
            return null;
        }
        GameObject actor = (GameObject)Object.Instantiate(prefab);
        actor.name = s_actor_names[actor_type];
        actor.transform.parent = parent;
        Util.SetLayer(actor, parent.gameObject.layer);
        return actor;
    }
}
