/// <summary>
/// Passes straight through on entry, handing control to the LogIn state.
/// </summary>
public class GDPRState : State<MainApplication>
{
    protected override void OnEnter()
    {
        GoNextState();
    }

    private void GoNextState()
    {
        self._stateMachine.Run(MainApplication.SceneState.LogIn);
    }
}
