/*
 * A base class for MonoBehaviours that run a small state machine. Subclasses create BaseState
 * objects and register them in InitStates, which Start calls. They then move between states with
 * SwitchState, and Update runs the current state's during-action every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractFSMBehaviour : MonoBehaviour
{
    private readonly List<BaseState> states = new List<BaseState>();
    protected BaseState currentState;

    public virtual void Start()
    {
        InitStates();
    }

    public virtual void InitStates()
    {
    }

    public virtual void OnDestroy()
    {
    }

    protected void RegisterState(BaseState state)
    {
        // Registering the same state twice keeps one entry.
        if (!states.Contains(state))
            states.Add(state);
    }

    // Only registered states can be entered; the old state's exit handler runs before the new enter handler.
    protected void SwitchState(BaseState state)
    {
        // An unregistered state leaves the current state unchanged. Switching to the current state
        // runs its exit action and then its enter action again.
        if (!states.Contains(state))
            return;

        if (currentState != null && currentState.OnExitState != null)
            currentState.OnExitState();
        currentState = state;
        if (state.OnEnterState != null)
            state.OnEnterState();
    }

    protected virtual void Update()
    {
        if (currentState != null && currentState.OnDuringState != null)
            currentState.OnDuringState();
    }
}
