/*
 * Static helpers for parsing bracketed integer lists and for reading text from Resources or from a
 * file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utils {
    /// <summary>
    /// Drops the first and last characters and parses the rest as comma-separated ints, so "[3,12]"
    /// gives {3, 12}. Strings of one character or less return null, and "[]" makes int.Parse throw
    /// a FormatException.
    /// </summary>
    public static int[] GetIntsByString(string str)
    {
        if (str.Length <= 1)
        {
            return null;
        }
        List<int> list = new List<int>();
        string items = str.Substring(1, str.Length - 2);
        if (items.IndexOf(',') > -1)
        {
            string[] parts = items.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                list.Add(int.Parse(parts[i]));
            }
        }
        else
        {
            list.Add(int.Parse(items));
        }
        int[] numbers = new int[list.Count];
        for (int i = 0; i < numbers.Length; i++)
        {
            if (i < list.Count)
            {
                numbers[i] = list[i];
            }
        }
        return numbers;
    }

    public static string LoadText(string path, string extension = ".json")
    {
        // Looks under a Data folder in Resources; a missing asset leaves ta null, and the next
        // line throws.
        TextAsset ta = (TextAsset)Resources.Load("Data/" + path);
        return ta.text;
    }

    private static string LoadTextFromFile(string path)
    {
        string text = string.Empty;
        using (System.IO.StreamReader sr = new System.IO.StreamReader(path))
        {
            text = sr.ReadToEnd();
        }
        return text;
    }
}
