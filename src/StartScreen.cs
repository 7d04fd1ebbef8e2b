/*
 * On any key press, hides the first image if it is showing. Otherwise, when the second image is
 * showing, it loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
    [SerializeField] private Image _image1;
    [SerializeField] private Image _image2;

    // Update is called once per frame
    void Update()
    {
        

        if(Input.anyKeyDown)
        {
            if(_image1.isActiveAndEnabled)
            {
                _image1.gameObject.SetActive(false);
            }
            else if(_image2.isActiveAndEnabled)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
    }
}
