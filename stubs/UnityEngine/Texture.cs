// Stand-in for UnityEngine.Texture: an empty base class.
namespace UnityEngine
{
	public class Texture
	{
	}
}
