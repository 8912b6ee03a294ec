using System.Collections.Generic;

/// <summary>
/// Plays the screen transitions one at a time, in the order they were asked for.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    public Queue<string> Transitions = new Queue<string>();

    public void Play(string name)
    {
        this.Transitions.Enqueue(name);
    }
}
