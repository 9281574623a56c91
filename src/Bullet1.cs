/*
 * Projectile that calls TakeDamage on a Player2Con it hits and destroys itself, even if
 * invulnerability absorbs the hit; any other collider it touches is excluded from further contact
 * with it.
 */
using UnityEngine;

public class Bullet1 : MonoBehaviour
{
    private int timer = 0;
    public Collider2D collider;
    public int decay = 500;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent<Player2Con>(out var player))
        {
            player.TakeDamage();
            Destroy(gameObject);
        }
        else
        {
            Physics2D.IgnoreCollision(collision.collider, collider);
        }
    }
    
    private void FixedUpdate()
    {
        timer = timer + 1;

        // Lifetime counts physics steps, so decay 500 at the default 0.02 s step is about 10 s.
        if (timer > decay)
        {
            Destroy(gameObject);
        }
    }
}
