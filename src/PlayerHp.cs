/*
 * Tracks player health, losing one point each time a trigger collider tagged Enemy touches it. The
 * enemy is destroyed on contact. At zero health, the player is marked dead and the death screen is
 * shown.
 */
using UnityEngine;
using TMPro;

public class PlayerHp : MonoBehaviour
{
    [SerializeField]private int maxHp=3;
    private int hp;

    [SerializeField]private GameObject deathScreen;
    private PlayerMovement pm;
    [SerializeField] private TMP_Text hpText;
    
    void Start()
    {
        hp = maxHp;
        pm = GetComponent<PlayerMovement>();
    }

    private void Update()
    {
        // The health text is rewritten every frame, not only when hp changes.
        hpText.text = hp.ToString();
    }
    private void OnTriggerEnter (Collider other)
    {
        // Once the player is dead, further contacts are ignored.
        if (other.tag == "Enemy"&&pm.alive) {
            hp--;
            Destroy(other.gameObject);
            if (hp <= 0)
            {
                Die();
            }
        }
    }

    private void Die()
    {
        pm.alive = false;
        deathScreen.SetActive(true);
        // Frees the mouse cursor, which PlayerMovement locked, so the death screen's buttons can
        // be clicked.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

}
