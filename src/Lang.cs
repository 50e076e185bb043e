/*
 * Loads "key@value" lines from each assigned text asset into the static S table on Awake. T
 * returns the entry for a key, or the key itself when there is none, so lookups made before Awake
 * return their keys unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Lang : MonoBehaviour
{
    public TextAsset[] texts;

    void Awake()
    {
        for (int a = 0; a < texts.Length; a++)
        {
            string[] lines = texts[a].text.Split("\n"[0]);
            for (int l = 0; l < lines.Length; l++)
            {
                if (!Game.isEmpty(lines[l]))
                {
                    string[] line = lines[l].Split("@"[0]);
                    if (line.Length > 1)
                    {
                        // Drops the value's final character; for example, "OK@Fine!" stores
                        // "Fine".
                        line[1] = line[1].Substring(0, line[1].Length - 1);
                        // The first value wins; later duplicates are only printed, together with
                        // their zero-based line index.
                        if (!S.ContainsKey(line[0]))
                        {
                            S.Add(line[0], line[1]);
                        }
                        else
                        {
                            print("DOUBLE WORD: " + l + " " + line[0] + "  ... " + line[1]);
                        }
                    }
                }
            }
        }
    }
    public static string T(string _txt)
    {
        if (Lang.S.ContainsKey(_txt))
        {
            return Lang.S[_txt];
        }
        return _txt;
    }

    public static Dictionary<string, string> S = new Dictionary<string, string>();
}
