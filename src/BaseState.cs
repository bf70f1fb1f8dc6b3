/*
 * A named state with optional enter, exit and per-frame actions; null actions are skipped.
 */
using System;

public class BaseState
{
    public string name;
    public Action OnEnterState;
    public Action OnExitState;
    public Action OnDuringState;

    public BaseState(string name)
    {
        this.name = name;
    }
}
