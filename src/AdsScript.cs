using UnityEngine;

public class AdsScript : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        // Needs an object named "IntAd" with an IntAd component in the scene, or this line throws.
        GameObject.Find("IntAd").GetComponent<IntAd>().RequestInterstitial();
    }

}
