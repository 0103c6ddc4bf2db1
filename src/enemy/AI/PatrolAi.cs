/*
 * Steers a GameEntity by setting the Direction of the Controller base each physics step. It chases
 * a tracked entity from another team while that entity is inside the Eyes radius. Otherwise it
 * heads for a point a fixed angle ahead on a circle of PatrolRadius around center. The trigger
 * callbacks set and clear the tracked entity. The eye radius is AgroRadius while chasing and
 * IdleRadius otherwise.
 */
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
  [RequireComponent(typeof(GameEntity))]
  public class PatrolAi : Controller
  {
    public PatrolDirection PatrolDirection;
    [SerializeField] private Transform center;
    [SerializeField] private float PatrolSpeedMultiplier;
    public float PatrolRadius = 2;
    public float IdleRadius = 3;
    public float AgroRadius = 6;
    [SerializeField] private SphereCollider Eyes;
    private Transform enemy;

    private void FixedUpdate()
    {
      // Because chasing widens Eyes to AgroRadius, an enemy first seen within 3 units (the
      // defaults) is followed until it is 6 or more away.
      if (enemy && enemy.position.Distance(transform.position) < Eyes.radius)
      {
        // Attack enemy if enemy is close
        Eyes.radius = AgroRadius;
        var p = enemy.position;
        // SetY(0) keeps movement horizontal. The chase direction is unit length, while the patrol
        // direction is scaled by PatrolSpeedMultiplier.
        Direction = (p - transform.position).SetY(0).normalized;
      }
      else                                                                                        
      {
        // Idle when enemy is not close
        Eyes.radius = IdleRadius;
        var p = PatrolPosition();
        Direction = (p - transform.position).SetY(0).normalized * PatrolSpeedMultiplier;
      } 
    }

    private Vector3 PatrolPosition()
    {
      // Takes the angle of the entity's nearest point on the patrol circle and adds the fixed lead
      // from AngleOffset.
      var angle = Angle() + AngleOffset();

      var x = Mathf.Cos(angle) * PatrolRadius;
      var z = Mathf.Sin(angle) * PatrolRadius;

      var position = center.position + new Vector3(x, 0, z);

      return position;
    }
    private float Angle()
    {
      var fromCenterToPoint = CirclePosition().FromXZ() - center.position.FromXZ();
      return Mathf.Atan2(fromCenterToPoint.y, fromCenterToPoint.x);
    }

    private Vector3 CirclePosition()
    {
      // The horizontal offset from center is rescaled to PatrolRadius. An entity right above
      // center has a zero offset, so this returns center itself.
      return center.position + (transform.position - center.position).SetY(0).normalized * PatrolRadius;
    }

    private float AngleOffset()
    {
      var circumference = 2 * Mathf.PI * PatrolRadius;
      // The lead is half a radius of arc, which works out to 0.5 radians for any radius: (R/2) /
      // (2πR) * 2π. It is negative only for Clockwise.
      var arcDistance = PatrolRadius / 2 * (PatrolDirection != PatrolDirection.Clockwise ? 1 : -1);

      return arcDistance / circumference * 2 * Mathf.PI;
    }

    private void OnDrawGizmos()
    {
      Gizmos.color = Color.yellow;
      Gizmos.DrawSphere(CirclePosition(), 0.1f);

      Gizmos.color = Color.blue;
      Gizmos.DrawSphere(PatrolPosition(), 0.1f);

    }

    private void OnTriggerEnter(Collider other)
    {
      // Detect enemies in collision area
      var gameEntity = other.GetComponent<GameEntity>();
      // A newly entered entity from another team replaces any enemy already tracked.
      if (gameEntity && gameEntity.Team != GetComponent<GameEntity>().Team)
      {
        enemy = other.transform;
      }
    }

    private void OnTriggerExit(Collider other)
    {
      // Stop following enemy when no enemy is detected any more
      if (other.transform == enemy)
      {
        // Only the tracked enemy leaving clears it; other colliders leaving are ignored.
        enemy = null;
      }
    }
  }
}
