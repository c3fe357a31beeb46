namespace KpopQuiz.Core.Services
{
	public interface ISoundManager
	{
		/// 0 to 100.
		int Volume { get; set; }
		void LoadSound (string name);
		/// False when the sound is not loaded.
		bool PlaySound (string name);
		void ClearAllSounds ();
	}
}
