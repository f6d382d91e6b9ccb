using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
	// Base of the components that tell when their particle effect is done.
	public class ParticleSystemEvent : MonoBehaviour
	{
		public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

		protected void RaiseParticleSystemDone()
		{
			ParticleSystemDone?.Invoke(this);
		}
	}
}
