/*
 * Tracks power from 0 to TotalPower and shows it on two bars: the first fills up to half power and
 * the second covers the rest. Spending power animates the shown value down in steps. Every bar
 * update restarts a wait that runs once ctl.UseAttack is 0 or 4. It then swaps the Animator
 * controller: full power moves to Level2, and half or less returns to Level1. setConfigLevel
 * copies the matching settings from ConfigLevel into the Controller, DamesManager and SoundPlayer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerManager : MonoBehaviour {
	public int TotalPower = 1000;
	public int CurrentPower = 1000;
	private Color defultColor;
	private Color defultColor1;
	private Color MaxColor;
	private Color MaxColor1;
	public Image powerbar;
	public Image powerbar1;
	private Controller ctl;
	private SoundEffects sf;
	public Coroutine closeMaxPower;
	public Coroutine AniMinus;
	private int CurrentDefPower;
	private bool IsAniMinus;
	public RuntimeAnimatorController Level1;
	public RuntimeAnimatorController Level2;
	private Animator anim;
	private int CurrentLevel = 1;
	private Coroutine waitChangedLevel;
	private DamesManager dm;
	private ConfigLevel cl;
	private SoundPlayer sp;
	private HealthManager hm;
	public int[] SkillPower;
	public bool FixRecuperateAnim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		cl = GetComponent<ConfigLevel> ();
		sp = GetComponent<SoundPlayer> ();
		hm = GetComponent<HealthManager> ();
		defultColor = Library.HexColor ("#FFB800FF");
		defultColor1 = Library.HexColor ("#A700FFFF");
		MaxColor = Library.HexColor ("#00BFFFFF");
		MaxColor1 = Library.HexColor ("#FF6900FF");
		powerbar = GameObject.Find ("power").GetComponent<Image> ();
		powerbar1 = GameObject.Find ("power (1)").GetComponent<Image> ();
		ctl = GetComponent<Controller>();
		dm = GetComponent<DamesManager>();
		sf = GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ();
		float percent = ((float)CurrentPower / (float)TotalPower) * 2;
		UpdataUI (percent,true);
	}
	
	/// <summary>
	/// Returns false and changes nothing when there is not enough power. Otherwise, any running
	/// drain animation is stopped, and CurrentDefPower keeps the old value so the bar can animate
	/// from it.
	/// </summary>
	public bool UsePower(int Minus){
		if(CurrentPower >= Minus){
			CurrentDefPower = CurrentPower;
			CurrentPower -= Minus;
			IsAniMinus = false;
			
			if(AniMinus != null){
				StopCoroutine(AniMinus);
			}
			
			IsAniMinus = true;
			AniMinus = StartCoroutine(AniMinusPower());
			return true;
		}
		
		return false;
	}
	
	IEnumerator AniMinusPower(){
		// Each step, every 0.01 seconds, removes a twentieth of the drop, and the last step takes
		// exactly what remains. For example, a drop of 205 uses steps of 10, and after 20 of them
		// the final 5 is taken at once.
		int Value = (CurrentDefPower - CurrentPower)/20;

		while(IsAniMinus){
			yield return new WaitForSeconds(0.01f);
			
			if(CurrentDefPower - CurrentPower >= Value){
				CurrentDefPower -= Value;
			}else{
				CurrentDefPower -= (CurrentDefPower - CurrentPower);
			}

			float percent = ((float)CurrentDefPower/(float)TotalPower) * 2f;
			UpdataUI (percent,false);
			
			if(CurrentDefPower == CurrentPower){
				break;
			}
		}
		IsAniMinus = false;
	}

	public void FxColorBar(bool check){
		
		if (check) {
			powerbar.color = MaxColor;
			powerbar1.color = MaxColor1;
		} else {
			powerbar.color = defultColor;
			powerbar1.color = defultColor1;
		}

	}
	public void PlusPower(int Plus){
		CurrentPower += Plus;
		
		if(CurrentPower > TotalPower){
			CurrentPower = TotalPower;
		}
		
		// Because power is clamped to TotalPower, full power gives exactly 2, the value
		// WaitChagedLevel tests for.
		float percent = ((float)CurrentPower / (float)TotalPower) * 2;
		UpdataUI (percent,true);
	}

	/// <summary>
	/// After 30 seconds, hides the first child, restores ctl.Mdefault, sets PlusDame to 1, resets
	/// the bar colors and doubles entries 4 and 5 of both ConfigLevel arrays. SkillPower points to
	/// one of those same arrays, so it sees the change too.
	/// </summary>
	public IEnumerator CloseMaxPower(){
		yield return new WaitForSeconds (30.0f);
		transform.GetChild (0).gameObject.SetActive (false);
		GetComponent<SpriteRenderer> ().material = ctl.Mdefault;
		ctl.PlusDame = 1;
		FxColorBar (false);
		cl.SkillPowers1[4] = cl.SkillPowers1[4] * 2;
		cl.SkillPowers1[5] = cl.SkillPowers1[5] * 2;
		cl.SkillPowers2[4] = cl.SkillPowers2[4] * 2;
		cl.SkillPowers2[5] = cl.SkillPowers2[5] * 2;
		sf.PlaySound(0);
	}

	/// <summary>
	/// percent runs from 0 to 2. A value of 0.6 fills powerbar to 0.6 and empties powerbar1, while
	/// 1.5 fills powerbar and sets powerbar1 to 0.5. The coroutine is restarted on each call, so
	/// only the latest percent decides the level.
	/// </summary>
	public void UpdataUI(float percent,bool plus){
		
		if(percent <= 1){
			powerbar1.transform.localScale = new Vector2 (0, 1);
			powerbar.transform.localScale = new Vector2 (percent, 1);
		}else{
			powerbar1.transform.localScale = new Vector2 ((percent-1), 1);
			powerbar.transform.localScale = new Vector2 (1, 1);
		}
		
		if(waitChangedLevel != null){
			StopCoroutine(waitChangedLevel);
		}
		waitChangedLevel = StartCoroutine (WaitChagedLevel (percent));
	}
	
	IEnumerator WaitChagedLevel(float percent){
		// Switching waits for attack state 0 or 4. Values between 1 and 2 leave the level
		// unchanged.
		while(ctl.UseAttack != 0 && ctl.UseAttack != 4){
			yield return new WaitForSeconds(0.01f);
		}
		
		if(CurrentLevel != 1 && percent <= 1){
			anim.runtimeAnimatorController = Level1;
			anim.SetInteger ("Attacks",ctl.UseAttack);
			
			// With state 0, the new controller goes straight into the animation that matches
			// ground contact and speed. With state 4 at level 2, a Recuperate clip chosen by
			// FixRecuperateAnim restarts instead.
			if(ctl.UseAttack == 0){
				SetAnimator();
			}
			CurrentLevel = 1;
			setConfigLevel(1);
		}else if(CurrentLevel != 2 && percent == 2){
			anim.runtimeAnimatorController = Level2;
			anim.SetInteger ("Attacks",ctl.UseAttack);
			
			if(ctl.UseAttack == 0){
				SetAnimator();
			}else if(ctl.UseAttack == 4){
				
				if(FixRecuperateAnim){
					anim.Play("Recuperate2",-1,float.NegativeInfinity);
				}else{
					anim.Play("Recuperate",-1,float.NegativeInfinity);
				}
			}
			CurrentLevel = 2;
			setConfigLevel(2);
		}
	}
	
	/// <summary>
	/// Picks Walk, Jump or Idlea from ground contact and speed, and Dead overrides them when the
	/// HealthManager is dead.
	/// </summary>
	void SetAnimator(){
		bool check = ctl.IsGround ();
		anim.SetBool("Ground", check);
		anim.SetFloat ("Speed", Mathf.Abs (ctl.Speed));
		if (ctl.Speed != 0 && check) {
			anim.Play ("Walk", -1, float.NegativeInfinity);
			
		} else if (!check) {
			anim.Play ("Jump", -1, float.NegativeInfinity);
			
		} else if (ctl.Speed == 0 && check) {
			anim.Play ("Idlea", -1, float.NegativeInfinity);
		}
		if (hm.dead) {
			anim.Play ("Dead", -1, float.NegativeInfinity);
		}
	}
	
	void setConfigLevel(int level){

		switch(level){
		case 1:
			ctl.fixPosEffect = cl.FixPosEffect1;
			ctl.SpeedSkill = cl.SpeedKills1;
			SkillPower = cl.SkillPowers1;
			dm.dames = cl.Dames1;
			dm.distances = cl.Distances1;
			dm.single = cl.singles1;
			ctl.Effect_skill_3 = cl.effect_skill_3_1;
			ctl.Effect_skill_5 = cl.effect_skill_5_1;
			ctl.Effect_skill_6 = cl.effect_skill_6_1;
			ctl.Effect_skill_7 = cl.effect_skill_7_1;

			if(cl.Acs2.Length != 0){
				sp.acs = cl.Acs1;
			}

			if(cl.Shadow2 != null){
				ctl.Shadow = cl.Shadow1;
			}

			dm.fixDirection = cl.FixDirection1;
			break;
		case 2:
			ctl.fixPosEffect = cl.FixPosEffect2;
			ctl.SpeedSkill = cl.SpeedKills2;
			SkillPower = cl.SkillPowers2;
			dm.dames = cl.Dames2;
			dm.distances = cl.Distances2;
			dm.single = cl.singles2;
			ctl.Effect_skill_3 = cl.effect_skill_3_2;
			ctl.Effect_skill_5 = cl.effect_skill_5_2;
			ctl.Effect_skill_6 = cl.effect_skill_6_2;
			ctl.Effect_skill_7 = cl.effect_skill_7_2;

			if(cl.Acs2.Length != 0){
				sp.acs = cl.Acs2;
			}

			if(cl.Shadow2 != null){
				ctl.Shadow = cl.Shadow2;
			}

			dm.fixDirection = cl.FixDirection2;
			break;
		}
	}
}
