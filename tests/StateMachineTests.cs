/*
 * Checks StateMachine<int> with Probe states that write each enter, exit and update into one
 * shared list, so the order of callbacks across states can be compared as a single sequence.
 */
using System.Collections.Generic;
using Xunit;

public class StateMachineTests
{
    class Probe : State
    {
        public readonly List<string> Log;
        public readonly string Name;
        public Probe(string name, List<string> log) { Name = name; Log = log; }
        protected override void OnEnter() { Log.Add("enter " + Name); }
        protected override void OnExit() { Log.Add("exit " + Name); }
        protected override void OnUpdate(float deltaTime) { Log.Add("update " + Name); }
    }

    [Fact]
    public void RunExitsTheOldStateBeforeEnteringTheNewAndIgnoresUnknownKeys()
    {
        var log = new List<string>();
        // The owner passed here is what CurrentState.self must return at the end.
        var machine = new StateMachine<int>(this);
        machine.Register(1, new Probe("a", log));
        machine.Register(2, new Probe("b", log));

        machine.Run(1);
        // Running the current key again adds no second enter.
        machine.Run(1);
        machine.Update(0.1f);
        machine.Run(2);
        // Key 3 is not registered, so the machine stays on state 2 without exiting it.
        machine.Run(3);

        Assert.Equal(new[] { "enter a", "update a", "exit a", "enter b" }, log);
        Assert.Equal(2, machine.CurrentKey);
        Assert.Same(this, machine.CurrentState.self);
    }
}
