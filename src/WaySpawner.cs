using UnityEngine;

/// <summary>
/// Keeps way segments spawned end to end ahead of the vehicle until it is dead.
/// </summary>
public class WaySpawner : MonoBehaviour
{
    public GameObject[] waySegments;
    public float segmentLength = 100f;
    public float instantiatedDistance = 300f;

    public static float instantiatedDistanceInstance;
    public static bool dead;

    private Transform player;
    private float nextZ;
    private int nextSegment;

    void Awake()
    {
        instantiatedDistanceInstance = instantiatedDistance;
        // A level starts alive; FlyingCarV2 sets this on death.
        dead = false;
    }

    void Start()
    {
        nextZ = transform.position.z;
        player = GameObject.Find("Vehicle").transform;
    }

    void Update()
    {
        // Segments are placed in order, cycling through the list.
        while (!dead && nextZ <= player.position.z + instantiatedDistance)
        {
            Instantiate(waySegments[nextSegment], new Vector3(transform.position.x, transform.position.y, nextZ), Quaternion.identity);
            nextSegment = (nextSegment + 1) % waySegments.Length;
            nextZ += segmentLength;
        }
    }
}
