/*
 * Sets up a character's per-level stats in Awake from the star value Library.StartPlayer returns
 * for the parent's name. The steps run in a fixed order: derive the name, rescale Dames1 and
 * Dames2 in place, set Library.lucky, then spawn a star icon. The later steps depend on
 * NameCharacter being set first.
 */
using UnityEngine;

public class ConfigLevel : MonoBehaviour {
    public Vector2[] FixPosEffect1;
    public Vector2[] FixPosEffect2;
    public float[] SpeedKills1;
    public float[] SpeedKills2;
    public int[] SkillPowers1;
    public int[] SkillPowers2;
    public int[] Dames1;
    public int[] Dames2;
    public float[] Distances1;
    public float[] Distances2;
    public bool[] singles1;
    public bool[] singles2;
    public GameObject effect_skill_3_1;
    public GameObject effect_skill_3_2;

    public GameObject effect_skill_5_1;
    public GameObject effect_skill_5_2;
    public GameObject effect_skill_6_1;
    public GameObject effect_skill_6_2;
    public GameObject effect_skill_7_1;
    public GameObject effect_skill_7_2;

    public AudioClip[] Acs1;
    public AudioClip[] Acs2;

    public GameObject Shadow1;
    public GameObject Shadow2;

    public bool FixDirection1;
    public bool FixDirection2;


    public Sprite[] ImageStars;
    public GameObject Star;
    string NameCharacter;

    void Awake() {
        // Needs a parent object. Removing the "(Clone)" suffix that Instantiate adds lets a
        // spawned copy look up the same key as its prefab.
        NameCharacter = transform.parent.name.Replace("(Clone)", string.Empty);
        GetConfigStar();
        GetLucky();
        IntStar();
    }

    void GetConfigStar() {
        for (int i = 0; i < Dames1.Length; i++) {
            // The factor is 70 plus 10 per star, divided by 100. For example, at 3 stars a damage
            // of 50 stays 50, and at 1 star it becomes 50 * 0.8 = 40. The int cast drops any
            // fraction.
            int Plus = (int)((Dames1[i] / 100f) * (70 + (Library.StartPlayer(NameCharacter, 0) * 10)));
            // The inspector array is overwritten, so running this twice on one instance would
            // scale the values twice.
            Dames1[i] = Plus;
        }

        for (int i = 0; i < Dames2.Length; i++) {
            int Plus = (int)((Dames2[i] / 100f) * (70 + (Library.StartPlayer(NameCharacter, 0) * 10)));
            Dames2[i] = Plus;
        }
    }

    void GetLucky() {
        // A star value of 1 gives lucky 10, and 5 gives 6.
        Library.lucky = 11 - Library.StartPlayer(NameCharacter, 0);
    }

    void IntStar() {
        if (Star != null) {
            // The icon sits 1.2 units above the character and is parented to it, so it moves with
            // it.
            GameObject prefabs = Instantiate(Star, new Vector2(transform.position.x, transform.position.y + 1.2f), Star.transform.rotation) as GameObject;
            // Star values are treated as 1-based here. A value of 0, or one larger than
            // ImageStars.Length, throws IndexOutOfRangeException.
            prefabs.GetComponent<SpriteRenderer>().sprite = ImageStars[Library.StartPlayer(NameCharacter, 0) - 1];
            prefabs.transform.SetParent(transform);
        }
    }
}
