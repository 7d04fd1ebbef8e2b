/*
 * Reloads the scene at build index 0 two seconds after this object's Health reports depletion. The
 * wait runs as a coroutine on this component, so it ends if the object is deactivated or destroyed
 * first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRestart : MonoBehaviour
{
    // Start is called before the first frame update
    void OnEnable()
    {
        GetComponent<Health>().OnHealthDepleted += RestartGame;
    }

    private void OnDisable()
    {
        GetComponent<Health>().OnHealthDepleted -= RestartGame;
    }

    private void RestartGame()
    {
        StartCoroutine(RestartCoroutine());
    }

    internal static IEnumerator RestartCoroutine()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene(0);
    }
}
