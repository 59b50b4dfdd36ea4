/*
 * Declares the enums for localization languages, text categories and per-category text keys, plus
 * enums for story triggers, curves, asset bundles and tutorial definitions. Each member has a
 * fixed integer value, not its position, so reordering members leaves stored or compared values
 * unchanged. Category names match the LocEnum_ key enums by suffix, though the Item_Name and
 * Item_Tag key enums have no category member.
 */
using UnityEngine;
using valvotor.bigos.localization;
/// <summary>
/// No language is assigned zero, so default(LocalizationLanguagesEnum) matches no named language.
/// </summary>
public enum LocalizationLanguagesEnum
{
English = 1723291850,
Polish = -1199761439,
German = -1024157184,
Chinese = 2119255999,
Chinese_Traditional = 1187526791,
Japanese = -257913573,
Turkish = -505849462,
French = -677281350,
Korean = 400070722,
Portuguese = 1518693969,
Russian = -1473969363,
Spanish = 120571422
}

/// <summary>
/// No category has the value zero, so an unset field of this type names no category.
/// </summary>
public enum LocalizationCategoriesEnum
{
UIGeneral = 32668648,
Tutorial = 1463624248,
Glossary = 1863469270,
Interlocutor_Name = -80273704,
Marketing = -1000752582
}
/// <summary>
/// A new member added without a value would get the previous member's value plus one, not a fixed
/// value of its own.
/// </summary>
public enum LocEnum_UIGeneral {
Ok = -828683728,
Delete = 1381996313,
SelectSaveSlot = 1656329665,
Slot = -1045866550,
GameTime = -17945577,
Hour = -1670867376,
Hours = -1483270941,
Minute = -2074125090,
Minutes = -178797907,
Achievements = 1716987850,
ChoicesMade = 1553714725,
Enabled = 634395589,
Disabled = 1484405454,
ClickToStartGame = -801169357,
QualitySetting_1 = -834087595,
QualitySetting_2 = -430803068,
QualitySetting_3 = -1996887009,
QualitySetting_4 = -1593602482,
Empty = 445671445,
Corrupted = 245574834,
Cancel = -1936577052,
SelectedLanguage = -1778910049,
Choose_Language = -1983619910,
Music_volume = 543680268,
Sound_volume = 2085343780,
Quality = 918989197,
ScreenResolution = -1868633504,
WindowedMode = 118710548,
Apply = 1548124618,
VSync = 1669618241,
Settings = 681682073,
BackToMenu = 1689083587,
Lenguage = -1286328572,
ReportABug = -321261513,
Extras = 1178546177,
QuitGame = 1403831767,
QuitToTitleScreen = 2126968662,
BackToGame = 1480663886,
MainMenu = 442195652,
ClickToContinue = 523184294,
Begin = -730673797,
SureDeleteSave = 1588818977,
Loading = -695375226,
Skip = 2025950741,
Pause = -1685034696,
}
public enum LocEnum_Tutorial {
Placeholder = -1019358273,
LevelSelector = -2142242621,
StageRevisiting = -1158689504,
}
public enum LocEnum_Glossary {
Yes = -1273337393,
No = 1496915101,
And = -1226284009,
Cash = -1919693263,
Speed = 338294183,
Buy = -1985798706,
Sell = -514974282,
Second = -1339960366,
Seconds = 555988671,
Continue = -1712002915,
StartConversation = -734491811,
TalkAgain = 1913337752,
Finished = 1756647240,
ConversationStart = -1736732119,
StartHeader = -965558661,
Dialogues = -1758032205,
AgeDisclamer = -1976252755,
Success = -1635027645,
Failure = -894977252,
Difficulty = -1001031141,
Answer = 2012935480,
RollDice = 72917390,
WhatNow = 238030040,
PerkTree = 241833218,
Congratulations = -1267886075,
CongratulationsText = -1908405798,
Level = 1594932300,
Experience = -1592477018,
PerkPoints = -1414331481,
ThisPerkIsUnavailable = 2047383432,
YouOwnThisPerk = 378357047,
YouCanUnlockThisPerkBySpendingOnePerkPoint = 1542778854,
PerksActivated = 182250226,
CollectibleCards = -516531709,
YouOwnCards = -902251838,
HoldLeftMouseToLevelUp = 552068225,
CanBeFoundAfterFaili = -1670551222,
CanBeFoundAfterSucceding = -2116685148,
canBefoundAtScene = 1725572038,
ChoosePerk = -364035579,
Perks = -1893454037,
CardCanBeFoundInSceneXAfter = -1988149636,
CardCanBeFoundInScene = 1215318490,
}
/// <summary>
/// The leading underscore is needed because C# identifiers cannot begin with a digit.
/// </summary>
public enum LocEnum_Item_Name {
_01 = 104529876,
_02 = 104529873,
_03 = 104529874,
}
public enum LocEnum_Item_Tag {
LuckyCharm = 780473421,
HardwareWallet = 245634837,
Clothes = 1076113546,
}
public enum LocEnum_Interlocutor_Name {
Anon = 63229764,
Tami = -353608899,
Sara = 2621533,
Niko = -1644016401,
Sayouri = -994992464,
Fia = 339799966,
}
public enum LocEnum_Marketing {
Short_Description = -487513693,
Long_Description = -1247461465,
}
/// <summary>
/// Uses explicit values like the localization enums, so a trigger's integer does not depend on
/// declaration order.
/// </summary>
public enum IntStoryTriggersEnum
{
TestQuest = 1252306588,
NyanacoStart = 1192864981
}
public enum CurveEnum
{
EaseInOut = 1334458179,
JumpAppear = -1954608363
}

/// <summary>
/// English has the same integer as LocalizationLanguagesEnum.English, so casting one through int
/// yields the other, though the two types still need an explicit cast.
/// </summary>
public enum AssetBundleEnum
{
nudity = -2085898629,
English = 1723291850,
English_NSFW = 55907001
}

/// <summary>
/// Neither member is zero, so a default value matches no tutorial.
/// </summary>
public enum TutorialDefinitionsEnum
{
HowToBuyTutorial = 2064252181,
AbilitiesTutorial = -962001394
}
