/*
 * Two button handlers that open external social group pages through Application.OpenURL.
 */
using UnityEngine;

public class VkGroupCall : MonoBehaviour {

    public void CallVK()
    {
        Application.OpenURL("https://vk.com/examplegame");
    }
    public void CallFB()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }
}
