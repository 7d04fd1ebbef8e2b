using UnityEngine;

public class Cook : MonoBehaviour
{
    public GameObject hand;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (hand.active)
        {
            // The cook follows six units to the right of the hand while the hand is active,
            // keeping its own height.
            transform.position = new Vector3(hand.transform.position.x + 6, transform.position.y, 0);
        }
    }
}
