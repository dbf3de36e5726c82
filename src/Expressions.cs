/*
 * Holds the text assets for the robot's expressions (splash, menu, quit, per-story, locked-story
 * and motion clips). They are assigned in the inspector and reached through a lazily found
 * singleton.
 */
using UnityEngine;

public class Expressions : MonoBehaviour {
    public TextAsset spalsh;
    public TextAsset mainMenu;
    public TextAsset quitGame;

    public TextAsset[] storiesSplash;

    public TextAsset summerMadness;
    public TextAsset donkey;
    public TextAsset khichdi;
    public TextAsset midas;
    public TextAsset turtle;
    public TextAsset threeRunner;
    public TextAsset threeSons;
    public TextAsset fox;
    public TextAsset stork;
    public TextAsset work;
    public TextAsset fairy;
    public TextAsset parrot;
    public TextAsset greece;
    public TextAsset wonders;
    public TextAsset hanselGretle;
    public TextAsset jack;
    public TextAsset train;
    public TextAsset wolf;
    public TextAsset halfReward;
    public TextAsset hareTortoise;
    public TextAsset jackalDrum;
    public TextAsset goodVillager;
    public TextAsset wakeUp;
    public TextAsset threeCows;

    public TextAsset lockedStory;

    public TextAsset nullMotion;
    public TextAsset yaw;
    public TextAsset breath;
    public TextAsset stable;


    private static Expressions instance;

    public static Expressions Instance {
        get {
            // On first access the instance is looked up in the scene. If none exists, an empty
            // GameObject named Expressions gets this component, and all its asset fields are then
            // unassigned.
            if(instance == null) {
                instance = FindObjectOfType<Expressions>();
                if(instance == null) {
                    GameObject go = new GameObject("Expressions");
                    instance = go.AddComponent<Expressions>();
                }
            }
            return instance;
        }
    }



    void Start() {
        // This keeps the object holding Instance alive across scene loads. If another Expressions
        // was found first, that one is the object kept.
        DontDestroyOnLoad(Instance);
    }
}
