// Unityエンジンのスタンドイン（代役）。フレームループ：プレイヤーとテストから回す。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// フレームを回す（1フレーム1/30秒）
    /// </summary>
    public static class Engine
    {
        private const float FRAME_SECS = 1f / 30f;

        private const float EPSILON = 0.001f;

        internal static readonly List<Component> components = new List<Component>();

        internal static readonly List<Routine> invokes = new List<Routine>();

        private static readonly List<Routine> routines = new List<Routine>();

        private static int frameCount;

        /// <summary>
        /// ゲーム時間で指定秒数ぶんのフレームを回す（0なら1フレーム）
        /// </summary>
        public static void Run(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Ceiling(seconds / FRAME_SECS - EPSILON));
            for(int index = 0; index < frames; index++)
            {
                Frame();
            }
        }

        /// <summary>
        /// すべてのオブジェクトを破棄して最初の状態に戻す（テスト用）
        /// </summary>
        public static void Reset()
        {
            foreach(var component in components.ToArray())
            {
                Object.Destroy(component.gameObject);
            }
            routines.Clear();
            invokes.Clear();
            frameCount = 0;
            Time.time = 0;
            Time.timeScale = 1;
        }

        private static void Frame()
        {
            frameCount++;
            Time.time = frameCount * FRAME_SECS;

            var behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach(var behaviour in behaviours.Where(b => !b.started && b.isActive))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach(var behaviour in behaviours.Where(b => b.started && b.isActive))
            {
                behaviour.Send("Update");
            }

            foreach(var routine in routines.ToArray())
            {
                if(!routine.owner.isActive)
                {
                    routines.Remove(routine);
                }
                else if(routine.IsReady())
                {
                    Step(routine);
                }
            }

            foreach(var invoke in invokes.Where(i => i.IsReady()).ToArray())
            {
                invokes.Remove(invoke);
                if(invoke.owner)
                {
                    invoke.owner.Send(invoke.methodName);
                }
            }
        }

        /// <summary>
        /// コルーチンを次のyieldまで進める
        /// </summary>
        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if(!routine.body.MoveNext())
            {
                return;
            }

            var wait = routine.body.Current as WaitForSeconds;
            routine.due = Time.time + (wait != null ? wait.seconds : 0);
            routine.operation = routine.body.Current as AsyncOperation;
            routine.frame = frameCount;
            routines.Add(routine);
        }

        /// <summary>
        /// 待っているコルーチンかInvoke
        /// </summary>
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string methodName;
            public float due;
            public int frame = frameCount;
            public AsyncOperation operation;

            /// <summary>
            /// 次のフレーム以降で、待ち時間が過ぎ、待っている処理も終わったか
            /// </summary>
            public bool IsReady()
            {
                return frameCount > this.frame && this.due <= Time.time + EPSILON && (this.operation == null || this.operation.isDone);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }
}
