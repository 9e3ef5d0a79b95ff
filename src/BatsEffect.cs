using UnityEngine;

/// <summary>
/// Emits for half a second after spawning, detached to the scene root so it stays put.
/// </summary>
public class BatsEffect : MonoBehaviour
{

    void Start()
    {
        var psEms = GetComponent<ParticleSystem>().emission;
        psEms.enabled = true;
        transform.SetParent(null);
        StartCoroutine(Utils.Utils.SecondsMethod(.5f, () => { psEms.enabled = false; }));
    }
    
}
