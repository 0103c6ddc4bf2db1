/*
 * A tower that rises out of the ground, fires a ball and sinks again. Awake prepares the rise
 * tween, and Trigger runs the show, release and hide steps in order on a coroutine.
 */
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Player;
using Assets.Scripts.UI.Components;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
  public class BoulderTowerSmall : MonoBehaviour, IHideShowAnimation
  {
    private HideShowAnimation transition;
    public Controller BallPrefab;
    public Vector3 BallPosition;
    public Vector3 BallSize;

    private void Awake()
    {
      // start below the ground
      transform.localPosition = transform.localPosition.SetY(-10f);

      // The tween raises the tower to local y 0 over 0.4 s and is handed to HideShowAnimation,
      // which Show and Hide use.
      transition = new HideShowAnimation(
        transform.DOLocalMoveY(0, 0.4f)
          .SetEase(Ease.OutCubic));
    }

    public void Show(bool animate)
    {
      transition.Show(animate);
    }

    public void Hide(bool animate)
    {
      transition.Hide(animate);
    }

    public void Trigger()
    {
      StartCoroutine(TriggerCoroutine());
    }
    private IEnumerator TriggerCoroutine()
    {
      Show(true);
      yield return new WaitForSeconds(0.1f);
      releaseBall();
      yield return new WaitForSeconds(1);
      Hide(true);
    }

    /// <summary>
    /// BallPosition is in the tower's local space, and the ball is sent along the tower's rotated
    /// back axis.
    /// </summary>
    private void releaseBall()
    {
      var ball = Instantiate(BallPrefab);
      ball.transform.position = transform.TransformPoint(BallPosition);
      ball.transform.localScale = BallSize;
      ball.Direction = transform.rotation * Vector3.back;
    }

  }
}
