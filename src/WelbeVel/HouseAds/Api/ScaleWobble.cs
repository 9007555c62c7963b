/*
 * Each frame sets every scale axis to startScale plus pulseScale × cos(unscaledTime × speed),
 * swinging between startScale ± pulseScale every 2π/speed seconds, even when time is paused.
 */
using UnityEngine;

namespace WelbeVel.HouseAds.Api
{
	public class ScaleWobble : MonoBehaviour 
	{
		public float pulseScale;
		public Vector3 startScale;
		public float speed = 1;

		private void Update()
		{
			Vector3 newPulse = Vector3.one;
			newPulse.x = startScale.x + (float)(System.Math.Cos(Time.unscaledTime * speed) * pulseScale);
			newPulse.y = startScale.y + (float)(System.Math.Cos(Time.unscaledTime * speed) * pulseScale);
			newPulse.z = startScale.z + (float)(System.Math.Cos(Time.unscaledTime * speed) * pulseScale);

			transform.localScale = newPulse;
		}
	}
}
