/*
 * Colors the switch button red at Start. SwitchMeth turns the button upside down by negating its Y
 * scale, colors it green and destroys the linked device object.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public GameObject switchButton;
    public GameObject device;
    public bool switched =false;

    void Start()
    {
        switchButton.GetComponent<SpriteRenderer>().color= Color.red;
    }
    void Update()
    {
        
    }

    public void SwitchMeth()
    {
        Vector3 scale = switchButton.transform.localScale;
        switchButton.transform.localScale = new Vector3 (scale.x,scale.y*-1, scale.z);
        switchButton.GetComponent<SpriteRenderer>().color = Color.green;
        Destroy(device);
    }

    
}
