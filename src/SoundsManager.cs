/*
 * Keeps two static flags, for music and for sounds, both starting on, with one method to toggle
 * each.
 */
using UnityEngine;

public class SoundsManager {
	
	static private bool musics = true;
	
	static public bool Musics {
		set {
			musics = value;
		} get {
			return musics;
		}
	}
	
	static private bool sounds = true;
	
	static public bool Sounds {
		set {
			sounds = value;
		} get {
			return sounds;
		}
	}
	
	static public void SSounds () {
		if (Sounds) {
			Sounds = false;
		} else {
			Sounds = true;
		}
	}
	
	static public void SMusic () {
		if (Musics) {
			Musics = false;
		} else {
			Musics = true;
		}
	}
}
