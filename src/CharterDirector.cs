/*
 * Spawns and launches bullets for either player. Each method picks player one's or player two's
 * prefab by the player number, creates it at pos with t's rotation and pushes it along up with an
 * impulse of 10. The first method uses the full prefabs and the other three use the short ones.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharterDirector : MonoBehaviour
{
    public GameObject bullet_1;
    public GameObject bullet_1short;
    public GameObject bullet_2;
    public GameObject bullet_2short;

    public void placeholder1(int player, Vector3 pos, Transform t, Vector2 up)
    {
        // Only the value 1 selects player one's prefab; 2 or any other number gives player two's.
        if (player == 1)
        {
            GameObject bullet = Instantiate(bullet_1, pos, t.rotation);
            // An impulse changes velocity by force over mass at once, so a bullet of mass 1 leaves
            // at 10 units per second along up, and a longer up vector launches it faster.
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
        else
        {
            GameObject bullet = Instantiate(bullet_2, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// The player controllers call this four times per use of ability 2, once per spread angle.
    /// </summary>
    public void placeholder2(int player, Vector3 pos, Transform t, Vector2 up)
    {
        if (player == 1)
        {
            GameObject bullet = Instantiate(bullet_1short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
        else
        {
            GameObject bullet = Instantiate(bullet_2short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
    }

    public void placeholder3(int player, Vector3 pos, Transform t, Vector2 up)
    {
        if (player == 1)
        {
            GameObject bullet = Instantiate(bullet_1short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
        else
        {
            GameObject bullet = Instantiate(bullet_2short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Also uses the short prefabs; each player's fourth ability calls this.
    /// </summary>
    public void placeholder4(int player, Vector3 pos, Transform t, Vector2 up)
    {
        if (player == 1)
        {
            GameObject bullet = Instantiate(bullet_1short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
        else
        {
            GameObject bullet = Instantiate(bullet_2short, pos, t.rotation);
            bullet.GetComponent<Rigidbody2D>().AddForce(up * 10f, ForceMode2D.Impulse);
        }
    }
}
