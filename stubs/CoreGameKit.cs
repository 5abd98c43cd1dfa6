// Stand-in for CoreGameKit: not the asset. Spawners, killables, waves and world variables keep plain state.
using System.Linq;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    public class WaveSyncroPrefabSpawner : MonoBehaviour
    {
        public int itemsSpawned;

        /// <summary>Spawns one item, a new GameObject at the spawner, and counts it.</summary>
        public void SpawnOneItem()
        {
            itemsSpawned++;
            new GameObject(name + " item " + itemsSpawned).transform.position = transform.position;
        }
    }

    public class Killable : MonoBehaviour
    {
        public int hitPoints = 1;

        public void TakeDamage(int damagePoints) { hitPoints -= damagePoints; }
    }

    public class LevelSettings : MonoBehaviour
    {
        public static bool wavesPaused;

        public static void UnpauseWave() { wavesPaused = false; }
    }

    /// <summary>A world variable in the scene, known by its GameObject's name.</summary>
    public class WorldVariable : MonoBehaviour
    {
        public float CurrentFloatValue;
    }

    public static class WorldVariableTracker
    {
        public static WorldVariable GetWorldVariable(string variableName)
        {
            return Engine.Active<WorldVariable>().FirstOrDefault(v => v.name == variableName);
        }
    }
}
