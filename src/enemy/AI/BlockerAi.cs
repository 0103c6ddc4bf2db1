/*
 * Moves an object in steps of one to four units along one of four horizontal directions. It picks
 * a random step whose straight path does not cross the Boundaries layer, then waits and repeats.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Core.Extensions;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
  public class BlockerAi : MonoBehaviour
  {
    public Collider Boundaries;
    public float MoveTime = 1f;
    public float WaitTime = 1f;

    private class DistDir {
      public int Direction;
      public int Distance;
    }
    private static System.Random rng = new System.Random();
    private System.Collections.Generic.List<DistDir> allPossibleCombinations;

    void Start()
    {
      var dirs = new[] {0, 1, 2, 3};
      var distances = new[] {0, 1, 2, 3};

      // Builds all 16 direction and distance pairs once; they are reshuffled on each step.
      allPossibleCombinations =
        dirs
          .SelectMany(dir => distances.Select(dist => { 
            var o = new DistDir();
            o.Direction = dir;
            o.Distance = dist;
            return o; })).ToList();

      StartCoroutine(Move());
    }


    IEnumerator Move()
    {
      yield return new WaitForSeconds(WaitTime);
      // If no pair is clear, the loop ends without restarting and the object stays where it is.
      foreach (var pair in allPossibleCombinations.Shuffle(rng))
      {
        var dir = Quaternion.AngleAxis(pair.Direction * 90, Vector3.up) * Vector3.right;
        var dist = pair.Distance + 1;
        var targetPosition = transform.position + dir * dist;

        if (!IntersectsCollider(Boundaries, transform.position, targetPosition))
        {
          transform.DOMove(targetPosition, MoveTime).SetEase(Ease.InOutCubic);
          yield return new WaitForSeconds(MoveTime);
          // Each step starts a fresh coroutine, which first waits WaitTime.
          StartCoroutine(Move());
          break;
        }
      }

    }

    private bool IntersectsCollider(Collider collider, Vector3 from, Vector3 to)
    {
      // With no Boundaries set, every move is allowed.
      if (!collider)
        return false;

      // Any collider on the Boundaries object's layer blocks a move, and triggers count too.
      var layerMask = 1 << collider.gameObject.layer;
      // A linecast misses a collider it starts inside, so casting back from the target also
      // catches paths that begin or end within it.
      var intersectsFromDirection = Physics.Linecast(from, to, layerMask, QueryTriggerInteraction.Collide);
      var intersectsFromOtherDirection = Physics.Linecast(to, from, layerMask, QueryTriggerInteraction.Collide);

      return intersectsFromDirection || intersectsFromOtherDirection;
    }
  }
}
