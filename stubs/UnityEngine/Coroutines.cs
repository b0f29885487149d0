// Stand-in for the Unity engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds (game time) and
// AsyncOperation (a scene load, see SceneManager). A coroutine resumes after the Updates of a later frame once what it
// yielded is over: null or any other value -> the next frame, a nested IEnumerator -> runs it (WWW is one),
// WaitForSeconds -> that much game time, AsyncOperation -> isDone, Coroutine -> that coroutine ended.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
        internal virtual bool Over(double yieldedAt)
        {
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override bool Over(double yieldedAt)
        {
            return Time.now - yieldedAt >= seconds - 1e-5;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        int yieldFrame;
        double yieldTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal override bool Over(double yieldedAt)
        {
            return done;
        }

        internal bool Ready()
        {
            if (EngineHost.FrameCount <= yieldFrame)
            {
                return false;
            }
            var instruction = waitingFor as YieldInstruction;
            return instruction == null || instruction.Over(yieldTime);
        }

        // Runs the routine up to its next yield.
        internal void Advance()
        {
            while (!done)
            {
                if (owner.destroyed)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                var nested = top.Current as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                yieldFrame = EngineHost.FrameCount;
                yieldTime = Time.now;
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        readonly int sceneBuildIndex;
        bool allowActivation = true;

        internal AsyncOperation(int sceneBuildIndex)
        {
            this.sceneBuildIndex = sceneBuildIndex;
        }

        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }

        public float progress { get; private set; }

        public bool isDone { get; private set; }

        internal override bool Over(double yieldedAt)
        {
            return isDone;
        }

        // One frame of loading: progress rises to 0.9 over three frames; then, once activation is allowed, the old
        // scene ends and the new one is built.
        internal void Tick()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.3f);
                return;
            }
            if (!allowActivation)
            {
                return;
            }
            Engine.sceneLoads.Remove(this);
            EngineHost.LoadScene(sceneBuildIndex);
            progress = 1f;
            isDone = true;
        }
    }
}
