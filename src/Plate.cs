/*
 * Swaps the plate sprite and glass height by the linked glass's waterLevel. Below 7 gives the
 * first look and 7 up to 14 the second. Between 14 and 14.5 nothing changes. Above 14.5, the
 * device is either moved to newPos or, when newPos is zero, the event fires and both device and
 * plate are destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class Plate : MonoBehaviour
{
    public SpriteRenderer sp;
    public Sprite s1;
    public Sprite s3;
    public Sprite s2;
    public GameObject myGlass;
    public GameObject device;
    private GlassWater glassScript;
    public Vector3 newPos;
    // Start is called before the first frame update

    public UnityEvent OnPlateActivation;
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        glassScript = myGlass.GetComponent<GlassWater>();
    }

    // Update is called once per frame
    void Update()
    {
        if(glassScript.waterLevel < 7)
        {
            sp.sprite = s1;
            myGlass.transform.position = transform.position + Vector3.up * 1.9f;
        }
        else if(glassScript.waterLevel >= 3 && glassScript.waterLevel < 14)
        {
            sp.sprite = s2;
            myGlass.transform.position = transform.position + Vector3.up * 1.7f;
        }
        else if(glassScript.waterLevel > 14.5f)
        {
            sp.sprite = s3;
            myGlass.transform.position = transform.position + Vector3.up * 1.2f;
            
            // A zero newPos selects the one-time activation path; any other value relocates the
            // device.
            if (newPos == Vector3.zero)
            {
                OnPlateActivation?.Invoke();

                Destroy(device);
                Destroy(gameObject);
            }
            else
            {
                // Update keeps running at full level, so the device is reset to newPos every
                // frame.
                device.transform.rotation = Quaternion.identity;
                device.transform.position = newPos;
            }
        }
    }
}
