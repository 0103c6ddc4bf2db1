/*
 * Exposes a patrol AI's patrol, idle and agro radii as editable block attributes. Awake takes the
 * serialized PatrolAi, or else the one on this object, wraps each radius in a getter and setter
 * pair, and passes each attribute to sync. Attributes builds a new list in patrol, idle, agro
 * order from the properties that Awake assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Extensions;
using Assets.Scripts.Builder.Attributes;
using Assets.Scripts.Builder.Fragment;
using Assets.Scripts.enemy.AI;
using Assets.Scripts.Entities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Builder {
    public class EightBallFragment : BlockFragment {
        [SerializeField]
        PatrolAi target;
        public BlockAttribute<float> patrol { get; private set; }
        public BlockAttribute<float> idle { get; private set; }
        public BlockAttribute<float> agro { get; private set; }

        public override IEnumerable<IBlockAttribute> Attributes {
            get {
                var att = new List<IBlockAttribute>();
                att.Add(patrol);
                att.Add(idle);
                att.Add(agro);
                return att;
            }
        }

        void Awake() {
            // An unset or destroyed serialized reference counts as false here, so the sibling
            // PatrolAi is used instead.
            var ball = target ? target : GetComponent<PatrolAi>();

            patrol = new BlockAttribute<float>(() => ball.PatrolRadius, f => ball.PatrolRadius = f, "Patrol Radius");
            idle = new BlockAttribute<float>(() => ball.IdleRadius, f => ball.IdleRadius = f, "Idle Radius");
            agro = new BlockAttribute<float>(() => ball.AgroRadius, f => ball.AgroRadius = f, "Agro Radius");
            sync(patrol);
            sync(idle);
            sync(agro);
        }
    }
}
