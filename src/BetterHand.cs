/*
 * Drives a boss hand through a per-frame state machine. Moving follows the player for one second.
 * Waiting lowers the hand while a shadow below it widens and darkens. Slam drops each finger onto
 * ground found by raycast. The hand then rises back through Return, or, after a water hit, through
 * Damage, where it turns red and wobbles before Moving again. One timer is shared by all states
 * and reset on each change; HandDamage sets damage from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class BetterHand : MonoBehaviour
{
    public GameObject player;
    public float upAmount;
    private bool followPlayer;
    /// <summary>
    /// Sign of the wobble rotation in the Damage state, flipped every half second.
    /// </summary>
    private int minus=-1;
    /// <summary>
    /// Four entries are expected, since SlamToGround compares groundForFingers indices 0 to 3.
    /// </summary>
    public  GameObject[] fingers= new GameObject[4];
    public  GameObject palm;
    /// <summary>
    /// Distinct ground heights hit by the finger rays during a slam.
    /// </summary>
    private List<float> yPoses = new List<float>();
    /// <summary>
    /// Finger rest positions, local to the hand.
    /// </summary>
    public  Vector3[] ogPos = new Vector3[4];
    public  Collider2D[] groundForFingers;
    public  LayerMask groundMask;
    public  GameObject shadow;
    public GameObject shadowPrefab;
    private float playerY;
    private bool slamming;
    private float timer;
    public bool damage;
    /// <summary>
    /// Target width of the shadow.
    /// </summary>
    public float sc;
    /// <summary>
    /// Sprites tinted red during Damage and white again when it ends.
    /// </summary>
    public GameObject[] allObjects;

    public enum States{Moving, Slam, Damage, Return, Waiting}
    /// <summary>
    /// Starts at Moving, the enum's first value.
    /// </summary>
    States handStates;

    // Start is called before the first frame update
    void Start()
    {
        player.name = "3d3";
        for (int i = 0; i < fingers.Length; i++)
        {
            // Finger rest positions are stored local to the hand so UpFromGround can lift them
            // back wherever the hand has moved.
            ogPos[i] = fingers[i].transform.localPosition;
        }
    }

    private void Update()
    {
        //questionable, just for debugging
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SlamToGround();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            UpFromGround();
            print("zzzzzzzztheagressivebeeeeez");
        }

        if (handStates == States.Moving)
        {
            // The hand hovers upAmount above the player.
            transform.position = player.transform.position + Vector3.up * upAmount;

            timer += Time.deltaTime;
            
            // After one second of following, the hand jumps 2 units up and begins Waiting.
            if (timer >= 1)
            {
                
                transform.position += Vector3.up * 2;

                handStates = States.Waiting;
                timer = 0;

                // The shadow is created once, 4.5 units below, as a child of the hand.
                if(shadow == null) 
                {  shadow = Instantiate(shadowPrefab, transform.position + -Vector3.up*4.5f,Quaternion.identity, gameObject.transform);
                }
                // Dividing by x sets the width to 1 while keeping proportions, then sc sets the
                // width; e.g. (2,1,1) becomes (1,0.5,0.5), and with sc=3 it becomes (3,1.5,1.5).
                shadow.transform.localScale /= shadow.transform.localScale.x;
                shadow.transform.localScale *= sc;
            }
        }
        else if(handStates == States.Waiting)
        {
            Vector3 scale = shadow.transform.localScale;
            SpriteRenderer spriteRender = shadow.GetComponent<SpriteRenderer>();
            Color c = spriteRender.color;
            timer += Time.deltaTime;
            // During the first second the hand sinks about the 2 units it jumped. Alpha rises from
            // 0.4 toward 0.65, and the width creeps up each frame. From 1 to 1.5 seconds nothing
            // changes, and after that the slam starts.
            if(timer <= 1)
            {
                transform.position -= Vector3.up * 2 * Time.deltaTime;
                shadow.transform.localScale = new Vector3(scale.x + 0.001f * timer, scale.y, scale.z);
                spriteRender.color = new Color(c.r, c.g, c.b,0.4f + 0.25f * timer);
            }
            else if(timer > 1.5f)
            {
                handStates = States.Slam;
                timer = 0;
                SlamToGround();
                // Once destroyed, shadow compares equal to null, so the next Moving cycle
                // instantiates a fresh one.
                Destroy(shadow);
            }
        }

        else if (handStates == States.Slam)
        {
            timer += Time.deltaTime;
            // A slam lasts up to five seconds unless a water hit ends it sooner.
            if(timer >= 5)
            {
                handStates= States.Return;
                timer= 0;
                UpFromGround();
                // The height to rise back to is fixed at lift time from the player's position.
                playerY = player.transform.position.y + upAmount;
                return;
            }
            // damage is set by HandDamage on a water hit and cleared here, so only a new hit sends a
            // later slam to Damage.
            if (damage == true)
            {
                damage = false;
                handStates = States.Damage;
                timer = 0;
                UpFromGround();
                playerY = player.transform.position.y + upAmount;
                transform.rotation = Quaternion.Euler(0,0, 45);
                return;
            }
        }
        else if( handStates == States.Damage)
        {
            timer += Time.deltaTime;
            // minus flips each time the timer passes a multiple of half a second.
            if ((int)(timer * 2) != (int)((timer - Time.deltaTime) * 2)) { minus *= -1; }
            // The palm is aligned with the highest finger.
            palm.transform.position = new Vector3(palm.transform.position.x, highestFingerY(), 0);
            for(int i =0;i < allObjects.Length; i++)
            {
                allObjects[i].GetComponent<SpriteRenderer>().color = Color.red;
            }
            yPoses.Clear();
            // Rises at 0.1 units per second. The timer keeps counting meanwhile, so the 3 and 6
            // second marks are measured from entering Damage, not from reaching the height.
            if (transform.position.y < playerY)
            {
                transform.position += Vector3.up * Time.deltaTime*.1f;
                return;
            }
            else
            {
               transform.position = player.transform.position + Vector3.up * upAmount;
            }

            // Wobbles 0.05 degrees per frame in the direction set by minus.
            if(timer<3) transform.Rotate(0, 0, minus * 0.05f);
            else if(timer > 3 && timer < 6)
            {
                transform.rotation = Quaternion.identity;
            }
            else if(timer > 6)
            {
                for (int i = 0; i < allObjects.Length; i++)
                {
                    allObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
                }
                handStates = States.Moving;
            }
        }
        else if(handStates == States.Return)
        {
            // Same rise as in Damage, but without the tint or wobble.
            palm.transform.position = new Vector3(palm.transform.position.x, highestFingerY(), 0);
            yPoses.Clear();
            if (transform.position.y < playerY)
            {
                transform.position += Vector3.up * Time.deltaTime * .1f;
            }
            else
            {
                handStates = States.Moving;
            }
        }
    }
    /// <summary>
    /// Puts each finger back at its stored local rest position.
    /// </summary>
    private void UpFromGround()
    {
        for (int i = 0; i < fingers.Length; i++)
        {
            fingers[i].transform.localPosition = ogPos[i];
        }

    }

    /// <summary>
    /// Casts a ray 100 units down from each finger on groundMask, storing the collider and its
    /// transform height.
    /// </summary>
    private void SlamToGround()
    {
        for (int i = 0; i < fingers.Length; i++)
        {
            // Raycast to detect ground height
            RaycastHit2D hit = Physics2D.Raycast(fingers[i].transform.position, Vector2.down, 100, groundMask);
            if (hit.collider != null)
            {
                groundForFingers[i] = hit.collider;
                if (!yPoses.Contains(hit.collider.gameObject.transform.position.y))
                {
                    yPoses.Add(hit.collider.gameObject.transform.position.y);
                }
            }
        }
        // After the sort, yPoses[0] is the lowest distinct ground height; if no finger hit
        // anything there is no ground to slam onto.
        yPoses.Sort();
        if (yPoses.Count == 0) return;

        // The palm is placed 1 unit above the lowest ground height.
        palm.transform.position = new Vector3(palm.transform.position.x, yPoses[0] + 1, 0);
        
        // Needs an AudioSource on the same object.
        GetComponent<AudioSource>().Play();
        // When all four fingers hit the same collider, the palm is set 0.85 above that collider
        // instead. Either way, each finger lands 0.9 above its own collider's transform, not above
        // the hit point.
        if (groundForFingers[0] == groundForFingers[1] && groundForFingers[1] == groundForFingers[2] && groundForFingers[2] == groundForFingers[3])
        {
            palm.transform.position = new Vector3(palm.transform.position.x, groundForFingers[0].transform.position.y + .85f, 0);
            for (int i = 0; i < fingers.Length; i++)
            {
                fingers[i].transform.position = new Vector3(fingers[i].transform.position.x, groundForFingers[i].transform.position.y + 0.9f, 0);
            }
            print("samesmaesmae");
        }
         
        else
        {
            for (int i = 0; i < fingers.Length; i++)
            {
                fingers[i].transform.position = new Vector3(fingers[i].transform.position.x, groundForFingers[i].transform.position.y + 0.9f, 0);
            }
        }
        
    }

    /// <summary>
    /// Sorts the finger heights and returns the last one, i.e. the maximum world y.
    /// </summary>
    private float highestFingerY()
    {
        List<float> fingerYPoses= new List<float>();
        for(int i = 0; i < fingers.Length; i++)
        {
            fingerYPoses.Add(fingers[i].transform.position.y);
        }
        fingerYPoses.Sort();
        return fingerYPoses[fingerYPoses.Count - 1];
    }

    /// <summary>
    /// Re-enabling restarts the cycle at Moving and removes any shadow left over.
    /// </summary>
    private void OnEnable()
    {
        handStates = States.Moving;
        if (shadow != null) Destroy(shadow);
    }
}
