/*
 * Spawns an enemy near the player every half second while the player is alive. The enemy's
 * horizontal offset from the player is randomised on each axis.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject enemyPrefab;
    private GameObject player;
    [SerializeField] private int distanceToPlayer;

    /// <summary>
    /// Holds the two signed spawn distances, negative and positive, so an index of 0 or 1 picks the
    /// side.
    /// </summary>
    private List<int> arr= new List<int>();

    private PlayerMovement pm;

    void Start()
    {
        pm=FindObjectOfType<PlayerMovement>();
        arr.Add(-distanceToPlayer);
        arr.Add(distanceToPlayer);
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(Spawning());
    }

    private void SpawnEnemy()
    {
        GameObject enemy = Instantiate(enemyPrefab);
        // Random.Range(0,2) returns 0 or 1, picking a side per axis, and the scale is 0.5 to 1.
        // With distanceToPlayer 10, the x offset falls in -10 to -5 or 5 to 10.
        enemy.transform.position = new Vector3(player.transform.position.x + arr[Random.Range(0,2)]* Random.Range(0.5f, 1f), 1, player.transform.position.z + arr[Random.Range(0, 2)] * Random.Range(0.5f, 1f));
    }

    private IEnumerator Spawning()
    {
        // alive is checked again after each wait, so the loop ends once the player dies.
        while (pm.alive) {
            SpawnEnemy();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
