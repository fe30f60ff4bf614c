// Stands in for the ClockStone Audio Toolkit's AudioController and AudioObject: nothing is heard; a play prints
// its audio id, and the current music is kept as an AudioObject until other music replaces it.
using UnityEngine;

public static class AudioController
{
	static AudioObject music;

	// A sound effect's object lives until the end of the frame.
	public static AudioObject Play(string audioID)
	{
		System.Console.WriteLine("[Audio] " + audioID);
		var a = AudioObject.Create(audioID);
		Object.Destroy(a.gameObject);
		return a;
	}

	public static AudioObject PlayMusic(string audioID, float volume, float delay)
	{
		System.Console.WriteLine("[Music] " + audioID);
		if (music != null) Object.Destroy(music.gameObject);
		music = AudioObject.Create(audioID);
		Object.DontDestroyOnLoad(music.gameObject);
		return music;
	}

	public static AudioObject GetCurrentMusic() { return music; }
}

public class AudioObject : MonoBehaviour
{
	public string audioID { get; private set; }

	internal static AudioObject Create(string id)
	{
		var a = new GameObject("AudioObject " + id).AddComponent<AudioObject>();
		a.audioID = id;
		return a;
	}
}
