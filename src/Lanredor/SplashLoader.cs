/*
 * Starts loading the scene with build index 1 in the background and holds activation until
 * LoadNextScene releases it, once loading has nearly finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Lanredor
{
public class SplashLoader : MonoBehaviour
{
    private AsyncOperation asyncOperation;
    
	void Start ()
	{
		if(GeneralSettings.Instance)
		{
			Destroy(GeneralSettings.Instance.gameObject);
		}
        
	    asyncOperation = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
        asyncOperation.allowSceneActivation = false;
	}

    public void LoadNextScene()
    {
        StartCoroutine(LoadNextSceneCoroutine());
    }

    private IEnumerator LoadNextSceneCoroutine()
    {
        // While activation is held, Unity stops progress at 0.9, so 0.89 marks loading as done.
        while (asyncOperation.progress < 0.89f)
        {
            yield return null;
        }

        asyncOperation.allowSceneActivation = true;
    }
}
}
