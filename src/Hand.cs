/*
 * Boss hand run by coroutines. BossFight loops every frame; once its timer passes one second with
 * no slam under way, it starts ShadowCoroutine. That shows and widens a shadow for about two
 * seconds, then starts Slam to drop the fingers onto raycast ground. FingersBack reopens the
 * fingers, puts the hand 4 above the player and clears slamming. While not slamming, Update keeps
 * the hand at the player's x at height 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hand : MonoBehaviour
{
    public GameObject[] fingers= new GameObject[4] ;
    public GameObject palm;
    private List<float> yPoses = new List<float>();
    public Vector3[] ogPos;
    public Collider2D[] groundForFingers;
    public LayerMask groundMask;
    public GameObject shadow;
    private bool bossStarted;
    private Vector3 palmOffset;
    private bool slamming;
    private RaycastHit2D rayHit;
    public GameObject cook;
    public bool damage;
    private bool canSlam;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(BossFight());
        shadow.gameObject.SetActive(false);
        for (int i = 0; i < ogPos.Length; i++)
        {
            // Offsets from the palm in world space; ogPos must not be longer than fingers.
            ogPos[i] = fingers[i].transform.position - palm.gameObject.transform.position;
        }
    }

    void Update()
    {
        palmOffset = transform.position - palm.gameObject.transform.position;

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (bossStarted && !slamming)
        {
            transform.position= new Vector3(player.transform.position.x,10,0);
        }


       
        
    }

    
    private IEnumerator BossFight()
    {
        bossStarted = true;
        yield return null;
        float timer= 0f;

        while (true)
        {
            timer+=Time.deltaTime;
           
            // ShadowCoroutine sets slamming before its first yield, so only one shadow sequence
            // starts per cycle.
            if (timer >= 1 && !slamming)
            {
                
                StartCoroutine(ShadowCoroutine());
            }
            // A water hit ends the slam only between 1.5 and 5 seconds; a hit before that stays
            // pending until the window opens.
            if(timer > 1.5f && timer <5f)
            {
                if (damage)
                {
                    damage = false;
                    timer = 0f;
                    FingersBack();
                }
            }
            else if (timer >= 5)
            {
                // At five seconds the fingers reopen anyway and the cycle restarts.
                timer = 0;
                FingersBack();
            }
            yield return null;
        }
       
    }

    private IEnumerator Slam()
    {
        slamming = true;
        yield return null;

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
        yPoses.Sort();
        // Without ground the slam stops here, and slamming stays true until FingersBack.
        if (yPoses.Count == 0) yield break;

        canSlam = true;

        if (canSlam)
        {
            // All four fingers on one collider: the palm sits 0.85 above it, and each finger lands
            // 0.9 above its collider.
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
                // Otherwise the palm sits 1 unit above the lowest distinct ground height.
                palm.transform.position = new Vector3(palm.transform.position.x, yPoses[0] + 1, 0);
            }
        }

        canSlam = false;
    }

    private IEnumerator ShadowCoroutine()
    {
        slamming= true;
        shadow.gameObject.SetActive(true);
        yield return null;
        float timer = 0f;
        Vector3 scale = shadow.transform.localScale;
        SpriteRenderer spriteRender= shadow.GetComponent<SpriteRenderer>();
        Color c = spriteRender.color;
        // The shadow widens 0.5 per second from its starting scale while alpha rises from 0.6
        // toward 0.85.
        while (timer <= 1f)
        {
            timer += Time.deltaTime;
            yield return null;
            shadow.transform.localScale = new Vector3(scale.x + 0.5f * timer, scale.y, scale.z);
            spriteRender.color= new Color(c.r, c.g, c.b, 0.6f + 0.25f * timer);
        }

        // Holds the full shadow until two seconds have passed.
        while (timer > 1f && timer < 2)
        {
            timer += Time.deltaTime;
            yield return null;
        }
        
        if (timer > 2)
        {
            shadow.gameObject.SetActive(false);
            StartCoroutine(Slam());
        }
    }

    private void FingersBack()
    {
        // Fingers are placed from the palm's current position plus the stored offsets; clearing
        // yPoses lets the next Slam gather fresh heights.
        FingersOpen();
       transform.position = GameObject.FindGameObjectWithTag("Player").transform.position + Vector3.up*4;
        yPoses.Clear();
        slamming= false;
    }

    private void FingersOpen()
    {
        for(int i = 0; i < fingers.Length; i++)
        {
            fingers[i].transform.position = palm.gameObject.transform.position + ogPos[i];
        }
        
    }
}
