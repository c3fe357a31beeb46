namespace Talvivik.Analytics
{
	/// <summary>
	/// The user's gender for SetGender; each value fits the signed byte that setGender(B) takes.
	/// </summary>
	public enum Gender
	{
		Unknown = 0,
		Male = 1,
		Female = 2,
	}
}
