using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Visual
{
	// Tells once when its ParticleSystem is done, and removes its object.
	public class ParticleSystemCleaner : ParticleSystemEvent
	{
		void Update()
		{
			if (!GetComponent<ParticleSystem>().IsAlive())
			{
				Destroy(gameObject);
				RaiseParticleSystemDone();
			}
		}
	}
}
