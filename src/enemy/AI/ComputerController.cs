/*
 * Steers toward the closest tagged actor on another team, in the horizontal plane, with a
 * Direction of length 0.6.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Base.Scripts;
using Assets.Core.Extensions;
using Assets.Scripts.Player;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
	public class ComputerController : Controller
	{
		private List<Transform> targets;
		private GameEntity entity;

		void Update()
		{
			if (targets.Any()) {
				var target = targets
					.OrderBy(t => t.position.Distance(transform.position))
					.First();

				Direction = (target.position - transform.position).SetY(0).normalized * 0.6f;
				
			} else {
				// With no targets, the controller stands still.
				Direction = Vector3.zero;
			}
		}

		public void Start () {
		    entity = GetComponent<GameEntity>();
			// The target list is built once, so actors that appear after Start are never chased.
			targets = GameObject.FindGameObjectsWithTag("Actor")
				.Select(it => it.GetComponent<GameEntity>())
				.Where(a => a.gameObject != gameObject && a.Team != entity.Team)
				.Select(a => a.transform)
				.ToList();			
		}
	}
}
