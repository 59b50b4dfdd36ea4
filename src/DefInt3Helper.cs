/*
 * Maps level names made of a letter, a space, a number, a space and a number to Int3 addresses and
 * back. It also resolves an address to a LevelDefinition through the folder, thread and entry
 * lists of gatheredLevels. The first letter becomes its position in alphabetLetters and the two
 * numbers are kept as they are, so "C 3 1" becomes (2, 3, 1), and GetStringFromInt3 turns (2, 3,
 * 1) back into "C 3 1". Name lookups parse the string first and then walk the lists.
 */
using System.Collections.Generic;
using System.Linq;
using Level;
using Medicine;
using UnityEngine;

[Register.Single]
[DefaultExecutionOrder(-1)]
public class DefInt3Helper : MonoBehaviour
{
    void OnEnable()
    {
        RuntimeHelpers.Singleton<DefInt3Helper>.RegisterInstance(this);
    }
    void OnDisable()
    {
        RuntimeHelpers.Singleton<DefInt3Helper>.UnregisterInstance(this);
    }
    public GatheredLevels gatheredLevels;

    private const string
        alphabetLetters = "ABCDEFGHIJKLMNOPRSTU"; //кажется, "Q" - проблемная буква, пропущена

   

    /// <summary>
    /// Addresses of three characters or fewer are skipped, as are those that fail to parse, so the
    /// result can be shorter than the input; input order is kept.
    /// </summary>
    public List<Int3> ConvertListOfLevelAdressesToInt3(List<string> adresses)
    {
        var result = new List<Int3>();
        foreach (var adress in adresses) //собираем все выбранные на данный момент и добавляем в аеш
        {
            if (adress.Length > 3) //Если нормальный адрес
            {
                var int3 = GetInt3FromDef(adress);
                if (int3.x != -1) //если не пустой
                    result.Add(int3);
            }
        }

        return result;
    }


    /// <summary>
    /// Expects def.name to have at least three space-separated parts with integers in the second
    /// and third; there is no pattern check here, so a name that breaks this makes the index or
    /// int.Parse throw.
    /// </summary>
    public static Int3 GetInt3FromDef(LevelDefinition def)
    {
        var firstLetter = def.name[0]; // A
        var letter = alphabetLetters.IndexOf(firstLetter); // A -> 0 / B -> 1

        var level1 = int.Parse(def.name.Split(' ').ToArray()[1]);
        var level2 = int.Parse(def.name.Split(' ').ToArray()[2]);

        return new Int3(letter, level1, level2);
    }

    public Int3 GetInt3FromDef(string name)
    {
        // Unanchored, one or more digits per part: "A 1 2" gives (0,1,2), "A 10 2" gives (0,10,2).
        var rgx = "[A-Z] \\d+ \\d+( [a-z])?";
        if (System.Text.RegularExpressions.Regex.IsMatch(name, rgx))
        {
            var firstLetter = name[0]; // A
            var letter = alphabetLetters.IndexOf(firstLetter); // A -> 0 / B -> 1

            var level1 = int.Parse(name.Split(' ').ToArray()[1]);
            var level2 = int.Parse(name.Split(' ').ToArray()[2]);

            return new Int3(letter, level1, level2);
        }

        // (-1, -1, -1) is the not-found value, and callers test only x for -1. A first letter that
        // matches the pattern but is absent from alphabetLetters also gives x = -1 from IndexOf,
        // so it reads as not found too.
        return new Int3(-1, -1, -1);
    }

    public string GetStringFromInt3(Int3 int3)
    {
        return alphabetLetters[int3.x] + " " + int3.y + " " + int3.z;
    }

    public LevelDefinition GetLevelDefFromInt3(Int3 adress)
    {
        // Returns null when x, y or z is not below the count of its list.
        if (gatheredLevels.levelFolders.Count > adress.x)
            if (gatheredLevels.levelFolders[adress.x].levelThreads.Count > adress.y)
                if (gatheredLevels.levelFolders[adress.x].levelThreads[adress.y].levelEntries.Count > adress.z)
                    return gatheredLevels.levelFolders[adress.x].levelThreads[adress.y].levelEntries[adress.z]
                        .def;

        return null;
    }

    public LevelDefinition GetLevelDefFromName(string name)
    {
        var int3 = GetInt3FromDef(name);
        if (int3.x != -1) return GetLevelDefFromInt3(int3);
        return null;
    }

    public static char ConvertIntToalphabetLetter(int num)
    {
        return alphabetLetters[num];
    }
}
