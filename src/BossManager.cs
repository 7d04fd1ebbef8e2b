/*
 * Activates the boss object while the player stands inside any of three zones. Each zone is a pair
 * of markers in bossBounds: 0 and 1, 2 and 3, or 4 and 5. The player's x must be strictly between
 * the pair's x positions and y above the first marker's y. Outside all zones the boss is
 * deactivated; SetActive is called every frame.
 */
using UnityEngine;

public class BossManager : MonoBehaviour
{
   
    public GameObject[] bossBounds= new GameObject[6];
    public GameObject boss;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void BossStart()
    {
        boss.gameObject.SetActive(true);
    }

    private void BossStop()
    {
        boss.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (bossBounds[0].transform.position.x < player.transform.position.x && bossBounds[1].transform.position.x > player.transform.position.x
           && player.transform.position.y > bossBounds[0].transform.position.y)
        {
            
            BossStart();
        }
        else if (bossBounds[2].transform.position.x < player.transform.position.x && bossBounds[3].transform.position.x > player.transform.position.x)
        {
            if(player.transform.position.y > bossBounds[2].transform.position.y)
            {
                BossStart();
            }
        }
        else if (bossBounds[4].transform.position.x < player.transform.position.x && bossBounds[5].transform.position.x > player.transform.position.x
          && player.transform.position.y > bossBounds[4].transform.position.y)
        {
            BossStart();
        }
        else
        {
            BossStop();
        }
    }

}
