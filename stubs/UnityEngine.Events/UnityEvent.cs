// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent), written for this project.
// What it really does: keeps a list of listeners added from code and calls them in order on Invoke.
// Listeners bound in the Unity inspector do not exist here; the classes stay derivable (the game
// declares nested handler classes deriving from UnityEvent). Marked [Serializable] as in Unity, so the
// engine stand-in's Instantiate gives a copy its own event rather than sharing the original's.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    [System.Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
