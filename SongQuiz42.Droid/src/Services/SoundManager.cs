/*
 * Loads named sounds into a five-stream SoundPool, maps each name to its pool id, and scales the 0
 * to 100 Volume to SoundPool's 0 to 1 range.
 */
using System.Collections.Generic;
using Android.App;
using Android.Media;
using KpopQuiz.Core.Services;

namespace SongQuiz42.Droid.Services
{
	/// Plays the game's sounds (Assets/Sounds/NAME.wav) through a SoundPool at the player's volume.
	public class SoundManager : ISoundManager
	{
		SoundPool soundPool = new SoundPool (5, Stream.Music, 0);
		readonly Dictionary<string, int> sounds = new Dictionary<string, int> ();

		public int Volume { get; set; } = 100;

		public void LoadSound (string name)
		{
			// Loading a name again replaces its id in the map.
			sounds [name] = soundPool.Load (Application.Context.Assets.OpenFd ("Sounds/" + name + ".wav"), 1);
		}

		public bool PlaySound (string name)
		{
			int id;
			if (!sounds.TryGetValue (name, out id))
				return false;
			float volume = Volume / 100f;
			soundPool.Play (id, volume, volume, 1, 0, 1f);
			return true;
		}

		public void ClearAllSounds ()
		{
			soundPool.Release ();
			// The released pool is replaced, and its ids are cleared because they belonged only to
			// it.
			soundPool = new SoundPool (5, Stream.Music, 0);
			sounds.Clear ();
		}
	}
}
