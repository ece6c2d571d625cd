/*
 * Opens the game's store page through a market link when RatingUs is called.
 */
using UnityEngine;

public class Rating : MonoBehaviour {

	public GameObject Upgrade;

	public void RatingUs(){
	
		Application.OpenURL ("market://details?id=com.SelveTo.BattleofSaiyanHeroes");
	}
}
