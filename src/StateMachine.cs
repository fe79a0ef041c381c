/*
 * Keeps states by key and runs at most one at a time for a shared owner. Run exits the current
 * state before entering the new one, so the old state's OnExit comes before the new state's
 * OnEnter. Update forwards frame time to whichever state is current.
 */
using System.Collections.Generic;
using UnityEngine;

public class StateMachine<KEY>
{
    protected object _owner;
    protected Dictionary<KEY, State> _states = new Dictionary<KEY, State>();

    public StateMachine(object owner)
    {
        _owner = owner;
    }

    public KEY CurrentKey { get; private set; }
    public State CurrentState { get; private set; }

    public void Register(KEY key, State state)
    {
        // Registering a key again replaces the old state without exiting it; Initialize runs on
        // each registration.
        _states[key] = state;
        state.Initialize(_owner);
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, or null.
    /// </summary>
    public T GetState<T>() where T : State
    {
        foreach (var state in _states.Values)
        {
            if (state is T)
                return state as T;
        }

        return null;
    }

    public void Run(KEY key) {
        if (_states.ContainsKey(key) == false)
            return;

        // Running the state that is already current does nothing.
        if (_states[key] == CurrentState)
            return;

        Stop();

        CurrentKey = key;
        CurrentState = _states[key];
        // A state may call Run from its own OnEnter, as GDPRState does. The inner call replaces
        // CurrentState before this one returns, and nothing after Enter here depends on it.
        CurrentState.Enter();
    }

    public void Update(float deltaTime)
    {
        if (CurrentState == null)
            return;

        CurrentState.Update(deltaTime);
    }

    public void Stop()
    {
        if (CurrentState == null)
            return;

        CurrentState.Exit();
        CurrentState = null;
        CurrentKey = default;
    }

    public void Clear()
    {
        _owner = null;
        CurrentState = null;
        CurrentKey = default;
        _states.Clear();
    }
}
