/*
 * Deals damage and spawns effects for an enemy attack, with facing taken from localScale.x.
 * RayCastDame casts toward the Player layer from the Right child and hurts the player through
 * HealthManager. IntEffectAttack spawns the effect whose IsUsedAttack entry matches
 * WitEnemys.CurrentAttack.
 */
using UnityEngine;

public class EnemyDames : MonoBehaviour {

	public float WaitTimeAttack = 1f;
	
	public int[] RDAttack;
	/// <summary>
	/// Index i here also selects PPlayer[i], FixEffectPositions[i] and EffectAttacks[i], so those
	/// arrays need at least as many entries.
	/// </summary>
	public int[] IsUsedAttack;

	public Vector2[] Distances;

	public Vector2[] FixEffectPositions;

	public GameObject EffectDame;

	public GameObject[] EffectAttacks;

	public bool[] PPlayer;

	private Transform Right;

	private GameObject player;

	private HealthManager hm;

	void Start () {
		Right = transform.FindChild("Right");
		player = GameObject.Find("Player");
		hm = player.GetComponent<HealthManager>();
	}
	
	public void RayCastDame (float Distace,int Dame,bool fix=false) {
		
		RaycastHit2D hit = Physics2D.Raycast(Right.transform.position,Vector2.right * transform.localScale.x,Distace,
		                                     LayerMask.GetMask("Player"));
		
		bool Hit = false;
		
		// A zero hit point counts as a miss. With fix set, the effect goes on the player and
		// damage still applies.
		if (hit.point != Vector2.zero) {
			GameObject effect = Instantiate(EffectDame,hit.point , EffectDame.transform.rotation) as GameObject; 
			effect.transform.localScale = transform.localScale;
			Hit = true;
		} else if (fix) {
			GameObject effect = Instantiate(EffectDame, player.transform.position , EffectDame.transform.rotation) as GameObject;
			effect.transform.localScale = transform.localScale;
			Hit = true;	
		}
		
		if (Hit) {
			hm.MinusHealth(Dame,transform.localScale.x, Vector2.zero, 5f, null, false);
		}
		
		
	}
	
	public void IntEffectAttack () {
		int currentAttacks = GetComponent<WitEnemys>().CurrentAttack;
		
		for (int i = 0 ;i < IsUsedAttack.Length; i ++) {
			if (currentAttacks == IsUsedAttack[i]) {
				Vector2 pos = Right.position;
				if (PPlayer[i]) {
					pos = player.transform.position;
				}
				// The x offset is mirrored by facing. An offset of (2,1) from (10,0) with scale x
				// -1 gives (8,1).
				Vector2 position = new Vector2(pos.x + FixEffectPositions[i].x * transform.localScale.x, pos.y + FixEffectPositions[i].y);
				GameObject effectAttack = Instantiate(EffectAttacks[i],position,EffectAttacks[i].transform.rotation) as GameObject;effectAttack.transform.localScale = transform.localScale;
				EffectAE edae = effectAttack.GetComponent<EffectAE>();
				
				if (edae != null) {
					edae.we = GetComponent<WitEnemys>();
				}
				
				// Only the first matching entry spawns an effect.
				break;
			}
		}
		
	}
	
}
