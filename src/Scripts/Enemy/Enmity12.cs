/*
 * Toggles a skill's child objects and a bridge object for an attack index: 0 hides everything at
 * once, any other index turns the bridge on and reveals the children one by one, 0.02 seconds
 * apart.
 */
using UnityEngine;
using System.Collections;

public class Enmity12 : MonoBehaviour {
    public GameObject skill;
    public GameObject bridge;
    private void Start() {

    }

    public void OnAttack(int index) {
        if (index == 0) {
            StartCoroutine(Fire(false));
            bridge.SetActive(false);
        } else {
            StartCoroutine(Fire(true));
            bridge.SetActive(true);
        }
    }


    IEnumerator Fire(bool Set) {
        for (int i = 0; i < skill.transform.childCount; i++) {
            skill.transform.GetChild(i).gameObject.SetActive(Set);
            if (Set) {
                yield return new WaitForSeconds(0.02f);
            }
        }
    }
}
