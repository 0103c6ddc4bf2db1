/*
 * Kills an alive entity that is falling too fast to land anywhere. Each physics step where the
 * downward speed passes MaximumVelocity, it builds five lines along the velocity: the velocity
 * itself plus four copies tilted by RayDeviationAngle about the world forward and right axes. It
 * kills the entity if none of them hits ground that CanReachGround accepts. The latest lines are
 * kept in rays so the selection gizmo can draw them.
 */
using System.Linq;
using UnityEngine;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using System.Collections.Generic;

namespace Assets.Scripts.Entities.Actor
{
  public class TerminalVelocity : MonoBehaviour
  {
    [SerializeField]
    private float MaximumVelocity = 40;
    [SerializeField]
    private float RayDeviationAngle = 5;
    [SerializeField]
    private float MaximumGroundDeviationAngle = 85;
    [SerializeField]
    private float RayLengthMult = 3;

    private Rigidbody rb;
    private GameEntity entity;
    private List<Vector3> rays;

    void Awake()
    {
      rb = GetComponent<Rigidbody>();
      entity = GetComponent<GameEntity>();
    }

    void FixedUpdate()
    {
      if (!entity.Alive)
      {
        return;
      }

      var velocity = rb.velocity;

      // Only downward speed counts: with the default 40, a y velocity of -30 returns here while
      // -45 goes on to the checks.
      if (velocity.y > -MaximumVelocity)
      {
        // going slow, no need to kill
        return;
      }

      // With the defaults the lines are 40 * 3 = 120 units long.
      var rayLength = Mathf.Abs(MaximumVelocity) * RayLengthMult;
      var baseline = rb.velocity.normalized * rayLength;

      rays = new List<Vector3> {
        baseline,
        Quaternion.AngleAxis(RayDeviationAngle, Vector3.forward) * baseline,
        Quaternion.AngleAxis(-RayDeviationAngle, Vector3.forward) * baseline,
        Quaternion.AngleAxis(RayDeviationAngle, Vector3.right) * baseline,
        Quaternion.AngleAxis(-RayDeviationAngle, Vector3.right) * baseline,
      };

      // Any stops at the first line that reaches ground, so later lines are not cast once one
      // succeeds.
      if (!rays.Any(CanReachGround))
      {
        // if the player can't reach the ground, kill the entity
        entity.Kill();
      }
    }

    /// <summary>
    /// Whether the character can reach the ground by the given ray.
    /// </summary>
    /// <returns><c>true</c>, if the character can reach the ground <c>false</c> otherwise.</returns>
    /// <param name="line">Line.</param>
    private bool CanReachGround(Vector3 line)
    {
      RaycastHit hit;

      if (Physics.Linecast(transform.position, transform.position + line, out hit))
      {
        // The normal is compared with the reversed line, so a surface facing straight back along
        // the line scores 0.
        var normalAngle = hit.normal.Angle(line.Flip());
        var angle = rb.velocity.Angle(line);

        // The allowance shrinks by how far the line strays from the velocity: the baseline keeps
        // the full 85, while a line tilted by 5 must hit ground within 80.
        return normalAngle < (MaximumGroundDeviationAngle - angle);
      }

      return false;
    }
 
    void OnDrawGizmosSelected()
    {
      // rays stays null until the first fast-falling physics step, so nothing is drawn before
      // then.
      if (rays == null)
      {
        return;
      }

      foreach (var r in rays)
      {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + r);
      }
    }
  }
}
