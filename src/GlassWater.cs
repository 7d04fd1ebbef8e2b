/*
 * Draws a water column inside a glass from waterLevel. Each frame the column height is a fraction
 * of the distance between the water base and fillEnd. Above level 19, two drops spawn 1.7 units
 * either side of the rim and the level falls back to 15.
 */
using UnityEngine;

public class GlassWater : MonoBehaviour
{
    public GameObject drop;
    public GameObject realWater;
    private float glassDis;
    public GameObject water;
    private float waterDis;
    public float waterLevel;
    private Vector3 waterSc;
   
    public GameObject fillEnd;

    // Start is called before the first frame update
    void Start()
    {
        waterSc = realWater.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        glassDis = Vector3.Distance(fillEnd.transform.position, water.transform.position);
        // E.g. a distance of 5 at level 10 gives 5 × 10 × 0.02 = 1 unit of height, used for both
        // the offset and the y scale.
        waterDis = glassDis * waterLevel*.02f;
        realWater.transform.position = water.transform.position + Vector3.up * (waterDis);
        realWater.transform.localScale = new Vector3(waterSc.x, waterDis, 0);

        if (waterLevel > 19)
        {

            Instantiate(drop, fillEnd.transform.position + Vector3.left * 1.7f, Quaternion.identity);
            Instantiate(drop, fillEnd.transform.position + Vector3.right * 1.7f, Quaternion.identity);
            waterLevel = 15;
        }
    }
    public void IncreaseWater(float amount)
    {
        waterLevel+= amount;
    }
}
