/*
 * Loads a scene by name in the background and sends its progress as text on the game event stream.
 * LoadScene starts a coroutine that dispatches one message each frame until the load finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.Utils.Singletons;

public class AsyncSceneLoader : SingletonEMonoBehaviour<AsyncSceneLoader>
{      
   
    /// <summary>
    /// Load scene AsyncMode.
    /// </summary>        
    public virtual void LoadScene(string sceneName)
    {
        StartCoroutine(AsyncLoad(sceneName));
    }

    IEnumerator AsyncLoad(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            // Progress below 0.9 is shown as a rounded percent, so 0.456 gives "Loading: 46%";
            // from 0.9 on, the text is fixed at 100%.
            if (async.progress < 0.9f)
            {
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Loading: " + (async.progress * 100f).ToString("F0") + "%" } });
            }
            else
            {
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Loading: " + 100 + "%" } });
            }

            yield return null;
        }
    }
}
