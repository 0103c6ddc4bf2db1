/*
 * Keeps the camera framing every living player: each frame it averages their positions, measures
 * how far apart they lie across and up the screen, and turns that spread into a camera distance.
 * The result goes to the Follow component on the same object as a target point and a rescaled
 * offset, and the fog band is moved so it starts at that centre. OnDrawGizmos repeats the
 * projection steps to draw them in the editor.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using UnityEngine;

namespace Assets.Scripts.Entities.Ball
{
  public class FollowAllPlayers : MonoBehaviour
  {
    [SerializeField]
    private GameEntity[] players;

    [SerializeField]
    private float minCameraDistance = 0.0f;

    public GameEntity[] Players
    {
      set
      {
        this.players = value;
      }
    }
    public float MinCameraDistance
    {
      set
      {
        this.minCameraDistance = value;
      }
    }

    void Update()
    {
      List<Vector3> playerPositions = this.players.Where(p => p.Alive).Select(p => p.transform.position).ToList();
      if (playerPositions.Count == 0) return; // all dead: the camera waits where it is

      // Plain average of the positions; for example, players at (0,0,0) and (4,0,2) give a centre
      // of (2,0,1).
      Vector3 centerPoint = playerPositions.Aggregate((p1, p2) => p1 + p2) / playerPositions.Count;

      // All three planes pass through the centre. The first faces the camera, so the spread is
      // measured across the view rather than in depth.
      Plane projectionPlane = new Plane(Camera.main.transform.forward, centerPoint);
      Plane horPlane = new Plane(Camera.main.transform.up, centerPoint);
      Plane verPlane = new Plane(Camera.main.transform.right, centerPoint);
      List<Vector3> projectedPositionsProj = playerPositions.Select(v => v.ProjectOnPlane(projectionPlane)).ToList();

      // Sorting by viewport y puts the lowest and highest players on screen at the two ends of
      // this list; the second list does the same across x.
      List<Vector3> projectedPositions = projectedPositionsProj
        .Select(p => p.ProjectOnPlane(verPlane))
        .OrderBy(v => Camera.main.WorldToViewportPoint(v).y)
        .ToList();

      List<Vector3> projectedPositions2 = projectedPositionsProj
        .Select(p => p.ProjectOnPlane(horPlane))
        .OrderBy(v => Camera.main.WorldToViewportPoint(v).x)
        .ToList();

      Vector3 minX = projectedPositions2.First();
      Vector3 maxX = projectedPositions2.Last();
      Vector3 minY = projectedPositions.First();
      Vector3 maxY = projectedPositions.Last();

      // The field of view is vertical, so the horizontal spread is divided by the aspect ratio to
      // get the matching vertical extent.
      float xDistance = minX.Distance(maxX) / Camera.main.aspect;
      float yDistance = minY.Distance(maxY);

      // PI * fov / 360 is half the field of view in radians. With fov 60 and a spread of 10, this
      // gives 5 / tan 30°, about 8.7 units.
      float horCamDist = yDistance / 2 / Mathf.Tan(Mathf.PI * Camera.main.fieldOfView / 360.0f);
      float verCamDist = xDistance / 2 / Mathf.Tan(Mathf.PI * Camera.main.fieldOfView / 360.0f);

      // The larger fit wins so both spreads stay on screen, and minCameraDistance stops the camera
      // closing in when players bunch up.
      float thresholdDist = Mathf.Max(Mathf.Max(horCamDist, verCamDist), this.minCameraDistance);

      var cameraFollow = GetComponent<Core.Scripts.Camera.Follow>();
      // Only the length of the offset changes; its direction is kept.
      cameraFollow.Offset = cameraFollow.Offset.normalized * thresholdDist;
      cameraFollow.targetPosition = centerPoint;

      // The fog's depth stays the same while its start moves to the camera's current distance from
      // the centre.
      float originalDepth = RenderSettings.fogEndDistance - RenderSettings.fogStartDistance;
      RenderSettings.fogStartDistance = Camera.main.transform.position.Distance(centerPoint);
      RenderSettings.fogEndDistance = RenderSettings.fogStartDistance + originalDepth;
    }

    void OnDrawGizmos()
    {
      // Unlike Update, this uses every player, dead or alive. Yellow marks the centre, red the
      // view-plane points, and blue and green the two sorted lists.
      List<Vector3> playerPositions = this.players.Select(p => p.transform.position).ToList();

      Vector3 centerPoint = playerPositions.Aggregate((p1, p2) => p1 + p2) / playerPositions.Count;
      Gizmos.color = Color.yellow;
      Gizmos.DrawSphere(centerPoint, 0.2f);

      Plane projectionPlane = new Plane(Camera.main.transform.forward, centerPoint);
      Plane horPlane = new Plane(Camera.main.transform.up, centerPoint);
      Plane verPlane = new Plane(Camera.main.transform.right, centerPoint);
      List<Vector3> projectedPositionsProj = playerPositions.Select(v => v.ProjectOnPlane(projectionPlane)).ToList();
      foreach (var p in projectedPositionsProj)
      {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(p, 0.1f);
      }

      List<Vector3> projectedPositions = projectedPositionsProj
        .Select(p => p.ProjectOnPlane(verPlane))
        .OrderBy(v => Camera.main.WorldToViewportPoint(v).y)
        .ToList();
      foreach (var p in projectedPositions)
      {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(p, 0.1f);
      }

      List<Vector3> projectedPositions2 = projectedPositionsProj
        .Select(p => p.ProjectOnPlane(horPlane))
        .OrderBy(v => Camera.main.WorldToViewportPoint(v).x)
        .ToList();
      foreach (var p in projectedPositions2)
      {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(p, 0.1f);
      }
    }
  }
}
