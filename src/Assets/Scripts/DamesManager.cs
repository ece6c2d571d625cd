/*
 * Applies the player's attack damage: HandleDames box-casts along the facing for the current
 * attack, and HandleDamageIndex strikes one given collider; both end in HandledMinus. HandledMinus
 * rolls a random percentage of the damage, applies it through the target's health component chosen
 * by tag, and hangs a floating number under the target's health bar.
 */
using UnityEngine;

public class DamesManager : MonoBehaviour {
	public int[] dames;
	public float[] distances;
	public bool[] single;
	public GameObject Attack;
	private Controller ctl;
	private HealthManager hm;
	public GameObject HMText;
	public bool fixDirection;

	// Use this for initialization
	void Start () {
		ctl = GetComponent<Controller>();
		hm = GetComponent<HealthManager>();
	}
	
	public void HandleDames(){
		// CurrentAttack is one-based, so attack 1 reads element 0 of each array.
		int index = ctl.CurrentAttack-1;
		bool fixDirection = false;

		// Only the seventh attack uses the wide, shifted cast, and only when the field is set; the
		// local copy leaves the field unchanged.
		if(this.fixDirection && index == 6){
			fixDirection = true;
		}
		handleAttackDame (distances [index], (int)(dames [index] * ctl.PlusDame), single [index], fixDirection);
	}

	public void HandleDamageIndex(Collider2D other,int index){
		HandledMinus (new RaycastHit2D (), other, (int)(dames [index] * ctl.PlusDame));
	}
	
	void handleAttackDame(float distance,int Minus,bool CastSingle = false,bool fixDirection = false,Collider2D other = null){
		float AddDistance = 0.0f;
		float Y = 0.2f;
		Vector2 position = Attack.transform.position;

		if(fixDirection){
			// Moves the origin behind the player: distance 6 and collider width 1 give 2, so a
			// right-facing player casts from 2 units to its left, with a box 10 units tall.
			AddDistance = distance/2f - GetComponent<BoxCollider2D>().bounds.size.x;
			position = new Vector2(transform.position.x - AddDistance * transform.localScale.x,transform.position.y);
			Y = 10;
		}
		
		RaycastHit2D[] rays = Physics2D.BoxCastAll(position, new Vector2(1,Y), 0, Vector2.right * transform.localScale.x, distance);
		GameObject tempGameObject = null;
		
		foreach(RaycastHit2D ray in rays){
			string RayTag = ray.collider.tag;
			bool Enemy = RayTag.Equals("Enemys");

			if(RayTag.Equals("Enmitys") || RayTag.Equals("Bird") || Enemy){
				bool CheckNull = false;

				// Only the previous matched hit is compared, so consecutive hits on one object
				// deal damage once.
				if(tempGameObject != null && tempGameObject == ray.collider.gameObject){
					CheckNull = true;
				}
				if(!CheckNull)
					HandledMinus(ray,null,Minus);
				
				tempGameObject = ray.collider.gameObject;
				if(CastSingle) break;
			}

		}
	}

	void HandledMinus(RaycastHit2D ray,Collider2D other,int Minus){
		if(Minus == 0) return;
		string HB_Name = "Health Bar";
		float HM_Y = 0.25f;
		Collider2D target = null;
		Vector2 point;

		// HandleDamageIndex passes an empty hit, so the given collider and that collider's
		// position are used instead.
		if(ray.collider != null){
			target = ray.collider;
			point = ray.point;
		}else{
			target = other;
			point = target.transform.position;
		}

		bool Enemy = target.tag.Equals("Enemys");
		int[] Element = HandleNumberMinus(Minus);

		if(Enemy){
			target.GetComponent<EnemysHealth>().ChangedHealth(-Element[1]);
			Instantiate(hm.minusHealth,point,hm.minusHealth.transform.rotation);
			HB_Name = "HealthBar";
			HM_Y = 1f;
		}else{
			target.GetComponent<EnmitysHealth>().MinusHealth(Element[1],new Vector2(point.x + 0.3f*transform.localScale.x,point.y),false);
		}
		
		Transform healthBarT = target.transform.FindChild(HB_Name);
		
		if(healthBarT != null){
			
			GameObject TextMessage = Instantiate(HMText,new Vector3(0,0,0),HMText.transform.rotation) as GameObject;
			TextMessage.transform.SetParent(healthBarT.transform);
			TextMessage.transform.localPosition = new Vector3(0,HM_Y,0);
			TextMessage.transform.localScale = new Vector3(TextMessage.transform.parent.parent.localScale.x*0.01f,0.01f,0.01f);
			HMHandle HH = TextMessage.GetComponent<HMHandle>();
			HH.Minus = Element[1];
			HH.percent = Element[0];
		}
	}

	int[] HandleNumberMinus(int Minus){
		// The integer overload gives 80 to 119; a roll of 0 below Library.lucky raises it to 150
		// to 179. For example, Minus 50 at 150 percent becomes 75.
		float percent = Random.Range(80,120);
		int lucky = Random.Range(0,Library.lucky);

		if(lucky == 0){
			percent = Random.Range(150,180);

		}

		Minus = (int)((Minus/100f) * percent);

		return new int[2]{(int)percent,Minus};
	}
}
