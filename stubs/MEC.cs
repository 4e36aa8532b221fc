// Stand-in for the MEC coroutine asset (More Effective Coroutines): IEnumerator<float> coroutines
// whose yielded value is the game time to resume at, run by the stand-in Engine each frame.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
    }

    public static class Timing
    {
        static readonly List<(IEnumerator<float> routine, float resumeAt)> running = new List<(IEnumerator<float>, float)>();

        /// <summary>Runs the coroutine at once up to its first yield.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine.MoveNext()) running.Add((coroutine, coroutine.Current));
            return new CoroutineHandle();
        }

        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

        internal static void Update()
        {
            foreach (var entry in running.ToArray())
            {
                if (Time.time < entry.resumeAt) continue;
                running.Remove(entry);
                if (entry.routine.MoveNext()) running.Add((entry.routine, entry.routine.Current));
            }
        }

        internal static void Clear() => running.Clear();

        /// <summary>Stops the coroutine once the object is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject && gameObject.activeInHierarchy && coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
    }
}
