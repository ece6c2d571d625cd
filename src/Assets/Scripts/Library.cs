/*
 * Holds shared game state: static fields for the level, hearts and checkpoint, and helpers over
 * PlayerPrefs keys for coins, character, owned items, stars and progress.
 */
using UnityEngine;

public static class Library {

	public static int currentLevel = 13;
	public static int lucky = 10;
	public static int heart = 3;
	public static Vector3? SavePosition;

	public static int GetCoins () {
		return PlayerPrefs.GetInt ("Coins");
	}

	/// <summary>
	/// Adds to the saved total rather than replacing it, so a negative amount spends coins, as
	/// Warning does with -price.
	/// </summary>
	public static void SetCoins (int coins) {
		PlayerPrefs.SetInt ("Coins", GetCoins () + coins);
	}

	public static int GetCharacter () {
		return PlayerPrefs.GetInt ("Character");
	}

	public static void SetCharacter (int index) {
		PlayerPrefs.SetInt ("Character", index);
	}

	public static int Getowned (int index) {
		return PlayerPrefs.GetInt ("Owned" + index);
	}

	public static void Setowned (int index) {
		PlayerPrefs.SetInt ("Owned" + index, 1);
	}

	/// <summary>
	/// Reads the count stored under name + " Star", which is 1 if unset, and adds plus. It saves
	/// the result only when plus is nonzero, so plus 0 is a pure read. For example, an unset name
	/// with plus 2 returns 3 and stores 3.
	/// </summary>
	public static int StartPlayer (string name, int plus) {
		int star = PlayerPrefs.GetInt (name + " Star", 1) + plus;
		if (plus != 0) {
			PlayerPrefs.SetInt (name + " Star", star);
		}
		return star;
	}

	public static int GetLevel () {
		return PlayerPrefs.GetInt ("Level", 1);
	}

	public static int GetStar (int level) {
		return PlayerPrefs.GetInt ("Level " + level + " Star");
	}

	public static void RevivalPlayer (GameObject player) {
		heart--;
		if (SavePosition != null) {
			player.transform.position = SavePosition.Value;
		}
	}

	/// <summary>
	/// Parses up to four hex byte pairs after an optional '#', and any missing channel stays 1. For
	/// example, "80" gives (0.502, 1, 1, 1).
	/// </summary>
	public static Color HexColor (string hex) {
		float[] rgba = { 1, 1, 1, 1 };
		hex = hex.TrimStart ('#');
		for (int i = 0; i < 4 && i * 2 + 2 <= hex.Length; i++) {
			rgba[i] = System.Convert.ToInt32 (hex.Substring (i * 2, 2), 16) / 255f;
		}
		return new Color (rgba[0], rgba[1], rgba[2], rgba[3]);
	}

	/// <summary>
	/// Reports whether the flag was already set and then sets it, so a call made before the key
	/// exists returns false.
	/// </summary>
	public static bool IsShare () {
		bool shared = PlayerPrefs.GetInt ("Shared") == 1;
		PlayerPrefs.SetInt ("Shared", 1);
		return shared;
	}
}
