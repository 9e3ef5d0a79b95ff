/*
 * Fades a black cover over the screen and then either loads a scene or runs a caller's action.
 * LoadScene shows the loader, makes the cover catch UI raycasts and tweens its alpha from 0 to 1
 * over half a second. When the fade completes, it runs any pending action and, for a real load,
 * hands the scene name to AsyncSceneLoader, optionally after an interstitial. ActivateLoader
 * reuses the same fade after clearing the loading flag.
 */
using eSavca.Utils.Singletons;
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Класс погрузчика сцены.
/// </summary>
public class MySceneLoader : SingletonMonoBehaviour<MySceneLoader>
{
    #region Unity Fields
    [SerializeField]
    private GameObject _loaderViewer = null;
    [SerializeField]
    private Image _darkCover = null;
    [SerializeField]
    private GameObject _blockerCollider = null;
    #endregion

    private Action _actionToPerform = null;
    /// <summary>
    /// LoadScene reads this flag and then resets it. ActivateLoader sets it to false, so the next
    /// fade runs only the pending action.
    /// </summary>
    private bool _sceneLoading = true;

    private void Start()
    {
        _loaderViewer.SetActive(false);
        if (_blockerCollider != null)
            _blockerCollider.SetActive(false);
        _darkCover.color = Color.clear;
        _darkCover.raycastTarget = false;
    }

    /// <param name="continueAction">Действие, которое будет выполнено после того как на экране появится плашка-затемнение</param>  
    public void ActivateLoader(Action continueAction)
    {
        _sceneLoading = false;
        _actionToPerform = continueAction;
        // The empty name is never used, because the false flag stops the completion callback
        // before it reaches the scene load.
        LoadScene(String.Empty);
    }

    public void LoadScene(string sceneName, bool showInterstitial = false)
    {
        // The flag is copied before it is reset to true, so this fade acts on what the caller
        // asked for while any later call defaults to loading again.
        bool sceneLoading = _sceneLoading;
        _sceneLoading = true;
        _loaderViewer.SetActive(true);
        _darkCover.raycastTarget = true;
        if (_blockerCollider != null)
            _blockerCollider.SetActive(false);

        Color coverColor = Color.black;

        iTween.ValueTo(gameObject,
            iTween.Hash("from", 0f,
                        "to", 1f,
                        "time", 0.5f,
                        "onupdate", (Action<object>)((val) => { coverColor.a = (float)val; _darkCover.color = coverColor; }),
                        "oncomplete", (Action<object>)((val) =>
                        {
                            // The pending action runs before any scene load and is then cleared,
                            // so a later fade does not repeat it.
                            if (_actionToPerform != null)
                            {
                                _actionToPerform();
                                _actionToPerform = null;
                            }
                            if (sceneLoading)
                            {
                                Action onContinueAction = () =>
                                {
                                    SingletonEMonoBehaviour<AsyncSceneLoader>.Instance.LoadScene(sceneName);
                                };
                                if (showInterstitial)
                                {
                                    var isShow = SingletonEMonoBehaviour<AppodealCtrl>.Instance.ShowInterstitial();
                                    // When ShowInterstitial returns false, it is called once more
                                    // inside Utils.SecondsMethod with 3f, and the scene load
                                    // follows whatever that second call returns.
                                    if (isShow)
                                    {
                                        onContinueAction();
                                    }
                                    else
                                    {
                                        StartCoroutine(Utils.Utils.SecondsMethod(3f, () =>
                                        {
                                            SingletonEMonoBehaviour<AppodealCtrl>.Instance.ShowInterstitial();
                                            onContinueAction();
                                        }));
                                    }
                                }
                                else
                                {
                                    onContinueAction();
                                }
                            }

                        })));
    }
}
