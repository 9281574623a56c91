/*
 * Drives player one. Update turns WASD into a direction and latches Space, B, N and M requests
 * while each ability is ready. FixedUpdate moves the body, turns it toward the opponent, runs the
 * cooldowns and performs latched abilities through CharterDirector, and LateUpdate clamps the
 * position to the screen. Abilities 2 and 3, hits and the end of invulnerability all write the
 * shared moveSpeed, so the last write wins; the opponent's bullets call TakeDamage.
 */
using UnityEngine;

public class Player1Con : MonoBehaviour
{
    public float bulletFore_1 = 10f;
    public float moveSpeed = 5f;
    public int health = 3;

    /// <summary>
    /// Counts physics steps of invulnerability. The first spell lasts 100 steps and each later one
    /// lasts 200, because expiry reloads the timer with 200.
    /// </summary>
    private int invulTimer = 100;

    public GameObject tag;
    private SpriteRenderer renderer;
    public Sprite sprite;

    private Vector2 bounds;
    private float width, height;

    public Player2Con opp;
    public Transform orgin;
    public GameObject bullet_1;
    public Rigidbody2D body;

    private Vector2 directional; 
    private Vector2 oppPosition;
    private Vector2 Aim;

    private bool invul = false;

    /// <summary>
    /// Each ability uses four fields: Bool means ready, coolDownN is the cooldown length in physics
    /// steps, the int field is the running countdown, and Fire is a request latched in Update and
    /// consumed in FixedUpdate.
    /// </summary>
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
        
        Debug.Log(CharterData.player1ID);

        renderer = tag.GetComponent<SpriteRenderer>();

        sprite = CharterData.player1sprite;

        renderer.sprite = sprite;
        Debug.Log(sprite);
        
        coolDown1int = coolDown1;
        coolDown2int = coolDown2;
        coolDown3int = coolDown3;
        coolDown4int = coolDown4;
        // This is the top-right corner of the view in world units. The clamp uses its negatives as
        // bottom-left, which holds only with the camera centred on the origin; for example, (8.89,
        // 5) for a 16:9 orthographic size of 5.
        bounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));
        width = renderer.bounds.size.x / 2;
        height = renderer.bounds.size.y / 2;
    }

    private void LateUpdate()
    {
        Vector3 viewPos = transform.position;
        // The margin takes off half the sprite size, so the whole sprite stays on screen.
        viewPos.x = Mathf.Clamp(viewPos.x, bounds.x * -1 + width, bounds.x - width);
        viewPos.y = Mathf.Clamp(viewPos.y, bounds.y * -1 + height, bounds.y - height);
        transform.position = viewPos; 
    }

    // Update is called once per frame
    private void Update()
    {
        // Cleared each frame so released keys stop movement. Opposite keys cancel, and diagonals
        // are not normalised, so W+D moves about 1.41 times faster.
        directional.x = 0;
        directional.y = 0;

        if (Input.GetKey(KeyCode.D))
        {
            directional.x = directional.x + 1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            directional.x = directional.x - 1;
        }
        if (Input.GetKey(KeyCode.W))
        {
            directional.y = directional.y + 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            directional.y = directional.y - 1;
        }

        if(Input.GetKey(KeyCode.Space) && coolDown1Bool)
        {
            coolDown1Fire = true;
        }
        if (Input.GetKey(KeyCode.B) && coolDown2Bool)
        {
            coolDown2Fire = true;
        }
        if (Input.GetKey(KeyCode.N) && coolDown3Bool)
        {
            coolDown3Fire = true;
        }
        if (Input.GetKey(KeyCode.M) && coolDown4Bool)
        {
            coolDown4Fire = true;
        }
    }

    private void FixedUpdate()
    {
        body.MovePosition(body.position + directional * moveSpeed * Time.fixedDeltaTime);

        // If reading the opponent's transform throws, for example once it is destroyed, aiming
        // falls back to the world origin.
        try
        {
            oppPosition = opp.transform.position;

        }
        catch
        {
            oppPosition = new Vector2 (0,0);
        }

        Aim = oppPosition - body.position;

        // Atan2 measures from the +x axis while the body's up is its facing, hence the 90° offset:
        // an opponent straight to the right gives Aim (1,0), 0° − 90° = −90°, turning up to point
        // right.
        float angle = Mathf.Atan2(Aim.y, Aim.x) * Mathf.Rad2Deg - 90.0f;

        body.rotation = angle;

        // A countdown only ticks on steps after the ability fired, since firing comes later in
        // this method; with coolDown1 = 50 the ability is ready again 51 steps after it fires.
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
                // The boost from ability 3 lasts only while the countdown is 300 or more, so
                // coolDown3 must be above 300 for the boost to last more than one step; a speed
                // set since then by ability 2 or a hit is left alone.
                if(coolDown3int < 300 && moveSpeed == 15f)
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
        if (coolDown1Fire)
        {
            coolDown1Fire = false;
            coolDown1Bool = false;
            CharDirector.placeholder1(1, orgin.position, orgin, orgin.up);
        }
        if (coolDown2Fire)
        {
            coolDown2Fire = false;
            coolDown2Bool = false;
            moveSpeed = 2.5f;

            // The muzzle turns +30, −15, −30, −15 and finally +30, so four bullets leave at +30°,
            // +15°, −15° and −30° from the aim and the net turn is zero.
            Vector3 rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z + 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(1, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 15;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(1, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(1, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z - 15;
            orgin.rotation = Quaternion.Euler(rotationVector);
            CharDirector.placeholder2(1, orgin.position, orgin, orgin.up);

            rotationVector = orgin.rotation.eulerAngles;
            rotationVector.z = rotationVector.z + 30;
            orgin.rotation = Quaternion.Euler(rotationVector);
        }
        if (coolDown3Fire)
        {
            coolDown3Fire = false;
            coolDown3Bool = false;
            // With coolDown3 = 500, the body moves at 15 for the next 201 steps, until the
            // countdown reaches 299 and the check above resets it.
            moveSpeed = 15f;
        }
        if (coolDown4Fire)
        {
            coolDown4Fire = false;
            coolDown4Bool = false;
            CharDirector.placeholder4(1, orgin.position, orgin, orgin.up);
        }
        // The timer runs only while invulnerable. At 0 it ends invulnerability, reloads 200 and
        // sets speed to 5, overriding any ability speed still active.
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
    /// Hits during invulnerability change nothing. Otherwise health drops by one, speed is set to
    /// 10, and the opponent is made invulnerable too, so neither can be hit again until its own
    /// timer runs out.
    /// </summary>
    public void TakeDamage()
    {
        if(!invul)
        {
            health--;
            moveSpeed = 10f;
            InvulnOn();
            opp.InvulnOn();
        }
    }

    public void InvulnOn()
    {
        invul = true;
    }
}
