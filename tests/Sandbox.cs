using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game keeps static state, so each test runs in its own load of the game, the engine
    /// stand-in, the host and these tests, from an empty preferences folder. A test starts with
    /// <c>if (Sandbox.Run(this)) return;</c>: outside the sandbox that runs the test inside one.
    /// </summary>
    public static class Sandbox
    {
        static readonly HashSet<string> own = new HashSet<string> { "Game", "UnityEngine", "Host", "Tests" };

        class Context : AssemblyLoadContext
        {
            readonly string folder = Path.GetDirectoryName(typeof(Sandbox).Assembly.Location);

            public Context() : base(isCollectible: true) { }

            protected override Assembly Load(AssemblyName name)
            {
                return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;
            }
        }

        public static bool Run(object test, [CallerMemberName] string method = "")
        {
            if (AssemblyLoadContext.GetLoadContext(typeof(Sandbox).Assembly) != AssemblyLoadContext.Default) return false;
            var context = new Context();
            try
            {
                var type = context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(test.GetType().FullName);
                var instance = Activator.CreateInstance(type);
                var data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
                var sandbox = type.Assembly.GetType(typeof(Sandbox).FullName);
                sandbox.GetMethod(nameof(Setup), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { data });
                try
                {
                    type.GetMethod(method).Invoke(instance, null);
                    sandbox.GetMethod(nameof(Check), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                }
                finally
                {
                    if (Directory.Exists(data)) Directory.Delete(data, true);
                }
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                context.Unload();
            }
            return true;
        }

        /// <summary>Every log line of this run.</summary>
        public static readonly List<string> Log = new List<string>();

        static void Setup(string data)
        {
            Engine.Logged += Log.Add;
            Application.persistentDataPath = data;
            UnityEngine.Random.InitState(1);
        }

        /// <summary>A script that threw fails the test.</summary>
        static void Check()
        {
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Starts the game as the host does: the Loader scene, then the menu.</summary>
        public static void Boot(bool debug = false)
        {
            Game.Setup(Application.persistentDataPath, 1, debug);
        }
    }
}
