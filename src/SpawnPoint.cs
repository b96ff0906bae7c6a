using UnityEngine;

/// <summary>
/// One child of EnemySpawns; JCG calls Spawn on each after the level's start delay.
/// </summary>
public class SpawnPoint : MonoBehaviour, ISpawn
{
    public GameObject enemy;

    public void Spawn()
    {
        // Not made a child of this point: JCG destroys the spawn holder right after spawning.
        Instantiate(enemy, transform.position, transform.rotation);
    }
}
