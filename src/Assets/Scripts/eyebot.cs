/*
 * Drives a bomb that moves at Speed and explodes when its Right probe meets the player or ground,
 * or when eh reports IsDead. If bc is set, each explosion passes a value to bc.ChangedKills: −1
 * for touching the player, 0 for hitting ground and 1 for being killed. While bc is set, the bomb
 * also shows bc's count over TotalKill on its child label, copies bc.IsPlayer into eh.IsActive,
 * and destroys itself once the count equals TotalKill.
 */
using UnityEngine;
using UnityEngine.UI;

public class eyebot : MonoBehaviour
{
    Rigidbody2D rig;

    Animator anim;

    EnemysHealth eh;

    bool Explosion;

    public float Speed = 6;

    public float TimeDestroy = 0.5f;

    public int Minus = 70;

    GameObject player;

    Transform Right;

    public BossPC bc;

    Text text;

    int CurrentCount;

    // Use this for initialization
    void Start ()
    {
        rig = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemysHealth>();
        text = transform.FindChild("info kills").GetChild(0).GetComponent<Text>();
        if (bc != null)
        {
            UpdateInfoKill();
        }

        player = GameObject.Find("Player");
        Right = transform.FindChild("Right");
        // If the bomb has not exploded TimeDestroy seconds after Start, this invoke destroys it.
        Invoke("OnDestroy", TimeDestroy);
    }

    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Player"));
    }

    bool IsGround()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }

    void HandleCount(int value)
    {
        if (bc != null)
        {
            bc.ChangedKills(value);
        }
    }

    void OnExplosion(bool IsPlayer)
    {
        eh.PlayerKill = false;

        Explosion = true;
        anim.Play("Explosion", -1, Mathf.NegativeInfinity);

        // Only a touch on the player deals Minus damage; ground and kill explosions deal none.
        if (player != null && IsPlayer)
        {
            player.GetComponent<HealthManager>().MinusHealth(Minus, transform.localScale.x, new Vector2(0, 0), 5f, null, true);
        }
    }

    void UpdateInfoKill()
    {
        CurrentCount = bc.CountKillEnemys;

        text.text = CurrentCount + "/" + bc.TotalKill;
    }
    
	void Update ()
    {
        // The Explosion flag makes each bomb report and explode only once, whichever trigger comes
        // first.
        if (IsPlayer() && !Explosion)
        {
            HandleCount(-1);
            OnExplosion(true);
        }
        else if (IsGround() && !Explosion)
        {
            HandleCount(0);
            OnExplosion(false);
        }

        if (bc != null)
        {
            // The label is rewritten only when the count changes.
            if (CurrentCount != bc.CountKillEnemys)
            {
                UpdateInfoKill();
            }
            if (bc.CountKillEnemys == bc.TotalKill)
            {
                Destroy(gameObject);
            }
            if (bc.IsPlayer)
            {
                eh.IsActive = true;
            }
            else
            {
                eh.IsActive = false;
            }
        }

        // After the explosion, horizontal motion stops but vertical velocity is kept.
        if (!Explosion)
        {
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
        else
        {
            rig.velocity = new Vector2(0, rig.velocity.y);
        }

        if (eh.IsDead && !Explosion)
        {
            HandleCount(1);
            OnExplosion(false);
        }
    }

    void OnDestroy()
    {
        if (!Explosion)
        {
            Destroy(gameObject);
        }
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
