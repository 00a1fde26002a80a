using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainScene : MonoBehaviour
{
    GameObject[] mainSceneGameObjects;

    private void Awake()
    {
        SceneManager.LoadScene("Main", LoadSceneMode.Additive);
    }
    void Start()
    {
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("Main"));

        Scene mainScene = SceneManager.GetActiveScene();

        mainSceneGameObjects = mainScene.GetRootGameObjects();

        foreach (GameObject gameObject in mainSceneGameObjects)
        {
            gameObject.SetActive(false);
        }
    }
}
