/*
 * On Awake, if Active, spawns the Character prefab at the index from Library.GetCharacter, moves
 * its first child to sp0 and can set IsFly.
 */
using UnityEngine;

public class Config : MonoBehaviour {
    public GameObject[] Character;
    public bool Active;
    public bool IsFly;

    void Awake() {
        if (Active) {
            GameObject prefabs = Character[Library.GetCharacter()];

            prefabs = Instantiate(prefabs, new Vector2(0,0), prefabs.transform.rotation) as GameObject;
            // From here prefabs is the spawned root's first child, so only that child is moved and
            // gets its Controller flagged.
            prefabs = prefabs.transform.GetChild(0).gameObject;
            prefabs.transform.position = GameObject.Find("sp0").transform.position;

            if (IsFly) {
                prefabs.GetComponent<Controller>().IsFly = true;
            }
        }
    }
}
