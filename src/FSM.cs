/*
 * Holds one state per StateType for a single animal and forwards the update, late update and fixed
 * update calls to the current one. A state must be registered before changeState can select it.
 * Registering sets the state's fsm and enemyAnimal links and then runs its InitAfterRegister.
 * changeState calls ExitState on the old state before EnterState on the new.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 状态管理器
/// </summary>
public class FSM
{
    private Dictionary<StateType, IState> stateDict;

    public IState curState;
    private EnemyAnimal enemyAniaml;

    public FSM(EnemyAnimal enemyAniaml)
    {
        this.enemyAniaml = enemyAniaml;
        stateDict = new Dictionary<StateType, IState>();
    }

    public void registerState(IState state)
    {
        IState dicState;
        stateDict.TryGetValue(state.stateType, out dicState);
        // A second state of the same type is logged and ignored, and the first registration stays
        // in place.
        if (dicState == null)
        {
            state.fsm = this;
            state.enemyAnimal = enemyAniaml;
            stateDict.Add(state.stateType, state);

            // Runs after enemyAnimal is set, because states read animal data here.
            state.InitAfterRegister();
        }
        else
        {
            Debug.Log("已经有" + state.stateType + "了，不可以重复注册");
        }
    }

    public void removeState(StateType stateType)
    {
        // The current state cannot be removed; the call logs and returns.
        if (curState.stateType == stateType)
        {
            Debug.Log(stateType + "是当前状态,移除失败。");
            return;
        }
        IState state;
        stateDict.TryGetValue(stateType, out state);
        if (state != null)
        {
            stateDict.Remove(stateType);
        }
        else
        {
            Debug.Log(stateType + "还没有注册，移除失败。");
        }
    }

    public void changeState(StateType stateType)
    {
        IState state;
        stateDict.TryGetValue(stateType, out state);

        // Changing to the state that is already current still runs its ExitState and then its
        // EnterState.
        if (state != null)
        {
            // The first change has no previous state to exit.
            if (curState != null)
            {
                curState.ExitState();
            }
            state.EnterState();
            // curState is assigned after EnterState, so during EnterState fsm.curState still
            // points to the previous state.
            curState = state;

            // Copies the new type onto the animal so that other code can read which state is
            // current.
            curState.enemyAnimal.curStateType = curState.stateType;
        }
        else
        {
            Debug.Log(stateType + "还没有被注册进状态机");
        }
    }


    public void Update(float deltaTime)
    {
        if (curState != null)
        {
            curState.StateUpdate(deltaTime);
        }
    }

    public void LateUpdate(float deltaTime)
    {
        if (curState != null)
        {
            curState.StateLateUpdate(deltaTime);
        }
    }

    public void FixedUpdate(float deltaTime)
    {
        if (curState != null)
        {
            curState.StateFixedUpdate(deltaTime);
        }
    }


}
