using UnityEngine;

public class EnemyHitAnim : MonoBehaviour
{
    float timer;
    public float duration;
    Color c;
    SpriteRenderer spriteRender;
    // Start is called before the first frame update
    void Start()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        c = spriteRender.color;

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer <= duration)
        {
            // Alpha falls linearly to 0 over duration; the scale grows a little more each frame
            // before the object removes itself.
            spriteRender.color = new Color(c.r, c.g, c.b, 1 - timer *(1/duration));
            transform.localScale = transform.localScale * (1 + timer * 0.01f);
        }
        else Destroy(gameObject);
    }
    
}
