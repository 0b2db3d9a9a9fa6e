/*
 * Loads a per-player plugin assembly and drives a decision-maker object inside it purely through
 * reflection. The constructor must run first: it resolves the type, creates the instance, and
 * passes the player number on as the AI id. Every later call looks up a method by name on that
 * type and invokes it on the same instance. The game world state is handed over as a newly
 * constructed GameWorldUtils, not as the caller's own object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using AI_BehaviorTree_AIGameUtility;

public class AIImplementation
{
    private Type PluginType;
    private object PluginInstance;

    public AIImplementation(int playerNumber)
    {
        string path = Application.dataPath + "/..";
        // The DLL sits one folder above the Unity data path, and its file name ends in the player
        // number; for example, player 2 loads ".../AI_BehaviorTree_AIImplementation_2.dll".
        string fullPath = path + "/AI_BehaviorTree_AIImplementation_" + playerNumber + ".dll";
        Assembly DLL = Assembly.LoadFrom(fullPath);
        PluginType = DLL.GetType("AI_BehaviorTree_AIImplementation.AIDecisionMaker");
        PluginInstance = Activator.CreateInstance(PluginType);
        SetId(playerNumber);
    }

    public string GetName()
    {
        var methodInfo = PluginType.GetMethod("GetName");
        return (string)methodInfo.Invoke(PluginInstance, null);
    }

    public void SetId(int parAIId)
    {
        var param = new object[] { parAIId };
        var methodInfo = PluginType.GetMethod("SetAIId");
        methodInfo.Invoke(PluginInstance, param);
    }

    public void SynchronizeGameWorldUtils(GameWorldUtils parGameWorldUtils)
    {
        var param = new object[] { new GameWorldUtils(parGameWorldUtils) };
        var methodInfo = PluginType.GetMethod("SetAIGameWorldUtils");
        methodInfo.Invoke(PluginInstance, param);
    }

    public List<AIAction> ComputeAIDecision()
    {
        var methodInfo = PluginType.GetMethod("ComputeAIDecision");
        return (List<AIAction>)methodInfo.Invoke(PluginInstance, null);
    }
}
