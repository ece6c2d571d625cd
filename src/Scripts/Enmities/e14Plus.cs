/*
 * Keeps every slot of objs filled by respawning obj at this position one second after the slot's
 * object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class e14Plus : MonoBehaviour
{
    public GameObject[] objs;
    public GameObject obj;
    bool IsCreate;
    int CurrentCreate;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < objs.Length; i++)
        {
            if(objs[i] == null && !IsCreate)
            {
                CurrentCreate = i;
                // Create sets IsCreate before its first yield, so later empty slots wait their
                // turn and only one respawn is pending at a time.
                StartCoroutine(Create());
            }
        }
    }
    IEnumerator Create()
    {
        IsCreate = true;
        yield return new WaitForSeconds(1);
        IsCreate = false;
        objs[CurrentCreate] = Instantiate(obj, transform.position, 
            obj.transform.rotation) as GameObject;
           
    }

}
