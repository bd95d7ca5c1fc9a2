// Plain stand-in of the game's ad service: logs where the real one would show an ad.
using UnityEngine;

public class AdsManager : MonoBehaviour {
    public static AdsManager Instance;

    void Awake() => Instance = this;

    public void OnLoading() => Debug.Log("Ad shown while loading");
}
