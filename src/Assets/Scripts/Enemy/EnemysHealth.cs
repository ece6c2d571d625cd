/*
 * Tracks an enemy's health; ChangedHealth applies damage or healing, restarts the hit reaction on
 * WitEnemys, and on the first drop to zero with PlayerKill set plays the death animation and
 * sound, disables colliders and pays coins. The health bar child is rescaled after every change.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnemysHealth : MonoBehaviour {

	public int TotalHealth = 0;
	
	public int CurrentHealth = 0;
	
	public bool PlayerKill = true;

	public bool IsActive = true;
	
	public GameObject coins;
	
	public int MinCoins;

	public int MaxCoins;
	
	public bool IsDead;
	
	private WitEnemys witEmenys;
	
	private Animator ani;
	
	private Transform HealthBar;

	private GameObject Soundeffect;

	private EnemySounds es;

	private Text TCoins;

    void Start()
    {
		witEmenys = GetComponent<WitEnemys>();
		ani = GetComponent<Animator>();
		es = GetComponent<EnemySounds>();
		HealthBar = transform.FindChild("HealthBar").FindChild("Bar");
		TCoins = GameObject.Find("Information").transform.FindChild("TCoins").GetComponent<Text>();
    }
	

	public void ChangedHealth (int value) {

		if (!IsActive) {
			return;
		}
	
		CurrentHealth += value;

		// Only the latest hit coroutine is kept; the previous one is stopped first so reactions
		// don't stack.
		if (CurrentHealth > 0 && value < 0 && witEmenys != null && witEmenys.CurrentAttack == 0) {
			if (witEmenys.waitHit != null) {
				StopCoroutine(witEmenys.waitHit);
			}
			witEmenys.waitHit = StartCoroutine(witEmenys.WaitHit());
		}

		if (CurrentHealth > TotalHealth) {
			CurrentHealth = TotalHealth;


		} else if (CurrentHealth <= 0 && PlayerKill) {

			CurrentHealth = 0;

			if (!IsDead) {
				ani.Play("Dead",-1,float.NegativeInfinity);
				GetComponent<BoxCollider2D>().enabled = false;
				CircleCollider2D cirbox = GetComponent<CircleCollider2D>();

				if (cirbox != null) {
					cirbox.enabled = false;
				}

				if (es != null) {
					es.PlayAudioDead();
				}
				
				PlusCoins();
				
				IsDead = true;
			}

		}
		
		// For example, 30 of 120 gives a bar of 0.25; negative health, possible when PlayerKill is
		// false, shows as 0.
		float scaleBar = (float)CurrentHealth / (float)TotalHealth;

		if (scaleBar < 0) {
			scaleBar = 0;
		}
		
		HealthBar.localScale = new Vector3(scaleBar,1f,1f);
		
	}
	
	
	void PlusCoins () {
		
		if (MaxCoins != 0){
			// The int overload of Random.Range excludes its upper bound, hence the +1 so MaxCoins
			// itself can be paid.
			int i = Random.Range(MinCoins, MaxCoins + 1);
			Library.SetCoins(i);
			TCoins.text = Library.GetCoins().ToString();
		}
		
		if (coins != null) {
			Instantiate(coins, new Vector2(transform.position.x, transform.position.y + 1.0f), coins.transform.rotation);
		}
	}
}
