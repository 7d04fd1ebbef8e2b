using UnityEngine;

public class HandDamage : MonoBehaviour
{
    BetterHand _hand;
    // Start is called before the first frame update
    void Start()
    {
        _hand=GetComponentInParent<BetterHand>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects on the Water layer mark the hand as damaged; the earlier Hand takes it too.
        if(collision.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            if (_hand) _hand.damage= true;
            else GetComponentInParent<Hand>().damage = true;
        }
    }
}
