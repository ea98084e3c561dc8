/*
 * A follow camera for a target. Each physics step it blends toward an offset behind and above the
 * target and turns to look at it. When the target is gone, it keeps drifting slowly toward the
 * last computed positions.
 */
using UnityEngine;

public class FlyCarCamera : MonoBehaviour
{
    public GameObject target;
    public static Vector3 distance = new Vector3(0,2f,-5.5f);
    Vector3 toPos;
    Vector3 toPosX;

    public static float distanceDamp = 0.7f;
    public Vector3 velocity = Vector3.one;

    void FixedUpdate()
    {
        if (target == null)
        {
            // With the default damp, this moves 0.7 × 0.01 = 0.007 of the remaining gap each step.
            transform.position = Vector3.Lerp(transform.position, toPos, distanceDamp * 0.01f);
            transform.position = Vector3.Lerp(transform.position, toPosX, distanceDamp * 0.01f);

        }
        else
        {
            // Keeps the camera's x and places it 2 above and 5.5 behind the target. The x axis is
            // handled by toPosX.
            toPos = new Vector3(transform.position.x, target.transform.position.y,target.transform.position.z) + distance;
            toPosX = new Vector3(target.transform.position.x + distance.x, transform.position.y, transform.position.z);

            // With the default damp, the camera closes 0.21 of the gap on y/z and 0.105 on x each
            // step.
            transform.position = Vector3.Lerp(transform.position, toPos, distanceDamp * 0.3f);
            transform.position = Vector3.Lerp(transform.position, toPosX, distanceDamp * 0.15f);


            // Aims from a point 2.3 below the camera, so the view tilts further downward than a
            // direct look at the target would.
            Vector3 lookDir = target.transform.position - new Vector3(transform.position.x, transform.position.y - 2.3f, transform.position.z);
            Quaternion rotation = Quaternion.LookRotation(lookDir);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 3f);
        }



    }



}
