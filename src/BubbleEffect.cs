/*
 * Clicking this object spawns the replacement prefab at its position, hides this object and runs a
 * coroutine on it. The coroutine doubles the new bubble's scale, shakes it, fades its sprite to
 * transparent, and then destroys both objects. This object is hidden rather than destroyed or
 * deactivated because the coroutine runs on it and would stop with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleEffect : MonoBehaviour
{
    public GameObject replacementPrefab;
    public float scaleDuration = 1f;

    public float shakeMagnitude = 0.1f;
    public float shakeDuration = 0.5f;

    public float fadeDuration = 0.5f;

    void OnMouseDown()
    {
        // Instantiate the replacement prefab
        GameObject newBubble = Instantiate(replacementPrefab, transform.position, Quaternion.identity);
        // The fade phase needs a SpriteRenderer, so the animation is not started without one.
        if (newBubble.GetComponent<SpriteRenderer>() == null)
        {
            Debug.LogError("The replacement prefab does not have a SpriteRenderer.");
            return;
        }
        
        StartCoroutine(AnimateBubble(newBubble));
        // Hide the old bubble; it is destroyed once the animation has finished
        foreach (Renderer oldRenderer in GetComponentsInChildren<Renderer>()) oldRenderer.enabled = false;
        // Disabling the colliders stops further clicks from spawning more bubbles.
        foreach (Collider2D oldCollider2D in GetComponents<Collider2D>()) oldCollider2D.enabled = false;
        foreach (Collider oldCollider in GetComponents<Collider>()) oldCollider.enabled = false;
    }

    IEnumerator AnimateBubble(GameObject newBubble)
    {
        // Scale phase
        float timeElapsed = 0;
        Vector3 originalScale = newBubble.transform.localScale;
        while (timeElapsed < scaleDuration)
        {
            // With scaleDuration 1, at 0.5 s the scale is 1.5 times the original. The loop exits
            // before t reaches 1, so the last frame stays just under double.
            newBubble.transform.localScale = Vector3.Lerp(originalScale, originalScale * 2, timeElapsed / scaleDuration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // Shake phase
        timeElapsed = 0;
        Vector3 originalPosition = newBubble.transform.position;
        while (timeElapsed < shakeDuration)
        {
            float offsetX = Random.Range(-shakeMagnitude, shakeMagnitude);
            float offsetY = Random.Range(-shakeMagnitude, shakeMagnitude);
            // Each offset is applied to the stored position, so the shake does not drift.
            newBubble.transform.position = originalPosition + new Vector3(offsetX, offsetY, 0);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        // Fade phase

        timeElapsed = 0;
        SpriteRenderer renderer = newBubble.GetComponent<SpriteRenderer>();
        Color originalColor = renderer.color;
        while (timeElapsed < fadeDuration)
        {
            // Only alpha is interpolated.
            renderer.color = Color.Lerp(originalColor, new Color(originalColor.r, originalColor.g, originalColor.b, 0), timeElapsed / fadeDuration);
            timeElapsed += Time.deltaTime;
            yield return null;
        }

        Destroy(newBubble); // Cleanup the new bubble
        Destroy(gameObject); // Destroy the old bubble
    }
}
