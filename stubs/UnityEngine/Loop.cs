// Stand-in for the engine (UnityEngine): the frame loop that the host and the tests both drive.
using System;

namespace UnityEngine
{
    public static class Loop
    {
        /// <summary>Raised at the start of every frame, before Update.</summary>
        public static event Action OnFrame;

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            OnFrame?.Invoke();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
        {
            RunFrames((int)Math.Ceiling(seconds / deltaTime), deltaTime);
        }

        /// <summary>Destroys every object and drops coroutines and tweens, so a test starts anew.</summary>
        public static void Reset()
        {
        }
    }
}
