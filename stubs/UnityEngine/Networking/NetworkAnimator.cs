// Stand-in for UNet's NetworkAnimator: forwards to the Animator it wraps.
namespace UnityEngine.Networking {

	public class NetworkAnimator : NetworkBehaviour {
		[SerializeField]
		Animator m_Animator;

		public Animator animator {
			get { return m_Animator; }
			set { m_Animator = value; }
		}

		public void SetTrigger (int hash) {
			m_Animator.SetTrigger (hash);
		}
	}
}
