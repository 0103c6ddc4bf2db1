/*
 * Spins two rings one full turn about world Y over one second while each fades to 0.8 alpha and
 * back, then destroys the object when RingA's spin completes.
 */
using Assets.Scripts.Entities.Player;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
	public class StunAnimation : MonoBehaviour
	{
		public Image RingA;
		public Image RingB;

		private void Start()
		{
			RingA.transform.DORotate(new Vector3(0, 360, 0), 1, RotateMode.WorldAxisAdd)
				.SetEase(Ease.Linear).SetLoops(1).OnComplete(() =>
				{
					Destroy(gameObject);					
				});
			
			RingB.transform.DORotate(new Vector3(0, 360, 0), 1, RotateMode.WorldAxisAdd)
				.SetEase(Ease.Linear).SetLoops(1);

			RingA.DOFade(0.8f, 0.5f).SetEase(Ease.InCubic).SetLoops(2, LoopType.Yoyo);
			RingB.DOFade(0.8f, 0.5f).SetEase(Ease.OutCubic).SetLoops(2, LoopType.Yoyo);
		}
	}
}
