/*
 * Directory helpers over System.IO: creating a directory on demand, and listing or counting files
 * whose names contain a substring.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class IOHelper
{
    public static void CreateDirIfDoesntExist(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static List<string> GetFilesInDir(string path, string containedString)
    {
        DirectoryInfo outputInfo = new DirectoryInfo(path);

        List<string> output = new List<string>();
        // Only files directly in this directory are scanned, the names come back without a path,
        // and a missing directory makes GetFiles throw.
        foreach (FileInfo f in outputInfo.GetFiles())
        {
            if (f.Name.Contains(containedString))
            {
                output.Add(f.Name);
            }
        }

        return output;
    }

    public static int CountFilesInDir(string path, string containedString)
    {
        int count = 0;

        DirectoryInfo outputInfo = new DirectoryInfo(path);
        if (outputInfo != null)
        {
            foreach (FileInfo f in outputInfo.GetFiles())
            {
                // Contains is a case-sensitive ordinal match, so ".TXT" does not match ".txt".
                if (f.Name.Contains(containedString)) count++;
            }

            return count;
        }

        return 0;
    }
}
