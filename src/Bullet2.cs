/*
 * Counterpart of Bullet1 for the other side: a Player1Con it hits gets TakeDamage and the bullet
 * is removed, while other colliders are excluded from later contact.
 */
using UnityEngine;

public class Bullet2 : MonoBehaviour
{
    private int timer = 0;
    public Collider2D collider;
    public int decay = 500;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player1Con>(out var player))
        {
            player.TakeDamage();
            Destroy(gameObject);
        }
        else
        {
            // The first contact has already resolved; only later ones are skipped.
            Physics2D.IgnoreCollision(collision.collider, collider);
        }
    }
    
    private void FixedUpdate()
    {
        timer = timer + 1;

        if (timer > decay)
        {
            Destroy(gameObject);
        }
    }
}
