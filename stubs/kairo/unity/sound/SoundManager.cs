// Stand-in for the engine's sound device: it takes the sound effects and plays nothing.
namespace kairo.unity.sound
{
	public static class SoundManager
	{
		public static void PlaySe(int se)
		{
		}
	}
}
