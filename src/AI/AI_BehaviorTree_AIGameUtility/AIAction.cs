/*
 * Defines the commands an AI can issue. Each AIAction subclass carries its own data (a
 * destination, a point to look at, a dash direction or none) and reports its kind through
 * GetActionType, so a consumer can switch on the enum and cast to the matching class.
 */
using UnityEngine;

namespace AI_BehaviorTree_AIGameUtility
{
    public enum EAIActionType
    {
        MOVE_TO_DESTANATION,
        STOP_MOVE,
        LOOK_AT_POSITION,
        SHOOT,
        DASH
    }

    public abstract class AIAction
    {
        public abstract EAIActionType GetActionType();
    }

    public class AIActionMoveToDestination : AIAction
    {
        public Vector3 Position;
        public AIActionMoveToDestination(Vector3 parPosition) { Position = parPosition; }
        public override EAIActionType GetActionType() => EAIActionType.MOVE_TO_DESTANATION;
    }

    public class AIActionStopMovement : AIAction
    {
        public override EAIActionType GetActionType() => EAIActionType.STOP_MOVE;
    }

    public class AIActionLookAtPosition : AIAction
    {
        public Vector3 Position;
        public AIActionLookAtPosition(Vector3 parPosition) { Position = parPosition; }
        public override EAIActionType GetActionType() => EAIActionType.LOOK_AT_POSITION;
    }

    public class AIActionFire : AIAction
    {
        public override EAIActionType GetActionType() => EAIActionType.SHOOT;
    }

    public class AIActionDash : AIAction
    {
        /// <summary>
        /// Stored as given; nothing here normalizes it.
        /// </summary>
        public Vector3 Direction;
        public AIActionDash(Vector3 parDirection) { Direction = parDirection; }
        public override EAIActionType GetActionType() => EAIActionType.DASH;
    }
}
