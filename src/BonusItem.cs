/*
 * A spinning bonus pickup. When an object tagged "Player" enters its trigger, it turns off its
 * collider, plays the "bonus" sound if an AudioManager exists, spawns an effect that is removed
 * after 2 seconds, adds 25 to FlyingCarV2.bonusMoney, and destroys itself.
 */
using UnityEngine;

public class BonusItem : MonoBehaviour
{
    public GameObject bonusItemEffect;
    private Vector3 rotation;

    private AudioManager audioManager;
    // Start is called before the first frame update
    void Start()
    {
        audioManager = AudioManager.instance;
        if (audioManager == null)
        {
            Debug.Log("No AudioManager found in the scene");
        }

        // The int overload excludes the upper bound, so each axis turns 0 to 4 degrees per physics
        // step.
        rotation = new Vector3(
          Random.Range(0, 5),
          Random.Range(0, 5),
          Random.Range(0, 5)
          );
    
    
    }
    void FixedUpdate()
    {
        gameObject.transform.Rotate(rotation);
    }
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            // Turned off first because Destroy only takes effect at the end of the frame, and this
            // keeps the pickup from being collected twice.
            GetComponent<Collider>().enabled = false;
            BonusTake(collider.transform);
            Destroy(gameObject);
            Physics.IgnoreCollision(collider, GetComponent<Collider>());

     
        }


    }

    void BonusTake(Transform player)
    {
        // The sound is skipped when no AudioManager was found in Start.
        if (audioManager != null) audioManager.PlaySound("bonus");
        GameObject effect = Instantiate(bonusItemEffect,transform.position,Quaternion.identity);
        Destroy(effect,2f);
        FlyingCarV2.bonusMoney += 25;

    }

}
