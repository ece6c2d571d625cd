/*
 * Drops falling bombs while the player's X lies over the ground object's span. Each volley spawns
 * one boom at height PosY directly above the player and two at random X positions across the span.
 * All three get gravity 10 and AutoDead set, and a 0.7-second pause follows before the next
 * volley.
 */
using UnityEngine;
using System.Collections;
public class Enmity16 : MonoBehaviour {

    GameObject Player;
    public Transform ground;
    public GameObject boom;
    public float PosY = 6;
    bool IsCreate;
    private void Start() {
        Player = GameObject.Find("Player");
    }

    float sizeX;
    float startX;
    private void Update() {
        bool IsPLAYERINGROUND = CalculaterPos();
        if (IsPLAYERINGROUND && !IsCreate) {
            IsCreate = true;
            StartCoroutine(CreateBoom(new Vector2(Player.transform.position.x, PosY)));
        }
    }

    IEnumerator CreateBoom(Vector2 SnapPosition) {
        GameObject obj = Instantiate(boom, SnapPosition, boom.transform.rotation) as GameObject;
        obj.GetComponent<Rigidbody2D>().gravityScale = 10f;
        obj.GetComponent<Enmity5>().AutoDead = true;
        // With ground at x 10 and a width of 20, the two random drops land between 10 and 30.
        for (int i = 0; i < 2; i++) {
            float RdPosX = Random.Range(startX, startX + sizeX);
            obj = Instantiate(boom, new Vector2(RdPosX, PosY), boom.transform.rotation) as GameObject;
            obj.GetComponent<Rigidbody2D>().gravityScale = 10f;
            obj.GetComponent<Enmity5>().AutoDead = true;
        }

        yield return new WaitForSeconds(0.7f);
        IsCreate = false;
    }
    /// <summary>
    /// Treats ground.position.x as the left edge and the collider width as the span. The upper
    /// bound is exclusive, so a player at exactly startX + sizeX counts as outside. Both values are
    /// refreshed only while Player exists.
    /// </summary>
    private bool CalculaterPos() {
        if (Player != null) {
            sizeX = ground.GetComponent<BoxCollider2D>().bounds.size.x;
            startX = ground.position.x;
            float playerX = Player.transform.position.x;
            if (startX <= playerX && playerX < startX + sizeX) {
                return true;
            }
        }
        return false;
    }
}
