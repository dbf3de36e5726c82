/*
 * Plays the startup logo animation and then loads the BotSelection scene. Start begins the tweens
 * and schedules the scene change 3.25 seconds later, which is 1.4 seconds after the last tween
 * ends at 1.85 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadPanel : MonoBehaviour {
    public RectTransform belletixLogo;
    public RectTransform triangle;
    public RectTransform glow;
    public RectTransform eIText;

    public void Start() {
        showLogoAnimation();
        LeanTween.delayedCall(3.25f, delegate { //making animation feel like the logo visible for 3 seconds
            SceneManager.LoadScene("BotSelection");
        });
    }

    public void showLogoAnimation() {
        //logo reset
        belletixLogo.anchoredPosition = new Vector2(0, -10);
        // An alpha tween of 0.01 seconds works as an instant hide, so each faded element starts
        // invisible before it fades in.
        LeanTween.alpha(belletixLogo, 0, 0.01f).setEase(LeanTweenType.easeInOutQuad);

        //triangle reset
        triangle.anchoredPosition = new Vector2(70, 30);
        LeanTween.alpha(triangle, 0, 0.01f).setEase(LeanTweenType.easeInOutQuad);

        //glow reset
        glow.anchoredPosition = new Vector2(60, 250);

        //EI tile reset
        eIText.anchoredPosition = new Vector2(0, -60);
        LeanTween.alpha(eIText, 0, 0.01f).setEase(LeanTweenType.easeInOutQuad);


        // The logo fades and rises from 0.75 to 1.75 s. The other tweens start at 0.75 + 0.4 =
        // 1.15 s, and the text finishes last at 1.15 + 0.7 = 1.85 s.
        const float BELLETIX_LOGO_DELAY = 0.75f;
        float animDelay = BELLETIX_LOGO_DELAY;

        //logo anim
        LeanTween.alpha(belletixLogo, 1, 1f).setEase(LeanTweenType.easeInOutQuad).setDelay(animDelay);
        LeanTween.move(belletixLogo, new Vector2(0, 0), 1f).setEase(LeanTweenType.easeInOutQuad).setDelay(animDelay);
        animDelay += 0.4f;

        //glow and triangle anims
        LeanTween.alpha(triangle, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad).setDelay(animDelay);
        // The triangle drops 10 units from its reset position and the glow drops 170, while the
        // text rises 8. The glow is never faded.
        LeanTween.move(triangle, new Vector2(70, 20), 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(animDelay);
        LeanTween.move(glow, new Vector2(60, 80), 0.5f).setEase(LeanTweenType.easeInOutQuad).setDelay(animDelay);

        //EI tile anims
        LeanTween.alpha(eIText, 1, 0.7f).setEase(LeanTweenType.easeOutQuad).setDelay(animDelay);
        LeanTween.move(eIText, new Vector2(0, -52), 0.7f).setEase(LeanTweenType.easeInOutQuad).setDelay(animDelay);
    }
}
