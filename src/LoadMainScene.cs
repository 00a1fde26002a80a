/*
 * Adds the Main scene on top of the current one, makes it the active scene a frame later, then
 * deactivates every root object in it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainScene : MonoBehaviour
{
    GameObject[] mainSceneGameObjects;

    private void Awake()
    {
        SceneManager.LoadScene("Main", LoadSceneMode.Additive);
    }
    IEnumerator Start()
    {
        //the scene asked for in Awake loads in the next frame
        yield return null;
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Main"));

        Scene mainScene = SceneManager.GetActiveScene();

        // Only root objects are returned; deactivating them also hides their children.
        mainSceneGameObjects = mainScene.GetRootGameObjects();

        foreach (GameObject gameObject in mainSceneGameObjects)
        {
            gameObject.SetActive(false);
        }
    }
}
