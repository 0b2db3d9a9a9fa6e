// Stand-in for an AI plug-in that players of the game write: it fights the nearest player and fetches nearer bonuses.
using System.Collections.Generic;
using AI_BehaviorTree_AIGameUtility;
using UnityEngine;

namespace AI_BehaviorTree_AIImplementation
{
    public class AIDecisionMaker
    {
        private const float StopDistance = 6f;
        private const float MoveDistance = 1f;
        private const float DashDistance = 15f;

        private int AIId = -1;
        private GameWorldUtils AIGameWorldUtils = new GameWorldUtils();

        public void SetAIId(int parAIId) { AIId = parAIId; }

        public string GetName() => "Bot " + AIId;

        public void SetAIGameWorldUtils(GameWorldUtils parGameWorldUtils) { AIGameWorldUtils = parGameWorldUtils; }

        public List<AIAction> ComputeAIDecision()
        {
            List<AIAction> actions = new List<AIAction>();
            PlayerInformations myPlayer = AIGameWorldUtils.GetPlayerInfosList().Find(parPlayer => parPlayer.PlayerId == AIId);
            if (myPlayer == null)
                return actions;
            Vector3 myPosition = myPlayer.Transform.Position;

            PlayerInformations target = null;
            foreach (PlayerInformations player in AIGameWorldUtils.GetPlayerInfosList())
                if (player.IsActive && player.PlayerId != AIId && (target == null || Vector3.Distance(myPosition, player.Transform.Position) < Vector3.Distance(myPosition, target.Transform.Position)))
                    target = player;
            BonusInformations bonus = null;
            foreach (BonusInformations bonusInfos in AIGameWorldUtils.GetBonusInfosList())
                if (Vector3.Distance(myPosition, bonusInfos.Position) > MoveDistance && (bonus == null || Vector3.Distance(myPosition, bonusInfos.Position) < Vector3.Distance(myPosition, bonus.Position)))
                    bonus = bonusInfos;

            bool fetchBonus = bonus != null && (target == null || Vector3.Distance(myPosition, bonus.Position) < Vector3.Distance(myPosition, target.Transform.Position));
            if (!fetchBonus && target == null)
            {
                actions.Add(new AIActionStopMovement());
                return actions;
            }
            Vector3 destination = fetchBonus ? bonus.Position : target.Transform.Position;
            float distance = Vector3.Distance(myPosition, destination);
            if (!fetchBonus && distance < StopDistance)
                actions.Add(new AIActionStopMovement());
            else if (distance > MoveDistance)
                actions.Add(new AIActionMoveToDestination(destination));
            if (distance > DashDistance)
                actions.Add(new AIActionDash(destination - myPosition));

            if (target != null)
            {
                actions.Add(new AIActionLookAtPosition(target.Transform.Position));
                actions.Add(new AIActionFire());
            }
            return actions;
        }
    }
}
