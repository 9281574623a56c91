/*
 * Controls player two with the same logic as Player1Con, reading the arrow keys for movement and
 * keypad 0 to 3 for abilities. It passes 2 to CharterDirector so its bullets use player two's
 * prefabs. Update only latches input; movement, aim, cooldowns and firing all run in FixedUpdate,
 * and LateUpdate clamps the position afterward. A hit from the opponent's bullets costs one health
 * and starts invulnerability on both players.
 */
using UnityEngine;

public class Player2Con : MonoBehaviour
{
    public float bulletFore_1 = 10f;
    public float moveSpeed = 5f;
    public int health = 3;

    private int invulTimer = 100;

    public GameObject tag;
    private SpriteRenderer renderer;
    public Sprite sprite;

    private Vector2 bounds;
    private float width, height;

    public Player1Con opp;
    public Transform orgin;
    public GameObject bullet_1;
    public Rigidbody2D body;

    private Vector2 directional;
    private Vector2 oppPosition;
    private Vector2 Aim;

    private bool invul = false;

    public bool coolDown1Bool = true;
    public int coolDown1;
    public int coolDown1int;
    public bool coolDown1Fire = false;

    public bool coolDown2Bool = true;
    public int coolDown2;
    public int coolDown2int;
    public bool coolDown2Fire = false;

    public bool coolDown3Bool = true;
    public int coolDown3;
    public int coolDown3int;
    public bool coolDown3Fire = false;

    public bool coolDown4Bool = true;
    public int coolDown4;
    public int coolDown4int;
    public bool coolDown4Fire = false;

    public CharterDirector CharDirector;

    // Start is called before the first frame update
    void Start()
    {
        
        Debug.Log(CharterData.player2ID);

        // The SpriteRenderer lives on the tag object. Its sprite is replaced before width and
        // height are read, so the screen margin fits the chosen character.
        renderer = tag.GetComponent<SpriteRenderer>();

        sprite = CharterData.player2sprite;

        renderer.sprite = sprite;
        Debug.Log(sprite);

        // Countdowns start full, so each ability's first cooldown is as long as the later ones.
        coolDown1int = coolDown1;
        coolDown2int = coolDown2;
        coolDown3int = coolDown3;
        coolDown4int = coolDown4;
        // Z is the camera's depth. For an orthographic camera only x and y of the result matter,
        // and they give the top-right corner of the view.
        bounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        width = renderer.bounds.size.x / 2;
        height = renderer.bounds.size.y / 2;
    }

    private void LateUpdate()
    {
        Vector3 viewPos = transform.position;
        // Half the sprite size keeps the whole player on screen.
        viewPos.x = Mathf.Clamp(viewPos.x, bounds.x * -1 + width, bounds.x - width);
        viewPos.y = Mathf.Clamp(viewPos.y, bounds.y * -1 + height, bounds.y - height);
        transform.position = viewPos;
    }

    // Update is called once per frame
    private void Update()
    {
        directional.x = 0;
        directional.y = 0;

        if (Input.GetKey(KeyCode.RightArrow))
        {
            directional.x = directional.x + 1;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            directional.x = directional.x - 1;
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            directional.y = directional.y + 1;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            directional.y = directional.y - 1;
        }

        // Held keys count, so keeping a key down fires the ability again as soon as it is ready.
        // Fire stays latched across frames until the next physics step consumes it.
        if (Input.GetKey(KeyCode.Keypad0) && coolDown1Bool)
        {
            coolDown1Fire = true;
        }
        if (Input.GetKey(KeyCode.Keypad1) && coolDown2Bool)
        {
            coolDown2Fire = true;
        }
        if (Input.GetKey(KeyCode.Keypad2) && coolDown3Bool)
        {
            coolDown3Fire = true;
        }
        if (Input.GetKey(KeyCode.Keypad3) && coolDown4Bool)
        {
            coolDown4Fire = true;
        }
    }

    private void FixedUpdate()
    {
        // moveSpeed is in units per second; with the default 0.02 s step, 5 moves 0.1 units per
        // step, or about 0.14 diagonally.
        body.MovePosition(body.position + directional * moveSpeed * Time.fixedDeltaTime);

        try
        {
            oppPosition = opp.transform.position;

        }
        catch
        {
            oppPosition = new Vector2(0, 0);
        }

        Aim = oppPosition - body.position;

        float angle = Mathf.Atan2(Aim.y, Aim.x) * Mathf.Rad2Deg - 90.0f;

        body.rotation = angle;

        if (!coolDown1Bool)
        {
            if (coolDown1int > 0)
            {
                coolDown1int = coolDown1int - 1;
            }
            else
            {
                coolDown1Bool = true;
                coolDown1int = coolDown1;
            }
        }

        if (!coolDown2Bool)
        {
            if(coolDown2int > 0)
            {
                coolDown2int = coolDown2int - 1;
            }
            else
            {
                // Reaching ready restores speed 5, so ability 2's 2.5 slowdown spans its whole
                // cooldown unless a hit or ability 3 sets moveSpeed first.
                moveSpeed = 5f;
                coolDown2Bool = true;
                coolDown2int = coolDown2;
            }
        }
        if (!coolDown3Bool)
        {
            if (coolDown3int > 0)
            {
                coolDown3int = coolDown3int - 1;
                // The boost lasts only while the countdown is 300 or more; a speed set since then
                // by ability 2 or a hit is left alone.
                if (coolDown3int < 300 && moveSpeed == 15f)
                {
                    moveSpeed = 5f;
                }
            }
            else
            {
                coolDown3Bool = true;
                coolDown3int = coolDown3;
            }
        }
        if (!coolDown4Bool)
        {
            if (coolDown4int > 0)
            {
                coolDown4int = coolDown4int - 1;
            }
            else
            {
                coolDown4Bool = true;
                coolDown4int = coolDown4;
            }
        }
        // Abilities fire after the countdowns, so a cooldown does not tick on the step that starts
        // it. One step can fire several latched abilities, each overwriting moveSpeed in turn;
        // with abilities 2 and 3 together, 3's 15 wins.
        if (coolDown1Fire)
        {
            coolDown1Fire = false;
            coolDown1Bool = false;
            CharDirector.placeholder1(2, orgin.position, orgin, orgin.up);
        }
        if (coolDown2Fire)
        {
            coolDown2Fire = false;
            coolDown2Bool = false;
            moveSpeed = 2.5f;

            Vector3 rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z + 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(2, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 15;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(2, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(2, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 15;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(2, orgin.position, orgin, orgin.up);

            // The steps sum to zero, so this last +30 brings the muzzle back to the aim. Ability
            // 4, fired later in this same step, therefore shoots straight at the opponent.
            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z + 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
        }
        if (coolDown3Fire)
        {
            coolDown3Fire = false;
            coolDown3Bool = false;
            moveSpeed = 15f;
        }
        if (coolDown4Fire)
        {
            coolDown4Fire = false;
            coolDown4Bool = false;
            CharDirector.placeholder4(2, orgin.position, orgin, orgin.up);
        }
        // Invulnerability given by Player1Con's TakeDamage also runs on this timer, and its expiry
        // sets speed to 5 even if ability 3's boost or ability 2's slowdown is still active.
        if (invul && invulTimer > 0)
        {
            invulTimer = invulTimer - 1;
            if (invulTimer <= 0)
            {
                invul = false;
                invulTimer = 200;
                moveSpeed = 5f;
            }
        }
    }

    /// <summary>
    /// Health drops only outside invulnerability, so from 3 it takes three separated hits to reach
    /// 0, which GameDirector treats as a loss.
    /// </summary>
    public void TakeDamage()
    {
        if (!invul)
        {
            health--;
            moveSpeed = 10f;
            InvulnOn();
            opp.InvulnOn();
        }
    }

    public void InvulnOn()
    {
        // The timer is not reloaded here, so repeated calls while invulnerable do not lengthen the
        // spell.
        invul = true;
    }
}
