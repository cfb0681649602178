// Stand-in for the Unity engine: coroutines and the things they wait for (a frame, scaled or real seconds, the end of the frame, another coroutine, a load).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal int lastStepFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float endTime;

        public WaitForSecondsRealtime(float time)
        {
            endTime = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < endTime; }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Unity reports fractional progress while a load runs, holding at 0.9 while scene
        /// activation is held back; this stub gives only 0 before isDone and 1 after.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; } = true;
    }

    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in running)
                if (coroutine.owner == (object)owner)
                    coroutine.done = true;
        }

        internal static void Clear()
        {
            running.Clear();
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine coroutine in running.ToArray())
                if (!coroutine.done && IsReady(coroutine, endOfFrame))
                    Advance(coroutine);
            running.RemoveAll(c => c.done);
        }

        static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object wait = coroutine.waitFor;
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || coroutine.lastStepFrame == Time.frameCount)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= coroutine.resumeTime;
            if (wait is Coroutine other)
                return other.done;
            if (wait is AsyncOperation operation)
                return operation.isDone;
            return true;
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.lastStepFrame = Time.frameCount;
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    coroutine.done = true;
                    Messages.Report(e);
                    return;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.waitFor = wait;
                if (wait is WaitForSeconds seconds)
                    coroutine.resumeTime = Time.time + seconds.seconds;
                return;
            }
            coroutine.done = true;
        }
    }
}
