/*
 * Swaps the sprite as iceLevel falls past half of its Start value. Once the level goes below zero,
 * it destroys the ice. A floaty block always spawns the melting prefab; any other block spawns it
 * only when ground lies within 1.3 units below.
 */
using UnityEngine;

public class Ice : MonoBehaviour
{
    public Sprite fullIce;
    public Sprite halfIce;
    public float iceLevel;
    private float startLevel;
    public GameObject metlingIce;
    SpriteRenderer sp;
    public LayerMask groundMask;
    public bool floaty;
    private void Start()
    {
        
        startLevel=iceLevel;
        sp = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Example: starting at 10, levels above 5 show fullIce and levels from 5 down to just
        // above 0 show halfIce. A level of exactly 0 matches no branch and leaves the sprite as it
        // is.
        if(iceLevel>startLevel/2)
        {
            sp.sprite = fullIce;
        }
        else if(iceLevel <= startLevel / 2 && iceLevel > 0)
        {
            sp.sprite = halfIce;
        }
        else if(iceLevel < 0)
        {
            if (floaty)
            {
                Instantiate(metlingIce, transform.position,Quaternion.identity);
                Destroy(gameObject);
            }

            else
            {
                RaycastHit2D rayGround = Physics2D.Raycast(transform.position, Vector3.down, 1.3f, groundMask);
                if (rayGround.collider != null)
                {
                    Destroy(gameObject);
                    Instantiate(metlingIce, transform.position, Quaternion.identity);
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
            }
            
        }
    }
}
