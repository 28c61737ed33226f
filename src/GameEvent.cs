using System;

/// <summary>
/// A game-wide event. Rise calls the handlers that were registered when it started, so a handler
/// may unregister itself or another during it.
/// </summary>
public class GameEvent
{
    private Action handlers;

    public void Register(Action handler) => handlers += handler;
    public void Unregister(Action handler) => handlers -= handler;
    public void Rise() => handlers?.Invoke();
}

public class GameEvent<T>
{
    private Action<T> handlers;

    public void Register(Action<T> handler) => handlers += handler;
    public void Unregister(Action<T> handler) => handlers -= handler;
    public void Rise(T value) => handlers?.Invoke(value);
}
