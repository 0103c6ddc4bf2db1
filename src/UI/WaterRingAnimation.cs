/*
 * Grows a ring from zero to full scale over one second, starting at half alpha and fading out
 * during the last half second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
	public class WaterRingAnimation : MonoBehaviour
	{
		public Image Ring;

		private void Start()
		{
			Ring.transform.localScale = Vector3.zero;
			Ring.transform.DOScale(Vector3.one, 1).SetEase(Ease.Linear);
			Ring.color = Ring.color.SetAlpha(.5f);
			Ring.DOFade(0f, .5f).SetDelay(.5f).SetEase(Ease.OutCubic);
		}
	}
}
