// Stand-in for UnityEngine.Texture2D: an empty texture (what Image.GetImage returns).
namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
