/*
 * Slides this object along world right by moveDistance and back again. This happens delayTime
 * seconds after a box enters its trigger, but only if that box's tag is enabled by the matching
 * inspector flag. Update drives the outward leg from moveTimer, then hands off to a coroutine for
 * the return leg, which takes the same moveDuration.
 */
using System.Collections;
using UnityEngine;

public class Move : MonoBehaviour
{
    [SerializeField]private float moveDistance = 50f, moveTimer, moveDuration = 1f, delayTime = 5f;
    [SerializeField]private bool largeBox, longBox, smallBox, wideBox;
    private bool isMoving;
    private Vector3 originalPosition;

    private void Start()
    {
        originalPosition = transform.position;
    }

    private void Update()
    {
        if (isMoving)
        {
            moveTimer += Time.deltaTime;
            // With moveDuration 1 and moveTimer 0.5, t is 0.5 and the object sits 25 units out at
            // the default moveDistance of 50; the clamp holds t at 1 once the timer overshoots.
            float t = Mathf.Clamp01(moveTimer / moveDuration);

            transform.position = Vector3.Lerp(originalPosition, originalPosition + Vector3.right * moveDistance, t);

            if (t >= 1f)
            {
                // Clearing isMoving before starting the coroutine keeps Update from starting it
                // again on later frames.
                isMoving = false;
                StartCoroutine(ReturnToOriginalPosition());
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        string boxTag = other.tag;

        if (boxTag == "largeBox" || boxTag == "longBox" || boxTag == "smallBox" || boxTag == "wideBox")
        {
            if (!isMoving && GetBoxState(boxTag))
            {
                Invoke("MoveObject", delayTime);
            }
        }
        else
        {
            Debug.LogWarning("Unhandled tag: " + boxTag);
        }
    }

    private bool GetBoxState(string boxTag)
    {
        switch (boxTag)
        {
            case "largeBox":
                return largeBox;
            case "longBox":
                return longBox;
            case "smallBox":
                return smallBox;
            case "wideBox":
                return wideBox;
            default:
                return false;
        }
    }

    private void MoveObject()
    {
        // Drops the call if a move is already running, as when repeated triggers during the delay
        // queued several invokes.
        if (!isMoving)
        {
            isMoving = true;
            moveTimer = 0f; // Reset the timer when starting to move
        }
    }

    private IEnumerator ReturnToOriginalPosition()
    {
        float elapsedTime = 0f;
        // The return leg starts from the current position, which is the outer target after the
        // outward leg ends.
        Vector3 startPosition = transform.position;
        Vector3 endPosition = originalPosition;

        while (elapsedTime < moveDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / moveDuration);

            transform.position = Vector3.Lerp(startPosition, endPosition, t);

            yield return null;
        }

        moveTimer = 0f; // Reset the timer when returning to the original position
    }
}
