/*
 * Base for states driven by StateMachine. Initialize stores the owner. Enter and Exit flip a
 * Run/Stop flag and call their hooks only when the flag actually changes, and Update forwards only
 * while running. State<T> exposes the owner typed as T.
 */
using UnityEngine;

public abstract class State
{
    public enum eState
    {
        Stop,
        Run
    }

    protected State() { }

    public eState state { get; private set; }

    public object self { get; private set; }

    public void Initialize(object self)
    {
        this.self = self;
        OnInitialize();
    }

    public void Enter()
    {
        if (state == eState.Run)
            return;

        state = eState.Run;
        OnEnter();
    }

    public void Update(float deltaTime)
    {
        if (state == eState.Run)
        {
            OnUpdate(deltaTime);
        }
    }

    public void Exit()
    {
        if (state == eState.Stop)
            return;

        state = eState.Stop;
        OnExit();
    }

    protected virtual void OnInitialize() { }
    protected virtual void OnEnter() { }
    protected virtual void OnUpdate(float deltaTime) { }
    protected virtual void OnExit() { }
}

public abstract class State<T> : State where T : class
{
    protected State() { }

    /// <summary>
    /// Returns null when the owner is not a T, because it uses "as".
    /// </summary>
    public new T self { get { return base.self as T; } }
}
