// Stand-in for PoolManager: not the pooling asset. A pool hands out the inactive instances that the
// engine's part registered under a prefab's name; nothing is instantiated.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool
    {
        readonly List<KeyValuePair<string, Transform>> instances = new List<KeyValuePair<string, Transform>>();

        /// <summary>The engine's part: registers an instance of the prefab, inactive until spawned.</summary>
        public void Add(string prefabName, Transform instance)
        {
            instance.gameObject.SetActive(false);
            instances.Add(new KeyValuePair<string, Transform>(prefabName, instance));
        }

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
        {
            var instance = instances.First(i => i.Key == prefabName && !i.Value.gameObject.activeSelf).Value;
            instance.gameObject.SetActive(true);
            instance.position = position;
            return instance;
        }

        public void Despawn(Transform instance) { instance.gameObject.SetActive(false); }
    }
}
