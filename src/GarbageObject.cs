/*
 * Gives a spawned debris piece a random size of 1 to 2.5 per axis and a constant spin, and
 * destroys it once it is far from the player's vehicle.
 */
using UnityEngine;

public class GarbageObject : MonoBehaviour
{
    private Transform player;

    private float checkingDistance;

    private Vector3 rotation;
    private Vector3 scale;

	// Use this for initialization
	void Start ()
    {
        // Uses the object named "Vehicle"; the cut-off is twice
        // WaySpawner.instantiatedDistanceInstance, read once here.
        player = GameObject.Find("Vehicle").GetComponent<Transform>();

        checkingDistance = WaySpawner.instantiatedDistanceInstance;

        // Integer Random.Range excludes 5, so each axis turns 1 to 4 degrees per physics step.
        rotation = new Vector3(Random.Range(1, 5), Random.Range(1, 5), Random.Range(1, 5));

        scale = new Vector3(Random.Range(1f, 2.5f), Random.Range(1f, 2.5f), Random.Range(1f, 2.5f));

        transform.localScale = scale;
    }

    private void FixedUpdate()
    {
        transform.Rotate(rotation);
    }

    // Update is called once per frame
    void Update ()
    {
		if(Vector3.Distance(player.position, transform.position) >= checkingDistance*2)
        {
            Destroy(gameObject);
        }
	}
}
