/*
 * Chases the Player-tagged object once it comes within 4 units, looping its sound and tinting
 * white while moving. CollisionHandling starts DamageTaken, which sets damageTaken and pushes the
 * enemy horizontally for half a second. During that time Update stops movement and sound and tints
 * it red. Touching the player removes 1 health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float moveSpeed;
    public float knockBack;

    public float damage;
    Rigidbody2D rigidbody;
    public GameObject player;
    public bool damageTaken;
    public GameObject hitEffect;
    private bool fightStarted;
    float realMoveSpeed;
    // Start is called before the first frame update
    void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        
    }

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        realMoveSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // fightStarted is never reset, so once triggered the chase continues at any distance.
        if (Vector3.Distance(player.transform.position, transform.position) < 4)
        {
            fightStarted = true;
        }
        if (fightStarted )
        {
            realMoveSpeed = moveSpeed;

        }else realMoveSpeed = 0;
            if (damageTaken == false)
            {
                if(!GetComponent<AudioSource>().isPlaying)GetComponent<AudioSource>().Play();

                // E.g. moveSpeed 3 and a 0.02 s frame move the enemy 0.06 units toward the player.
                transform.position += (player.transform.position - transform.position).normalized * (realMoveSpeed * Time.deltaTime);
                GetComponent<SpriteRenderer>().color = Color.white;
            }
            else
            {
                if (GetComponent<AudioSource>().isPlaying) GetComponent<AudioSource>().Stop();
                GetComponent<SpriteRenderer>().color = Color.red;
            }
    }

    public IEnumerator DamageTaken(Vector3 dir)
    {
        float timer = 0;
        damageTaken = true;
        while (timer < 0.5f)
        {
            timer += Time.deltaTime;
            // Only the sign of dir.x matters; e.g. a knockBack of 4 over 0.5 s pushes about 2
            // units.
            transform.position += new Vector3(dir.x, 0, 0).normalized * knockBack * Time.deltaTime;
            yield return null;
        }
        damageTaken = false;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag== "Player")
        {
            collision.gameObject.GetComponent<Health>().DecreaseHealth(1);
        }
    }

    public void HitEffect()
    {
        Instantiate(hitEffect, transform.position, Quaternion.identity);
    }
}
