/*
 * Produces random display names. Base names come from a newline-separated text resource, a short
 * queue avoids repeating recent picks, and DecorateName adds random capitals, a number or matching
 * side decorations. Init must run first, because baseNames stays null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static class NameManager {
    private static string[] baseNames;

    private static string[] xxDecorators = new string[] { "xXx", "Xx", "xX", "x", "X" };
    private static string[] ooDecorators = new string[] { "oOo", "Oo", "oO", "o", "O" };

    /// <summary>
    /// Holds at most the 5 most recent base names.
    /// </summary>
    private static Queue<string> lastUsedNames = new Queue<string>();

    public static void Init() {
        baseNames = (Resources.Load("Common/Text/names") as TextAsset).text.Split('\n');
    }

    public static string[] GetRandomNames(int count) {
        string[] list = new string[count];

        for (int i = 0; i < count; i++) {
            list[i] = GetRandomName();
        }

        return list;
    }

    public static string GetRandomName() {
        string name;

        // Re-rolls while the name was used recently, but gives up once the queue is at least as
        // long as the list, so it cannot loop forever. For example, with 3 names, once 3 are
        // queued any pick is accepted.
        do {
            name = baseNames.GetRandom();
        } while (lastUsedNames.Contains(name) && lastUsedNames.Count < baseNames.Length);

        lastUsedNames.Enqueue(name);

        if (lastUsedNames.Count > 5) {
            lastUsedNames.Dequeue();
        }

        return DecorateName(name);
    }

    public static string DecorateName(string name) {
        StringBuilder builder = new StringBuilder();

        // One time in 10, each letter is capitalized with a 50% chance; otherwise one time in 3
        // only the first or the last letter is capitalized; otherwise the name is kept as is.
        if (Random.Range(0, 10) == 0) {
            char[] charName = name.ToCharArray();
            for (int i = 0; i < charName.Length; i++) {
                if (Random.Range(0, 2) == 0) {
                    builder.Append(char.ToUpper(charName[i]));
                }
                else {
                    builder.Append(charName[i]);
                }
            }
        }
        else if (Random.Range(0, 3) == 0) {
            builder.Append(name);

            if (Random.Range(0, 2) == 0) {
                builder[0] = char.ToUpper(builder[0]);
            }
            else {
                builder[builder.Length - 1] = char.ToUpper(builder[builder.Length - 1]);
            }

        }
        else {
            builder.Append(name);
        }

        if (Random.Range(0, 8) == 0) {
            // One time in 8, a number from 1 to 2013 is appended, because the integer Random.Range
            // excludes its maximum.
            builder.Append(Random.Range(1, 2014));
        }

        if (Random.Range(0, 10) == 0) {
            string decorator;
            // One time in 10 a decoration is added, taken from the "o" set one time in 4 and
            // otherwise from the "x" set. The same string goes on both ends, for example "xXx" +
            // name + "xXx".
            if (Random.Range(0, 4) == 0) {
                decorator = ooDecorators.GetRandom();
            }
            else {
                decorator = xxDecorators.GetRandom();
            }

            builder.Insert(0, decorator).Append(decorator);
        }

        return builder.ToString();
    }
}
