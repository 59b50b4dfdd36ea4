/*
 * Maps twelve game enums to dense zero-based indices and back. Each enum type gets a matched set:
 * GetIndex turns a member into its position, a ConvertTo_ method turns the position back, and a
 * GetCount overload gives the size of that range. So ConvertTo(GetIndex(x)) returns x, and each
 * index from 0 to GetCount minus one yields a distinct member. Input outside a table falls back to
 * index 0 or the first member instead of throwing. Two generic helpers route a value whose enum
 * type is known only at run time to its localization category or its GetIndex. Nothing is stored
 * between calls.
 */
using rympow.bigos.audio;
using rympow.bigos.localization;
using rympow.bigos.narrative;
using UnityEngine;

/// <summary>
/// Static and non-generic, which C# requires for the this-parameter extension methods below; it
/// declares no fields, so its methods can be called from anywhere in any order.
/// </summary>
public static class EnumUtility
{
  /// <summary>
  /// The position comes from this switch, not from casting the enum to int, so it depends only on
  /// the order listed here. It must stay in step with ConvertTo_AssetBundleEnum and
  /// GetCount(AssetBundleEnum).
  /// </summary>
  public static int GetIndex(this AssetBundleEnum a)
  {
    switch (a)
    {
      case AssetBundleEnum.nudity:
        return 0;
      case AssetBundleEnum.English:
        return 1;
      case AssetBundleEnum.English_NSFW:
        return 2;
    }
    // Reached only by a value that is none of the three listed members, such as an out-of-range
    // cast; it then shares index 0 with nudity.
    return 0;
  }

  /// <summary>
  /// Reverse of GetIndex(AssetBundleEnum): 2 gives English_NSFW, and a round trip through GetIndex
  /// returns the same member.
  /// </summary>
  public static AssetBundleEnum ConvertTo_AssetBundleEnum(int value)
  {
    switch (value)
    {
      case 0:
        return AssetBundleEnum.nudity;
      case 1:
        return AssetBundleEnum.English;
      case 2:
        return AssetBundleEnum.English_NSFW;
      // Negative or too-large input, for example 3 or -1, silently becomes nudity rather than
      // raising an error.
      default:
        return AssetBundleEnum.nudity;
    }
  }

  /// <summary>
  /// The argument is never read; its declared type only selects this overload, so
  /// GetCount(default(AssetBundleEnum)) works. The constant must equal the number of cases in the
  /// two switches above, here indices 0 to 2.
  /// </summary>
  public static int GetCount(AssetBundleEnum en)
  {
    return 3;
  }
  /// <summary>
  /// Picks the LocalizationCategoriesEnum member matching the runtime type of the argument, trying
  /// five types in turn and returning on the first match. A LocEnum_Item_Name, a LocEnum_Item_Tag
  /// or any other value falls through to the final return.
  /// </summary>
  public static LocalizationCategoriesEnum LocalizationEnumBelongsToCategory<T>(this T anyLocEnum)
  {
    // The is test checks the value's actual type, so an int or string holding the same number or
    // name does not match, and a null reference fails every test.
    if (anyLocEnum is LocEnum_UIGeneral)
    {
      return LocalizationCategoriesEnum.UIGeneral;
    }

    if (anyLocEnum is LocEnum_Tutorial)
    {
      return LocalizationCategoriesEnum.Tutorial;
    }

    if (anyLocEnum is LocEnum_Glossary)
    {
      return LocalizationCategoriesEnum.Glossary;
    }

    if (anyLocEnum is LocEnum_Interlocutor_Name)
    {
      return LocalizationCategoriesEnum.Interlocutor_Name;
    }

    if (anyLocEnum is LocEnum_Marketing)
    {
      return LocalizationCategoriesEnum.Marketing;
    }

    // This is the same member as the first test returns, so the result cannot tell a
    // LocEnum_UIGeneral value from an unrecognised one.
    return LocalizationCategoriesEnum.UIGeneral;
  }
  /// <summary>
  /// The value's index inside its own LocEnum type, through that type's GetIndex. Any other type gives 0.
  /// </summary>
  public static int ReturnIndexOfUnknownLocEnum<T>(this T anyLocEnum)
  {
    // Type patterns bind the value as its concrete enum, so each case calls the matching GetIndex
    // overload. For example, LocEnum_Marketing.Long_Description goes to the Marketing case and
    // returns 1. A null argument matches no case.
    switch (anyLocEnum)
    {
      case LocEnum_UIGeneral e: return e.GetIndex();
      case LocEnum_Tutorial e: return e.GetIndex();
      case LocEnum_Glossary e: return e.GetIndex();
      case LocEnum_Interlocutor_Name e: return e.GetIndex();
      case LocEnum_Marketing e: return e.GetIndex();
      case LocEnum_Item_Name e: return e.GetIndex();
      case LocEnum_Item_Tag e: return e.GetIndex();
    }
    // This equals the index of each type's first member, so callers cannot use 0 to detect an
    // unknown type.
    return 0;
  }
  /// <summary>
  /// Two members: TestQuest at 0 and NyanacoStart at 1; anything else also reports 0, the same as
  /// TestQuest.
  /// </summary>
  public static int GetIndex(this IntStoryTriggersEnum a)
  {
    switch (a)
    {
      case IntStoryTriggersEnum.TestQuest:
        return 0;
      case IntStoryTriggersEnum.NyanacoStart:
        return 1;
    }
    return 0;
  }

  /// <summary>
  /// Inverse of the GetIndex above; any value other than 1 yields TestQuest, so 0, 2 and -5 all
  /// give the same member.
  /// </summary>
  public static IntStoryTriggersEnum ConvertTo_IntStoryTriggersEnum(int value)
  {
    switch (value)
    {
      case 0:
        return IntStoryTriggersEnum.TestQuest;
      case 1:
        return IntStoryTriggersEnum.NyanacoStart;
      default:
        return IntStoryTriggersEnum.TestQuest;
    }
  }

  /// <summary>
  /// The argument is unused, as with every GetCount here; 2 matches the two indices 0 and 1.
  /// </summary>
  public static int GetCount(IntStoryTriggersEnum en)
  {
    return 2;
  }
  /// <summary>
  /// The index order matches the order of the five category tests in
  /// LocalizationEnumBelongsToCategory, so category 3 is Interlocutor_Name in both places.
  /// </summary>
  public static int GetIndex(this LocalizationCategoriesEnum a)
  {
    switch (a)
    {
      case LocalizationCategoriesEnum.UIGeneral:
        return 0;
      case LocalizationCategoriesEnum.Tutorial:
        return 1;
      case LocalizationCategoriesEnum.Glossary:
        return 2;
      case LocalizationCategoriesEnum.Interlocutor_Name:
        return 3;
      case LocalizationCategoriesEnum.Marketing:
        return 4;
    }
    return 0;
  }

  /// <summary>
  /// Turns a stored category position back into a member; 4 gives Marketing, and anything from 5
  /// upwards or below 0 gives UIGeneral.
  /// </summary>
  public static LocalizationCategoriesEnum ConvertTo_LocalizationCategoriesEnum(int value)
  {
    switch (value)
    {
      case 0:
        return LocalizationCategoriesEnum.UIGeneral;
      case 1:
        return LocalizationCategoriesEnum.Tutorial;
      case 2:
        return LocalizationCategoriesEnum.Glossary;
      case 3:
        return LocalizationCategoriesEnum.Interlocutor_Name;
      case 4:
        return LocalizationCategoriesEnum.Marketing;
      default:
        return LocalizationCategoriesEnum.UIGeneral;
    }
  }

  /// <summary>
  /// Five categories, indices 0 to 4; a loop from 0 while i is less than this count visits each
  /// once.
  /// </summary>
  public static int GetCount(LocalizationCategoriesEnum en)
  {
    return 5;
  }
  /// <summary>
  /// Twelve languages in a fixed order, English first at 0 and Spanish last at 11. Because the
  /// index is read from this switch, inserting a language means renumbering every later case here,
  /// in the converter and in GetCount.
  /// </summary>
  public static int GetIndex(this LocalizationLanguagesEnum a)
  {
    switch (a)
    {
      case LocalizationLanguagesEnum.English:
        return 0;
      case LocalizationLanguagesEnum.Polish:
        return 1;
      case LocalizationLanguagesEnum.German:
        return 2;
      case LocalizationLanguagesEnum.Chinese:
        return 3;
      case LocalizationLanguagesEnum.Chinese_Traditional:
        return 4;
      case LocalizationLanguagesEnum.Japanese:
        return 5;
      case LocalizationLanguagesEnum.Turkish:
        return 6;
      case LocalizationLanguagesEnum.French:
        return 7;
      case LocalizationLanguagesEnum.Korean:
        return 8;
      case LocalizationLanguagesEnum.Portuguese:
        return 9;
      case LocalizationLanguagesEnum.Russian:
        return 10;
      case LocalizationLanguagesEnum.Spanish:
        return 11;
    }
    return 0;
  }

  /// <summary>
  /// Unlike the other converters, this one is an extension on int, so it can be called as
  /// 7.ConvertTo_LocalizationLanguagesEnum(), which gives French. It mirrors
  /// GetIndex(LocalizationLanguagesEnum) case for case.
  /// </summary>
  public static LocalizationLanguagesEnum ConvertTo_LocalizationLanguagesEnum(this int value)
  {
    switch (value)
    {
      case 0:
        return LocalizationLanguagesEnum.English;
      case 1:
        return LocalizationLanguagesEnum.Polish;
      case 2:
        return LocalizationLanguagesEnum.German;
      case 3:
        return LocalizationLanguagesEnum.Chinese;
      case 4:
        return LocalizationLanguagesEnum.Chinese_Traditional;
      case 5:
        return LocalizationLanguagesEnum.Japanese;
      case 6:
        return LocalizationLanguagesEnum.Turkish;
      case 7:
        return LocalizationLanguagesEnum.French;
      case 8:
        return LocalizationLanguagesEnum.Korean;
      case 9:
        return LocalizationLanguagesEnum.Portuguese;
      case 10:
        return LocalizationLanguagesEnum.Russian;
      case 11:
        return LocalizationLanguagesEnum.Spanish;
      // Any index outside 0 to 11, such as 12, falls back to English.
      default:
        return LocalizationLanguagesEnum.English;
    }
  }

  /// <summary>
  /// Twelve, one more than the highest index 11 used above.
  /// </summary>
  public static int GetCount(LocalizationLanguagesEnum en)
  {
    return 12;
  }
  /// <summary>
  /// Forty-three glossary entries indexed 0 to 42 in listing order; for example, Perks is 40 and
  /// CardCanBeFoundInScene, the last, is 42.
  /// </summary>
  public static int GetIndex(this LocEnum_Glossary a)
  {
    switch (a)
    {
      case LocEnum_Glossary.Yes:
        return 0;
      case LocEnum_Glossary.No:
        return 1;
      case LocEnum_Glossary.And:
        return 2;
      case LocEnum_Glossary.Cash:
        return 3;
      case LocEnum_Glossary.Speed:
        return 4;
      case LocEnum_Glossary.Buy:
        return 5;
      case LocEnum_Glossary.Sell:
        return 6;
      case LocEnum_Glossary.Second:
        return 7;
      case LocEnum_Glossary.Seconds:
        return 8;
      case LocEnum_Glossary.Continue:
        return 9;
      case LocEnum_Glossary.StartConversation:
        return 10;
      case LocEnum_Glossary.TalkAgain:
        return 11;
      case LocEnum_Glossary.Finished:
        return 12;
      case LocEnum_Glossary.ConversationStart:
        return 13;
      case LocEnum_Glossary.StartHeader:
        return 14;
      case LocEnum_Glossary.Dialogues:
        return 15;
      case LocEnum_Glossary.AgeDisclamer:
        return 16;
      case LocEnum_Glossary.Success:
        return 17;
      case LocEnum_Glossary.Failure:
        return 18;
      case LocEnum_Glossary.Difficulty:
        return 19;
      case LocEnum_Glossary.Answer:
        return 20;
      case LocEnum_Glossary.RollDice:
        return 21;
      case LocEnum_Glossary.WhatNow:
        return 22;
      case LocEnum_Glossary.PerkTree:
        return 23;
      case LocEnum_Glossary.Congratulations:
        return 24;
      case LocEnum_Glossary.CongratulationsText:
        return 25;
      case LocEnum_Glossary.Level:
        return 26;
      case LocEnum_Glossary.Experience:
        return 27;
      case LocEnum_Glossary.PerkPoints:
        return 28;
      case LocEnum_Glossary.ThisPerkIsUnavailable:
        return 29;
      case LocEnum_Glossary.YouOwnThisPerk:
        return 30;
      case LocEnum_Glossary.YouCanUnlockThisPerkBySpendingOnePerkPoint:
        return 31;
      case LocEnum_Glossary.PerksActivated:
        return 32;
      case LocEnum_Glossary.CollectibleCards:
        return 33;
      case LocEnum_Glossary.YouOwnCards:
        return 34;
      case LocEnum_Glossary.HoldLeftMouseToLevelUp:
        return 35;
      case LocEnum_Glossary.CanBeFoundAfterFaili:
        return 36;
      case LocEnum_Glossary.CanBeFoundAfterSucceding:
        return 37;
      case LocEnum_Glossary.canBefoundAtScene:
        return 38;
      case LocEnum_Glossary.ChoosePerk:
        return 39;
      case LocEnum_Glossary.Perks:
        return 40;
      case LocEnum_Glossary.CardCanBeFoundInSceneXAfter:
        return 41;
      case LocEnum_Glossary.CardCanBeFoundInScene:
        return 42;
    }
    // A member outside the table reports 0, the same index as Yes.
    return 0;
  }

  /// <summary>
  /// Inverse of the glossary GetIndex: ConvertTo_LocEnum_Glossary(40) gives Perks, and each case
  /// must carry the same number as its counterpart there.
  /// </summary>
  public static LocEnum_Glossary ConvertTo_LocEnum_Glossary(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Glossary.Yes;
      case 1:
        return LocEnum_Glossary.No;
      case 2:
        return LocEnum_Glossary.And;
      case 3:
        return LocEnum_Glossary.Cash;
      case 4:
        return LocEnum_Glossary.Speed;
      case 5:
        return LocEnum_Glossary.Buy;
      case 6:
        return LocEnum_Glossary.Sell;
      case 7:
        return LocEnum_Glossary.Second;
      case 8:
        return LocEnum_Glossary.Seconds;
      case 9:
        return LocEnum_Glossary.Continue;
      case 10:
        return LocEnum_Glossary.StartConversation;
      case 11:
        return LocEnum_Glossary.TalkAgain;
      case 12:
        return LocEnum_Glossary.Finished;
      case 13:
        return LocEnum_Glossary.ConversationStart;
      case 14:
        return LocEnum_Glossary.StartHeader;
      case 15:
        return LocEnum_Glossary.Dialogues;
      case 16:
        return LocEnum_Glossary.AgeDisclamer;
      case 17:
        return LocEnum_Glossary.Success;
      case 18:
        return LocEnum_Glossary.Failure;
      case 19:
        return LocEnum_Glossary.Difficulty;
      case 20:
        return LocEnum_Glossary.Answer;
      case 21:
        return LocEnum_Glossary.RollDice;
      case 22:
        return LocEnum_Glossary.WhatNow;
      case 23:
        return LocEnum_Glossary.PerkTree;
      case 24:
        return LocEnum_Glossary.Congratulations;
      case 25:
        return LocEnum_Glossary.CongratulationsText;
      case 26:
        return LocEnum_Glossary.Level;
      case 27:
        return LocEnum_Glossary.Experience;
      case 28:
        return LocEnum_Glossary.PerkPoints;
      case 29:
        return LocEnum_Glossary.ThisPerkIsUnavailable;
      case 30:
        return LocEnum_Glossary.YouOwnThisPerk;
      case 31:
        return LocEnum_Glossary.YouCanUnlockThisPerkBySpendingOnePerkPoint;
      case 32:
        return LocEnum_Glossary.PerksActivated;
      case 33:
        return LocEnum_Glossary.CollectibleCards;
      case 34:
        return LocEnum_Glossary.YouOwnCards;
      case 35:
        return LocEnum_Glossary.HoldLeftMouseToLevelUp;
      case 36:
        return LocEnum_Glossary.CanBeFoundAfterFaili;
      case 37:
        return LocEnum_Glossary.CanBeFoundAfterSucceding;
      case 38:
        return LocEnum_Glossary.canBefoundAtScene;
      case 39:
        return LocEnum_Glossary.ChoosePerk;
      case 40:
        return LocEnum_Glossary.Perks;
      case 41:
        return LocEnum_Glossary.CardCanBeFoundInSceneXAfter;
      case 42:
        return LocEnum_Glossary.CardCanBeFoundInScene;
    }
    // This converter has no default label, so values with no case, such as 43 or -1, leave the
    // switch and reach this line. They get the same Yes fallback that the other converters give in
    // their default branches.
    return LocEnum_Glossary.Yes;
  }

  /// <summary>
  /// 43, matching the 43 cases in each glossary switch.
  /// </summary>
  public static int GetCount(LocEnum_Glossary en)
  {
    return 43;
  }
  /// <summary>
  /// Six members, Anon at 0 through Fia at 5; other values also give 0.
  /// </summary>
  public static int GetIndex(this LocEnum_Interlocutor_Name a)
  {
    switch (a)
    {
      case LocEnum_Interlocutor_Name.Anon:
        return 0;
      case LocEnum_Interlocutor_Name.Tami:
        return 1;
      case LocEnum_Interlocutor_Name.Sara:
        return 2;
      case LocEnum_Interlocutor_Name.Niko:
        return 3;
      case LocEnum_Interlocutor_Name.Sayouri:
        return 4;
      case LocEnum_Interlocutor_Name.Fia:
        return 5;
    }
    return 0;
  }

  /// <summary>
  /// Reverse mapping for the six names; anything outside 0 to 5 becomes Anon.
  /// </summary>
  public static LocEnum_Interlocutor_Name ConvertTo_LocEnum_Interlocutor_Name(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Interlocutor_Name.Anon;
      case 1:
        return LocEnum_Interlocutor_Name.Tami;
      case 2:
        return LocEnum_Interlocutor_Name.Sara;
      case 3:
        return LocEnum_Interlocutor_Name.Niko;
      case 4:
        return LocEnum_Interlocutor_Name.Sayouri;
      case 5:
        return LocEnum_Interlocutor_Name.Fia;
      default:
        return LocEnum_Interlocutor_Name.Anon;
    }
  }

  /// <summary>
  /// Six members, indices 0 to 5.
  /// </summary>
  public static int GetCount(LocEnum_Interlocutor_Name en)
  {
    return 6;
  }
  /// <summary>
  /// Member _01 maps to 0, _02 to 1 and _03 to 2, so each index is one less than the number in the
  /// member's name.
  /// </summary>
  public static int GetIndex(this LocEnum_Item_Name a)
  {
    switch (a)
    {
      case LocEnum_Item_Name._01:
        return 0;
      case LocEnum_Item_Name._02:
        return 1;
      case LocEnum_Item_Name._03:
        return 2;
    }
    return 0;
  }

  /// <summary>
  /// Inverse of the item-name GetIndex; 1 gives _02, and any out-of-range input gives _01.
  /// </summary>
  public static LocEnum_Item_Name ConvertTo_LocEnum_Item_Name(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Item_Name._01;
      case 1:
        return LocEnum_Item_Name._02;
      case 2:
        return LocEnum_Item_Name._03;
      default:
        return LocEnum_Item_Name._01;
    }
  }

  /// <summary>
  /// Three members, indices 0 to 2.
  /// </summary>
  public static int GetCount(LocEnum_Item_Name en)
  {
    return 3;
  }
  /// <summary>
  /// Three tags in the order LuckyCharm, HardwareWallet, Clothes at 0, 1 and 2; unlisted values
  /// give 0.
  /// </summary>
  public static int GetIndex(this LocEnum_Item_Tag a)
  {
    switch (a)
    {
      case LocEnum_Item_Tag.LuckyCharm:
        return 0;
      case LocEnum_Item_Tag.HardwareWallet:
        return 1;
      case LocEnum_Item_Tag.Clothes:
        return 2;
    }
    return 0;
  }

  /// <summary>
  /// 2 gives Clothes; input outside 0 to 2 gives LuckyCharm.
  /// </summary>
  public static LocEnum_Item_Tag ConvertTo_LocEnum_Item_Tag(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Item_Tag.LuckyCharm;
      case 1:
        return LocEnum_Item_Tag.HardwareWallet;
      case 2:
        return LocEnum_Item_Tag.Clothes;
      default:
        return LocEnum_Item_Tag.LuckyCharm;
    }
  }

  /// <summary>
  /// Three members.
  /// </summary>
  public static int GetCount(LocEnum_Item_Tag en)
  {
    return 3;
  }
  /// <summary>
  /// Short_Description at 0 and Long_Description at 1; this is the GetIndex that
  /// ReturnIndexOfUnknownLocEnum reaches for a marketing value.
  /// </summary>
  public static int GetIndex(this LocEnum_Marketing a)
  {
    switch (a)
    {
      case LocEnum_Marketing.Short_Description:
        return 0;
      case LocEnum_Marketing.Long_Description:
        return 1;
    }
    return 0;
  }

  /// <summary>
  /// Any value other than 1 gives Short_Description.
  /// </summary>
  public static LocEnum_Marketing ConvertTo_LocEnum_Marketing(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Marketing.Short_Description;
      case 1:
        return LocEnum_Marketing.Long_Description;
      default:
        return LocEnum_Marketing.Short_Description;
    }
  }

  /// <summary>
  /// Two members.
  /// </summary>
  public static int GetCount(LocEnum_Marketing en)
  {
    return 2;
  }
  /// <summary>
  /// Placeholder takes index 0, LevelSelector 1 and StageRevisiting 2; unlisted values also give 0.
  /// </summary>
  public static int GetIndex(this LocEnum_Tutorial a)
  {
    switch (a)
    {
      case LocEnum_Tutorial.Placeholder:
        return 0;
      case LocEnum_Tutorial.LevelSelector:
        return 1;
      case LocEnum_Tutorial.StageRevisiting:
        return 2;
    }
    return 0;
  }

  /// <summary>
  /// Inverse of the tutorial GetIndex; 3 or more, or any negative value, gives Placeholder.
  /// </summary>
  public static LocEnum_Tutorial ConvertTo_LocEnum_Tutorial(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_Tutorial.Placeholder;
      case 1:
        return LocEnum_Tutorial.LevelSelector;
      case 2:
        return LocEnum_Tutorial.StageRevisiting;
      default:
        return LocEnum_Tutorial.Placeholder;
    }
  }

  /// <summary>
  /// Three members, indices 0 to 2.
  /// </summary>
  public static int GetCount(LocEnum_Tutorial en)
  {
    return 3;
  }
  /// <summary>
  /// Forty-five members indexed 0 to 44 in listing order, from Ok at 0 to Pause at 44.
  /// LocEnum_UIGeneral is also the first type LocalizationEnumBelongsToCategory tests.
  /// </summary>
  public static int GetIndex(this LocEnum_UIGeneral a)
  {
    switch (a)
    {
      case LocEnum_UIGeneral.Ok:
        return 0;
      case LocEnum_UIGeneral.Delete:
        return 1;
      case LocEnum_UIGeneral.SelectSaveSlot:
        return 2;
      case LocEnum_UIGeneral.Slot:
        return 3;
      case LocEnum_UIGeneral.GameTime:
        return 4;
      case LocEnum_UIGeneral.Hour:
        return 5;
      case LocEnum_UIGeneral.Hours:
        return 6;
      case LocEnum_UIGeneral.Minute:
        return 7;
      case LocEnum_UIGeneral.Minutes:
        return 8;
      case LocEnum_UIGeneral.Achievements:
        return 9;
      case LocEnum_UIGeneral.ChoicesMade:
        return 10;
      case LocEnum_UIGeneral.Enabled:
        return 11;
      case LocEnum_UIGeneral.Disabled:
        return 12;
      case LocEnum_UIGeneral.ClickToStartGame:
        return 13;
      case LocEnum_UIGeneral.QualitySetting_1:
        return 14;
      case LocEnum_UIGeneral.QualitySetting_2:
        return 15;
      case LocEnum_UIGeneral.QualitySetting_3:
        return 16;
      case LocEnum_UIGeneral.QualitySetting_4:
        return 17;
      case LocEnum_UIGeneral.Empty:
        return 18;
      case LocEnum_UIGeneral.Corrupted:
        return 19;
      case LocEnum_UIGeneral.Cancel:
        return 20;
      case LocEnum_UIGeneral.SelectedLanguage:
        return 21;
      case LocEnum_UIGeneral.Choose_Language:
        return 22;
      case LocEnum_UIGeneral.Music_volume:
        return 23;
      case LocEnum_UIGeneral.Sound_volume:
        return 24;
      case LocEnum_UIGeneral.Quality:
        return 25;
      case LocEnum_UIGeneral.ScreenResolution:
        return 26;
      case LocEnum_UIGeneral.WindowedMode:
        return 27;
      case LocEnum_UIGeneral.Apply:
        return 28;
      case LocEnum_UIGeneral.VSync:
        return 29;
      case LocEnum_UIGeneral.Settings:
        return 30;
      case LocEnum_UIGeneral.BackToMenu:
        return 31;
      case LocEnum_UIGeneral.Lenguage:
        return 32;
      case LocEnum_UIGeneral.ReportABug:
        return 33;
      case LocEnum_UIGeneral.Extras:
        return 34;
      case LocEnum_UIGeneral.QuitGame:
        return 35;
      case LocEnum_UIGeneral.QuitToTitleScreen:
        return 36;
      case LocEnum_UIGeneral.BackToGame:
        return 37;
      case LocEnum_UIGeneral.MainMenu:
        return 38;
      case LocEnum_UIGeneral.ClickToContinue:
        return 39;
      case LocEnum_UIGeneral.Begin:
        return 40;
      case LocEnum_UIGeneral.SureDeleteSave:
        return 41;
      case LocEnum_UIGeneral.Loading:
        return 42;
      case LocEnum_UIGeneral.Skip:
        return 43;
      case LocEnum_UIGeneral.Pause:
        return 44;
    }
    return 0;
  }

  /// <summary>
  /// Inverse of the UIGeneral GetIndex; for example, 41 gives SureDeleteSave and 44 gives Pause.
  /// </summary>
  public static LocEnum_UIGeneral ConvertTo_LocEnum_UIGeneral(int value)
  {
    switch (value)
    {
      case 0:
        return LocEnum_UIGeneral.Ok;
      case 1:
        return LocEnum_UIGeneral.Delete;
      case 2:
        return LocEnum_UIGeneral.SelectSaveSlot;
      case 3:
        return LocEnum_UIGeneral.Slot;
      case 4:
        return LocEnum_UIGeneral.GameTime;
      case 5:
        return LocEnum_UIGeneral.Hour;
      case 6:
        return LocEnum_UIGeneral.Hours;
      case 7:
        return LocEnum_UIGeneral.Minute;
      case 8:
        return LocEnum_UIGeneral.Minutes;
      case 9:
        return LocEnum_UIGeneral.Achievements;
      case 10:
        return LocEnum_UIGeneral.ChoicesMade;
      case 11:
        return LocEnum_UIGeneral.Enabled;
      case 12:
        return LocEnum_UIGeneral.Disabled;
      case 13:
        return LocEnum_UIGeneral.ClickToStartGame;
      case 14:
        return LocEnum_UIGeneral.QualitySetting_1;
      case 15:
        return LocEnum_UIGeneral.QualitySetting_2;
      case 16:
        return LocEnum_UIGeneral.QualitySetting_3;
      case 17:
        return LocEnum_UIGeneral.QualitySetting_4;
      case 18:
        return LocEnum_UIGeneral.Empty;
      case 19:
        return LocEnum_UIGeneral.Corrupted;
      case 20:
        return LocEnum_UIGeneral.Cancel;
      case 21:
        return LocEnum_UIGeneral.SelectedLanguage;
      case 22:
        return LocEnum_UIGeneral.Choose_Language;
      case 23:
        return LocEnum_UIGeneral.Music_volume;
      case 24:
        return LocEnum_UIGeneral.Sound_volume;
      case 25:
        return LocEnum_UIGeneral.Quality;
      case 26:
        return LocEnum_UIGeneral.ScreenResolution;
      case 27:
        return LocEnum_UIGeneral.WindowedMode;
      case 28:
        return LocEnum_UIGeneral.Apply;
      case 29:
        return LocEnum_UIGeneral.VSync;
      case 30:
        return LocEnum_UIGeneral.Settings;
      case 31:
        return LocEnum_UIGeneral.BackToMenu;
      case 32:
        return LocEnum_UIGeneral.Lenguage;
      case 33:
        return LocEnum_UIGeneral.ReportABug;
      case 34:
        return LocEnum_UIGeneral.Extras;
      case 35:
        return LocEnum_UIGeneral.QuitGame;
      case 36:
        return LocEnum_UIGeneral.QuitToTitleScreen;
      case 37:
        return LocEnum_UIGeneral.BackToGame;
      case 38:
        return LocEnum_UIGeneral.MainMenu;
      case 39:
        return LocEnum_UIGeneral.ClickToContinue;
      case 40:
        return LocEnum_UIGeneral.Begin;
      case 41:
        return LocEnum_UIGeneral.SureDeleteSave;
      case 42:
        return LocEnum_UIGeneral.Loading;
      case 43:
        return LocEnum_UIGeneral.Skip;
      case 44:
        return LocEnum_UIGeneral.Pause;
      // 45 and above, or negative input, becomes Ok, which is also what index 0 gives.
      default:
        return LocEnum_UIGeneral.Ok;
    }
  }

  /// <summary>
  /// 45, one past the highest index 44.
  /// </summary>
  public static int GetCount(LocEnum_UIGeneral en)
  {
    return 45;
  }
  /// <summary>
  /// Two members, HowToBuyTutorial at 0 and AbilitiesTutorial at 1; this type is not among those
  /// the two generic helpers recognise.
  /// </summary>
  public static int GetIndex(this TutorialDefinitionsEnum a)
  {
    switch (a)
    {
      case TutorialDefinitionsEnum.HowToBuyTutorial:
        return 0;
      case TutorialDefinitionsEnum.AbilitiesTutorial:
        return 1;
    }
    return 0;
  }

  /// <summary>
  /// Any value other than 1 gives HowToBuyTutorial.
  /// </summary>
  public static TutorialDefinitionsEnum ConvertTo_TutorialDefinitionsEnum(int value)
  {
    switch (value)
    {
      case 0:
        return TutorialDefinitionsEnum.HowToBuyTutorial;
      case 1:
        return TutorialDefinitionsEnum.AbilitiesTutorial;
      default:
        return TutorialDefinitionsEnum.HowToBuyTutorial;
    }
  }

  /// <summary>
  /// Two members, matching indices 0 and 1.
  /// </summary>
  public static int GetCount(TutorialDefinitionsEnum en)
  {
    return 2;
  }
}
