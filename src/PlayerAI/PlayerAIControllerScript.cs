/*
 * Drives a player from an AI implementation instead of input. Each frame it sends the current
 * world state to the AI and times its decision. It then turns the actions it gets back into
 * NavMesh movement, aiming, shooting or dashing. During a dash the NavMeshAgent is switched off
 * and the rigidbody moves the player. The agent takes over again once the player is back on the
 * NavMesh.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using AI_BehaviorTree_AIGameUtility;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PlayerAIControllerScript : GenericPlayerControllerClass
{
    [SerializeField]
    private NavMeshAgent navMeshAgent = null;

    private AIImplementation AIImpl;

    private bool CheckRigidbodyIsKinematic = false;

    protected override void OnReinit() {
        // Rotation is left off the agent because LookAt sets the facing direction itself.
        navMeshAgent.updateRotation = false;
        navMeshAgent.speed = CurrentSpeed;
        navMeshAgent.isStopped = false;
    }

    public override void OnPlayerIdSet(int parPlayerId) {
        // A new AI instance is created for each id, so its name is read from it only here.
        AIImpl = new AIImplementation(parPlayerId);
        Name = AIImpl.GetName();
        AIImpl.SetId(parPlayerId);
    }

    protected override void ProcessInputOnUpdate() {
        AIImpl.SynchronizeGameWorldUtils(GameManager.Instance().GetGameWorldUtils());
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        List<AIAction> AIActions = AIImpl.ComputeAIDecision();
        stopWatch.Stop();
        // Each frame whose decision takes over 16 ms adds one to LagPenalty. PlayerClass kills the
        // player once the total passes 4.
        if (stopWatch.ElapsedMilliseconds > 16)
            LagPenalty += 1;

        foreach (AIAction AiAction in AIActions) {
            switch(AiAction.GetActionType()) {
                case EAIActionType.MOVE_TO_DESTANATION:
                    MoveTo(((AIActionMoveToDestination)AiAction).Position);
                break;
                case EAIActionType.STOP_MOVE:
                    // Stopping works by setting the destination to the current position.
                    MoveTo(gameObject.transform.position);
                break;
                case EAIActionType.LOOK_AT_POSITION:
                    LookAt(((AIActionLookAtPosition)AiAction).Position);
                break;
                case EAIActionType.SHOOT:
                    Gun.Fire();
                break;
                case EAIActionType.DASH:
                    // The dash direction is normalized, so only its direction counts. Its speed
                    // comes from DashSpeed.
                    Dash(((AIActionDash)AiAction).Direction.normalized);
                break;
            }
        }
    }

    protected override void OnUpdate() {
        // After a dash the rigidbody stays non-kinematic until the player is within 1 unit of the
        // NavMesh. Only then does the agent take over movement again.
        if(CheckRigidbodyIsKinematic && !PlayerRigidbody.isKinematic) {
            NavMeshHit hit;
            if (NavMesh.SamplePosition(transform.position, out hit, 1.0f, NavMesh.AllAreas)) {
                PlayerRigidbody.isKinematic = true;
                CheckRigidbodyIsKinematic = false;
            }
        }
    }

    public override void OnDashBegin() {
        navMeshAgent.isStopped = true;
        // The agent is disabled and the rigidbody made non-kinematic so the velocity set by
        // DashMove moves the player.
        navMeshAgent.enabled = false;
        PlayerRigidbody.isKinematic = false;
    }

    protected override void OnSpeedChange() {
        navMeshAgent.speed = CurrentSpeed;
    }

    protected override void OnDashEnd() {
        navMeshAgent.enabled = true;
        navMeshAgent.isStopped = false;
        CheckRigidbodyIsKinematic = true;
    }

    public void MoveTo(Vector3 parPosition) {
        if (DashActivated)
            return;
        navMeshAgent.SetDestination(parPosition);
    }

    public void LookAt(Vector3 parPosition) {
        Vector3 direction = parPosition - transform.position;
        // The turn toward the target is capped at RotationSpeed degrees per second. Pitch goes to
        // the camera and yaw goes to the body.
        Quaternion lookRotation = Quaternion.RotateTowards(CameraView.transform.rotation, Quaternion.LookRotation(direction), PlayerVariable.GetRotationSpeed() * Time.deltaTime);
        CameraView.transform.localRotation = Quaternion.Euler(lookRotation.eulerAngles.x, 0, 0);
        transform.rotation = Quaternion.Euler(0, lookRotation.eulerAngles.y, 0);
    }
}
