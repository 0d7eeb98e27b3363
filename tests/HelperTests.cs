/*
 * Calls the helper extensions directly and through a GameObject, checking both normal results and
 * edge cases: empty input, bad indices or paths, wrong types and missing folders. Timed helpers
 * are run by waiting in the sandbox, and file helpers work in a folder under persistentDataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The helper libraries' public calls, and their edge cases.</summary>
    public class HelperTests
    {
        /// <summary>
        /// Both is the union of Body and Wheels, so Has can be checked on a combined value.
        /// </summary>
        [Flags]
        enum Parts { None = 0, Body = 1, Wheels = 2, Both = 3 }

        class Counter : MonoBehaviour
        {
            public int ticks;
            void Tick() { ticks++; }
            /// <summary>
            /// Each frame the coroutine adds 10 to ticks and never ends by itself.
            /// </summary>
            System.Collections.IEnumerator Count() { while (true) { ticks += 10; yield return null; } }
            public void Start(bool repeat) { if (repeat) this.ReinvokeRepeating(Tick, 0.1f, 0.1f); else this.Reinvoke(Tick, 0.1f); }
            public void Run() { this.RestartCoroutine(Count); }
            public void Halt() { this.StopCoroutine(Count); this.CancelInvoke(Tick); }
        }

        [Fact]
        public void HelpersWorkThroughTheirPublicCalls()
        {
            if (Sandbox.Run(this)) return;
            // Eleven characters plus three dots make 14.
            Assert.Equal("Racing Cham...", "Racing Champion 2014".ShortenTo(14));
            Assert.Equal("{1, 2, 3}", new[] { 1, 2, 3 }.ToPrintableString());
            Assert.Equal("[a, b]", new List<string> { "a", "b" }.ToPrintableString());
            var nested = new Dictionary<string, object> { ["car"] = new Dictionary<string, object> { ["speed"] = 3 } };
            // Path segments are split on a backslash and followed through the nested dictionaries.
            Assert.Equal(3, nested.GetFromPath<int>("car\\speed"));
            Assert.True(Parts.Both.Has(Parts.Wheels));
            Assert.Equal("2", Parts.Wheels.ToIntString());
            Assert.Equal("1,2", new StringBuilder().AppendMany(',', 1, 2).ToString());
            Assert.Equal("YES", true.ToYesNoString());
            // Rounds down, so -1.5 gives -2, not the -1 that a cast would give.
            Assert.Equal(-2, (-1.5f).ToFloorInt());

            var go = new GameObject("Helper");
            go.transform.SetPositionXZ(1, 2);
            go.transform.SetLocalEulerY(90);
            Assert.Equal(new Vector3(1, 0, 2), go.transform.position);
            Assert.Equal(90, go.transform.eulerAngles.y, 3);
            var counter = go.GetOrAddComponent<Counter>();
            Assert.Same(counter, go.GetOrAddComponent<Counter>());
            counter.Start(false);
            counter.Start(false);
            Play.Do("wait 0.5");
            // Two one-shot starts give a single tick, so Reinvoke replaces a pending call rather
            // than adding one.
            Assert.Equal(1, counter.ticks);
            counter.Start(true);
            counter.Run();
            Play.Do("wait 0.5");
            counter.Halt();
            int ticks = counter.ticks;
            Play.Do("wait 0.5");
            // After Halt neither the coroutine nor the repeating call adds anything.
            Assert.Equal(ticks, counter.ticks);
            Assert.True(ticks > 200);

            var spawned = CreationHelper.SpawnLocal<Renderer>(Engine.Asset(() => { var p = new GameObject("Prefab"); p.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null); return p; }), go.transform, Vector3.up);
            // Spawned at the parent's (1,0,2) with a local offset of up, it lands at (1,1,2).
            Assert.Equal(new Vector3(1, 1, 2), spawned.transform.position);
            spawned.SetMaterialAlpha(0.5f);
            spawned.material.SetGray(0.2f);
            // Setting gray after alpha keeps the 0.5 alpha.
            Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 0.5f), spawned.material.color);

            string folder = Path.Combine(Application.persistentDataPath, "io");
            IOHelper.CreateDirIfDoesntExist(folder);
            File.WriteAllText(Path.Combine(folder, "Blaze1.txt"), "");
            File.WriteAllText(Path.Combine(folder, "Vice1.txt"), "");
            // Only names starting with the prefix come back, without the folder.
            Assert.Equal(new[] { "Blaze1.txt" }, IOHelper.GetFilesInDir(folder, "Blaze"));
        }

        [Fact]
        public void TextHelpersWrapShortenAndJoinAtTheirEdges()
        {
            if (Sandbox.Run(this)) return;
            // Breaks at a space; a word longer than the width is split with a hyphen that counts
            // toward the five.
            Assert.Equal("aaaa\nbbbb", "aaaa bbbb".FitIn(6));
            Assert.Equal("abcd-\nefgh", "abcdefgh".FitIn(5));
            // With the flag set, newlines already in the text are kept and only the longer line is
            // wrapped.
            Assert.Equal("abc\nde\nfghi", "abc\nde fghi".FitIn(6, true));
            Assert.Equal("short", "short".ShortenTo(5));
            Assert.Equal("1.2.3", new StringBuilder().AppendCollection(new[] { 1, 2, 3 }, '.').ToString());
            Assert.Equal("", new StringBuilder().AppendCollection(new int[0], '.').ToString());
            // Booleans are written as 1 and 0, and with no separator given nothing goes between
            // them.
            Assert.Equal("101", new StringBuilder().AppendCollection(new[] { true, false, true }).ToString());
            // RemoveLast on an empty builder leaves it empty rather than throwing.
            Assert.Equal("", new StringBuilder().RemoveLast().ToString());
        }

        [Fact]
        public void CollectionHelpersReturnDefaultsOrThrowAtTheirEdges()
        {
            if (Sandbox.Run(this)) return;
            var list = new List<int> { 5, 6 };
            // An index past the end returns the default 0 and leaves the list as it was, while a
            // negative one throws.
            Assert.Equal(0, list.Pop(2));
            Assert.Equal(6, list.Pop(1));
            Assert.Equal(new[] { 5 }, list);
            Assert.Throws<ArgumentOutOfRangeException>(() => list.Pop(-1));
            Assert.Null(new string[0].GetRandom());
            // Shuffle is random, so at least one of 20 shuffles must leave 0 first.
            Assert.Contains(Enumerable.Range(0, 20), i => new[] { 0, 1 }.Shuffle()[0] == 0);
            Assert.Equal("{}", new int[0].ToPrintableString());
            var flat = new Dictionary<string, object> { ["a"] = 1 };
            // A path through a value that is not a dictionary, a value of the wrong type and a
            // missing key each fail differently.
            Assert.Equal("Invalid dictionary path specified", Assert.Throws<Exception>(() => flat.GetFromPath<int>("a\\b")).Message);
            Assert.Equal("Requested field not found in the dictionary", Assert.Throws<Exception>(() => flat.GetFromPath<string>("a")).Message);
            Assert.Throws<KeyNotFoundException>(() => flat.GetFromPath<int>("b"));
            // Every value has the empty set of flags.
            Assert.True(Parts.Body.Has(Parts.None));
            Assert.False(Parts.Body.Has(Parts.Wheels));
            Assert.True(Parts.Wheels.Is(CarModel.Bullet));
            // Wheels, which is 2, does not contain bit 1 when asked with a long.
            Assert.False(Parts.Wheels.Has(1L));

            string folder = Path.Combine(Application.persistentDataPath, "count");
            IOHelper.CreateDirIfDoesntExist(folder);
            File.WriteAllText(Path.Combine(folder, "Vice1.txt"), "");
            File.WriteAllText(Path.Combine(folder, "vice2.txt"), "");
            // The prefix is case-sensitive, so vice2 is not counted; an empty prefix counts every
            // file.
            Assert.Equal(1, IOHelper.CountFilesInDir(folder, "Vice"));
            Assert.Equal(2, IOHelper.CountFilesInDir(folder, ""));
            Assert.Throws<DirectoryNotFoundException>(() => IOHelper.CountFilesInDir(Path.Combine(folder, "none"), ""));
        }
    }
}
