/*
 * Shows a rewarded video when the scene starts and loads the main scene once the ad controller
 * reports the reward ended, whether or not the video finished.
 */
using eSavca.Observer;
using System;
using UnityEngine;

public class RewardVideoScene : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        AppodealCtrl.Instance.ShowRewardedVideo();
    }
    void OnEnable()
    {
        // OnEnable runs before Start, so the listener is attached before the video is requested.
        AppodealCtrl.Instance.AddEventListener(OnEventHandler);
    }

    void OnDisable()
    {
        AppodealCtrl.Instance.RemoveEventListener(OnEventHandler);
    }

    private void OnEventHandler(object sender, ERespond e)
    {
        DispatchedType Type = (DispatchedType)e.EnumType;
        switch (Type)
        {
            case DispatchedType.Appodeal_RewardEnd:
              UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scenes/Main");
                break;

        }
    }
}
