/*
 * Makes a UI element accept a raycast only where the pointer lies inside the 2D collider on the
 * same object, not anywhere in its rectangle.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter {

    private Collider2D myCollider;
    private RectTransform rectTransform;

    void Awake() {
        myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera) {
        Vector3 worldPos = Vector3.zero;
        // This is false when the screen point cannot be projected onto the rectangle's plane.
        bool isValid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPos);

        if (isValid) {
            // The collider is tested only after the projection succeeds.
            isValid = myCollider.OverlapPoint(worldPos);
        }

        return isValid;
    }
}
