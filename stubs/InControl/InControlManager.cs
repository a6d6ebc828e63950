// Stand-in for InControl: only the namespace is imported by the game, so one empty type holds it.
namespace InControl
{
	public class InControlManager : UnityEngine.MonoBehaviour
	{
	}
}
