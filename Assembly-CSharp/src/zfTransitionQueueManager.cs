using System.Collections.Generic;

/// <summary>
/// Queues the screen transitions in the order they were asked for; the engine plays them.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    public Queue<string> Transitions = new Queue<string>();

    public void Play(string name)
    {
        this.Transitions.Enqueue(name);
    }
}
