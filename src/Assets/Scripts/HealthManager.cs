/*
 * Keeps health between 0 and totalHealth and shows it as the x scale of the "Life" image.
 * MinusHealth also spawns a damage effect and knocks the body back. The first time health reads
 * zero, UpdataUI plays a sound once and stops any looping sound and the current attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour {
	public int totalHealth = 1000;
	public int currentHealth = 1000;
	public GameObject minusHealth;
	private Rigidbody2D rig;
	public Image lifeBar;
	public bool dead;
	public bool IsPlayingSound;
	private SoundEffects sf;
	private SoundPlayer sp;
	private Controller ctl;
	public bool lockHealth;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		sf = GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ();
		sp = GetComponent<SoundPlayer> ();
		ctl = GetComponent<Controller> ();
		lifeBar = GameObject.Find ("Life").GetComponent<Image> ();
	}
	
	public void MinusHealth(int Minus,float Derection,Vector2 fix,float speed = 5.0f,GameObject obj = null,bool IntEffect = true){
		// While lockHealth is set, health stays the same, but the effect and the knockback still
		// happen.
		if(!lockHealth){
			currentHealth -= Minus;
		}
		
		if(obj == null){
			obj = minusHealth;
		}

		if(IntEffect) {

			Instantiate (obj, new Vector2(transform.position.x + fix.x,transform.position.y+fix.y), transform.rotation);
		}

		// Knockback sets x velocity to speed times Derection, so 5 and -1 give -5, unless the
		// Controller has LockX set.
		if(!GetComponent<Controller>().LockX){
			rig.velocity = new Vector2 (speed * Derection, 0);
		}
		
		if(currentHealth <= 0){
			dead = true;
			currentHealth = 0;
		}
		UpdataUI ();
	}

	public void PlusHealth(int PlusHP){
		currentHealth += PlusHP;
		
		if(currentHealth > totalHealth){
			currentHealth = totalHealth;
		}
		UpdataUI ();
	}

	public void UpdataUI(){
		// For example, 250 of 1000 gives a bar scale of 0.25.
		float percent = (float)currentHealth / (float)totalHealth;

		// IsPlayingSound makes this block run only once.
		if(percent <= 0 && !IsPlayingSound){
			percent = 0;
			if(sp.IsLoop){
				sp.CloseSound(sp.index);
				ctl.EndAttack();
				ctl.plusPW = false;
			}
			sf.PlaySound(1);
			IsPlayingSound = true;
		}
			
		lifeBar.transform.localScale = new Vector2 (percent, 1);
	}
}
