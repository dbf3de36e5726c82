/*
 * Plays a flipbook animation on a UI Image by swapping its overrideSprite through the sprite
 * array, forward or in reverse, holding each frame for time seconds. The image is visible only
 * while a curl runs. StopPageCurl cancels any running curl and hides the image.
 */
using UnityEngine;
using UnityEngine.UI; 
using System.Collections;

public class PageCurl : MonoBehaviour {

    public Sprite[] sprite;

    public Image spriteRenderer;

    /// <summary>
    /// Seconds each frame stays on screen. With 10 sprites and 0.03, one curl lasts about 0.3 s.
    /// </summary>
    public float time;

	public void FrontPageCurl()
    {
        StartCoroutine(ForwardCurl());
    }

    public void BackPageCurl()
    {
        StartCoroutine(BackwardCurl());
    }
      
    IEnumerator ForwardCurl()
    {
        spriteRenderer.enabled = true;

        for(int i= 0; i < sprite.Length; i++)
        {
            spriteRenderer.overrideSprite = sprite[i];

            yield return new WaitForSeconds(time);
        }

        // The image is hidden only after the last frame's wait, so the final frame is shown for
        // the full interval.
        spriteRenderer.enabled = false;
    }

    IEnumerator BackwardCurl()
    {
        spriteRenderer.enabled = true;

        // Walks the frames from Length-1 down to 0. With an empty array the loop is skipped and
        // the image is enabled and disabled in the same frame.
        for (int i = sprite.Length -1; i >= 0; i--)
        {
            spriteRenderer.overrideSprite = sprite[i];

            yield return new WaitForSeconds(time);
        }

        spriteRenderer.enabled = false;
    }

    public void StopPageCurl()
    {
        // Stops every coroutine started on this component, so a forward or backward curl in
        // progress ends on its current frame.
        StopAllCoroutines();
        spriteRenderer.enabled = false;
    }
}
