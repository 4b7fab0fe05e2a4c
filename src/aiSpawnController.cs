using UnityEngine;

/// <summary>
/// Keeps the live enemy plane count. Each enemyPlane adds itself on Start, removes itself when
/// destroyed and asks for a replacement while the count is below maxNumberOfEnemyPlanes.
/// </summary>
public class aiSpawnController : MonoBehaviour {

    public GameObject enemyPlanePrefab;
    public int numberOfEnemyPlanes = 0;
    public int maxNumberOfEnemyPlanes = 3;

    public void newEnemyPlane() {
        Instantiate(enemyPlanePrefab, transform.position, transform.rotation);
    }
}
