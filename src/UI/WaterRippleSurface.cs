/*
 * Spawns a short-lived ripple and a splash sound wherever any collider enters this trigger.
 */
using Assets.Core.Extensions;
using Assets.Scripts.Sounds;
using Assets.Scripts.utils;
using UnityEngine;

namespace Assets.Scripts.UI
{
	[RequireComponent(typeof(Collider))]
	public class WaterRippleSurface : MonoBehaviour
	{
		public WaterRingAnimation WaterRipplePrefab;
		public AudioClip Splash;

		private void OnTriggerEnter(Collider other)
		{
			var ripple = Instantiate(WaterRipplePrefab);
			Destroy(ripple.gameObject, 1); // its ring has grown and faded by then
			var pos = other.transform.position;
			// The ripple takes the entrant's x and z but this surface's own height, raised by
			// 0.01.
			ripple.transform.SetX(pos.x);
			ripple.transform.SetY(transform.position.y+0.01f);
			ripple.transform.SetZ(pos.z);

			// Plays at the ripple's final position through the effects mixer group.
			Utils.PlayClipAtPoint(Splash, ripple.transform.position, 1, SoundManager.Instance.EffectsGroup);
		}
	}
}
