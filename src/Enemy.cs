/*
 * Each frame the enemy turns smoothly toward the object tagged Player and moves straight at it, so
 * it keeps chasing while the player moves.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private GameObject player;
    [SerializeField] private int speed;
    [SerializeField] private int rotationSpeed;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Faces the player at spawn so the first Update does not begin with a large turn.
        Quaternion rot = Quaternion.LookRotation(player.transform.position - transform.position);
        transform.rotation = rot;
    }

    void Update()
    {
        Vector3 direction = player.transform.position - transform.position;
        Quaternion rot = Quaternion.LookRotation(direction);
        // Slerp clamps its factor to 1, so if rotationSpeed times deltaTime reaches 1 the enemy
        // snaps straight to the target rotation.
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotationSpeed * Time.deltaTime);
        // Moves along the world-space direction to the player, not the enemy's facing, so the move
        // is unaffected by the turn lag.
        transform.Translate(direction.normalized * speed * Time.deltaTime, Space.World);
    }
}
