// The sample content the game's assets would hold: config, characters, levels, dialogue graphs,
// texts in two languages, skills, cards, placeholder art.
using System;
using System.Collections.Generic;
using BigOS.Localization;
using BigOS.Localization.DialogueSystem;
using UnityEngine;
using XNode;

/// <summary>
/// Builds every sample asset in memory and keeps it in static fields for the scene setup to read: a
/// two-language vocabulary, a per-language dialogue text table, speaker, label, skill and scene
/// graphs, character and level definitions grouped into folders and threads, and a few config
/// objects. Create must run first, and it rebuilds everything on each call. Each node helper gives
/// its node a numeric id and records the English and Polish text under that id through T. The ids
/// spread across the graphs are therefore keys into the text table, and the ranges used here never
/// overlap. Nodes are linked with C, from a named output port to the target's "enter" port.
/// </summary>
public static class Content
{
    public static MainConfig mainConfig;
    public static Level.GatheredLevels gatheredLevels;
    /// <summary>
    /// Filled by Girl in call order, so index 0 is the first character created, and Girl stores
    /// that same index on the definition.
    /// </summary>
    public static List<GirlDefinition> girls = new List<GirlDefinition>();
    /// <summary>"A 0 0", "A 0 1", "A 1 0", "B 0 0".</summary>
    public static List<LevelDefinition> levels = new List<LevelDefinition>();
    /// <summary>Every graph, for DialogueCore.sourceGraphs.</summary>
    public static List<DTSGraph> graphs = new List<DTSGraph>();
    /// <summary>
    /// Set inside Create. skillGraph must be assigned before any Skill call, because Skill adds its
    /// nodes straight to it.
    /// </summary>
    public static DTSGraph directionsGraph, abilityGraph, skillGraph, interlocutorsGraph;
    public static DTSGraph affectionPositiveGraph, affectionNegativeGraph;
    public static VocabularyCore vocabulary;
    /// <summary>
    /// Holds one DialogueLanguageTable per language, English at index 0 and Polish at index 1. T
    /// appends to both, so this object must exist before any text is recorded.
    /// </summary>
    public static DialogueIDsSystem dialogueIds;
    public static Texture2D placeholderTexture;
    public static Sprite placeholderSprite;
    public static AudioClip music, ambience;
    public static WowEffectSetup wowEffectSetup;
    public static DiagnosticsSave diagnosticsSave;

    // Vocabulary texts by enum member name: "Name=English|Polish" (Polish left out = falls back to English).
    const string Vocab = @"Ok=OK|OK
Delete=Delete|Usuń
SelectSaveSlot=Select a save slot|Wybierz zapis
Slot=Slot|Miejsce
GameTime=Game time|Czas gry
Hour=hour|godzina
Hours=hours|godzin
Minute=minute|minuta
Minutes=minutes|minut
Achievements=Achievements|Osiągnięcia
ChoicesMade=Choices made|Dokonane wybory
Enabled=Enabled|Włączone
Disabled=Disabled|Wyłączone
ClickToStartGame=Click to start the game|Kliknij, aby zacząć grę
QualitySetting_1=Low|Niska
QualitySetting_2=Medium|Średnia
QualitySetting_3=High|Wysoka
QualitySetting_4=Ultra|Najwyższa
Empty=Empty|Pusty
Corrupted=Corrupted|Uszkodzony
Cancel=Cancel|Anuluj
SelectedLanguage=English|Polski
Choose_Language=Choose language|Wybierz język
Music_volume=Music volume|Głośność muzyki
Sound_volume=Sound volume|Głośność dźwięków
Quality=Quality|Jakość
ScreenResolution=Screen resolution|Rozdzielczość
WindowedMode=Windowed mode|Tryb okienkowy
Apply=Apply|Zastosuj
VSync=VSync|Synchronizacja pionowa
Settings=Settings|Ustawienia
BackToMenu=Back to menu|Powrót do menu
Lenguage=Language|Język
ReportABug=Report a bug|Zgłoś błąd
Extras=Extras|Dodatki
QuitGame=Quit game|Wyjdź z gry
QuitToTitleScreen=Quit to title screen|Wyjdź do ekranu tytułowego
BackToGame=Back to game|Wróć do gry
MainMenu=Main menu|Menu główne
ClickToContinue=Click to continue|Kliknij, aby kontynuować
Begin=Begin|Zacznij
SureDeleteSave=Delete this save?|Usunąć ten zapis?
Loading=Loading|Wczytywanie
Skip=Skip|Pomiń
Pause=Pause|Pauza
Placeholder=Tutorial|Samouczek
LevelSelector=Pick your next scene here.|Tutaj wybierasz następną scenę.
StageRevisiting=You can revisit finished scenes.|Możesz wracać do ukończonych scen.
Yes=Yes|Tak
No=No|Nie
And=and|i
Cash=Cash|Gotówka
Speed=Speed|Szybkość
Buy=Buy|Kup
Sell=Sell|Sprzedaj
Second=second|sekunda
Seconds=seconds|sekund
Continue=Continue|Dalej
StartConversation=Start conversation|Rozpocznij rozmowę
TalkAgain=Talk again|Porozmawiaj ponownie
Finished=Finished|Ukończono
ConversationStart=Conversation start|Początek rozmowy
StartHeader=Start|Start
Dialogues=Dialogues|Dialogi
AgeDisclamer=All characters are 18 or older.|Wszystkie postacie mają ukończone 18 lat.
Success=Success|Sukces
Failure=Failure|Porażka
Difficulty=Difficulty|Trudność
Answer=Answer|Odpowiedź
RollDice=Roll the dice|Rzuć kością
WhatNow=What now?|Co teraz?
PerkTree=Perk tree|Drzewko atutów
Congratulations=Congratulations!|Gratulacje!
CongratulationsText=You finished every scene for now.|Na razie ukończyłeś wszystkie sceny.
Level=Level {0}|Poziom {0}
Experience=experience|doświadczenia
PerkPoints=Perk points: {0}|Punkty atutów: {0}
ThisPerkIsUnavailable=This perk is unavailable|Ten atut jest niedostępny
YouOwnThisPerk=You own this perk|Masz ten atut
YouCanUnlockThisPerkBySpendingOnePerkPoint=You can unlock this perk for one perk point|Możesz odblokować ten atut za jeden punkt
PerksActivated=Perks activated|Atuty włączone
CollectibleCards=Collectible cards|Karty kolekcjonerskie
YouOwnCards=You own {0} cards|Masz {0} kart
HoldLeftMouseToLevelUp=Hold the left mouse button to level up|Przytrzymaj lewy przycisk myszy, aby awansować
CanBeFoundAfterFaili=Can be found after failing|Do znalezienia po porażce
CanBeFoundAfterSucceding=Can be found after succeeding|Do znalezienia po sukcesie
canBefoundAtScene=Can be found in scene|Do znalezienia w scenie
ChoosePerk=Choose a perk|Wybierz atut
Perks=Perks|Atuty
CardCanBeFoundInSceneXAfter=Found in scene {0}\nafter {1}|Do znalezienia w scenie {0}\npo {1}
CardCanBeFoundInScene=Found in scene {0}|Do znalezienia w scenie {0}
Anon=You|Ty
Short_Description=A cozy story about coffee, parks and beaches.|Przytulna historia o kawie, parkach i plażach.
Long_Description=Meet Tami and Sara, talk, roll the dice and collect cards.|Poznaj Tami i Sarę, rozmawiaj, rzucaj kością i zbieraj karty.";

    /// <summary>
    /// The order of these enum types fixes the order of categories inside each vocabulary branch.
    /// </summary>
    static readonly Type[] categoryEnums = { typeof(LocEnum_UIGeneral), typeof(LocEnum_Tutorial), typeof(LocEnum_Glossary), typeof(LocEnum_Interlocutor_Name), typeof(LocEnum_Marketing) };

    /// <summary>
    /// Order matters here: the text table and skillGraph must exist before the helpers that write
    /// to them, and levels is indexed by the order of the Scene calls.
    /// </summary>
    public static void Create()
    {
        // Clearing the lists keeps a second call from appending duplicates, while the other fields
        // are simply replaced.
        graphs.Clear(); girls.Clear(); levels.Clear();
        placeholderTexture = new Texture2D(320, 180) { name = "Placeholder" };
        // The sprite covers the whole 320×180 texture with its pivot at the centre, and it is
        // reused for every portrait, icon, card image and cover set below.
        placeholderSprite = Sprite.Create(placeholderTexture, new Rect(0, 0, 320, 180), new Vector2(0.5f, 0.5f));
        placeholderSprite.name = "Placeholder";
        // Length is given in samples per channel, so 44100 * 30 at 44100 Hz makes a 30-second
        // stereo clip, and the ambience clip lasts 20 seconds.
        music = AudioClip.Create("Music", 44100 * 30, 2, 44100, false);
        ambience = AudioClip.Create("Ambience", 44100 * 20, 2, 44100, false);
        CreateVocabulary();
        dialogueIds = ScriptableObject.CreateInstance<DialogueIDsSystem>();
        dialogueIds.name = "DialogueIDsSystem";
        // Two tables, English then Polish, matching the two vocabulary branches and the two
        // indices T writes to.
        for (int l = 0; l < 2; l++) dialogueIds.languages.Add(new DialogueLanguageTable());

        interlocutorsGraph = G("Interlocutors");
        // Holds English and Polish names in pairs: entry 2i is English and 2i+1 is Polish, so i =
        // 1 gives Tami in both.
        string[] speakers = { "You", "Ty", "Tami", "Tami", "Sara", "Sara" };
        for (int i = 0; i < 3; i++)
        {
            InterlocutorData data = interlocutorsGraph.AddNode<InterlocutorData>();
            // The interlocutor index is what MonoMessage.interlocutor and
            // GirlDefinition.interlocutorDataIndex point at: 0 is the player, 1 Tami and 2 Sara.
            // Their ids run from 1 to 3.
            data.index = i; data.id = (uint)(i + 1); data.name = speakers[2 * i]; data.miniaturePortrait = placeholderSprite;
            // The colours for indices 1 and 2 are the same ones later given to the matching girl
            // definitions.
            data.color = i == 0 ? Color.white : i == 1 ? new Color(1f, 0.6f, 0.8f) : new Color(0.5f, 0.8f, 1f);
            T(data.id, speakers[2 * i], speakers[2 * i + 1]);
        }
        // Each Labels call makes one label per text pair. This gives three directions with ids
        // 11–13, four abilities with ids 21–24 at label indices 0–3, three positive affection
        // texts with ids 31–33 and two negative ones with ids 35–36.
        directionsGraph = Labels("Stage Directions", 11, "She smiles.", "Uśmiecha się.", "She looks away.", "Odwraca wzrok.", "She laughs.", "Śmieje się.");
        abilityGraph = Labels("Abilities", 21, "Charm", "Urok", "Wit", "Dowcip", "Empathy", "Empatia", "Courage", "Odwaga");
        affectionPositiveGraph = Labels("Affection Positive", 31, "(affection changed)", "(sympatia się zmieniła)",
            "{0} liked that.", "{0} to polubiła.", "{0} liked your wit.", "{0} doceniła twój dowcip.");
        affectionNegativeGraph = Labels("Affection Negative", 35, "(affection dropped)", "(sympatia spadła)", "{0} didn't like that.", "{0} tego nie polubiła.");

        skillGraph = G("Skills");
        // The trailing numbers are (paramType, bonus) pairs, so Charmer gives +2 to paramType 0
        // and +1 to paramType 1. It uses ids 41 and 42.
        AnonSkillDefinition charmer = Skill(0, 41, "Charmer", "Urodzony czaruś", "Your smile opens doors.", "Twój uśmiech otwiera drzwi.", 0, 2, 1, 1);
        // Quick Wit (+3 on paramType 1) and Brave Heart (+3 on paramType 3) each link their
        // "requires" input to Charmer's exit, so both sit below Charmer in the tree.
        Skill(1, 43, "Quick Wit", "Bystry umysł", "A joke for every occasion.", "Dowcip na każdą okazję.", 1, 3).GetInputPort("requires").Connect(charmer.GetOutputPort("exit"));
        Skill(2, 45, "Brave Heart", "Odważne serce", "Fear is just a feeling.", "Strach to tylko uczucie.", 3, 3).GetInputPort("requires").Connect(charmer.GetOutputPort("exit"));

        // The interlocutor argument (1 or 2) points at the speaker node with the same name. Ids
        // 61–62 and 63–64 hold each girl's name and story.
        GirlDefinition tami = Girl(0, "Tami", LocEnum_Interlocutor_Name.Tami, 1, new Color(1f, 0.6f, 0.8f), 61, "A student who loves coffee and jokes.", "Studentka, która kocha kawę i żarty.");
        GirlDefinition sara = Girl(1, "Sara", LocEnum_Interlocutor_Name.Sara, 2, new Color(0.5f, 0.8f, 1f), 63, "A surfer who is never afraid.", "Surferka, która nigdy się nie boi.");

        // A 0 0: answers, a dice answer (Wit 10) with success/failure, an affection with a card, music and ambience.
        DTSGraph g = Scene("A 0 0", tami, 151, "The Café", "Kawiarnia", "Meet Tami at the café", "Spotkaj Tami w kawiarni", "Tami sits alone with a cup of coffee.", "Tami siedzi sama przy kawie.");
        // M's third argument picks the speaker (1 is Tami, 0 the player), and the optional
        // trailing numbers are the directions and emote indices.
        MonoMessage m101 = M(g, 101, 1, "Oh, hi! I didn't expect you here.", "O, cześć! Nie spodziewałam się ciebie tutaj.", 1);
        MonoMessage m102 = M(g, 102, 0, "I come here every morning.", "Przychodzę tu każdego ranka.");
        MonoMessage m103 = M(g, 103, 1, "Do you want to sit with me?", "Chcesz usiąść ze mną?", 0, 1);
        MonoMessage m104 = M(g, 104, 1, "Great, sit down!", "Super, siadaj!", 2);
        MonoMessage m105 = M(g, 105, 1, "Ha! That was funny.", "Ha! To było zabawne.", 3, 2);
        MonoMessage m106 = M(g, 106, 1, "Hmm, I don't get it.", "Hmm, nie rozumiem.");
        MonoMessage m107 = M(g, 107, 1, "See you tomorrow, then!", "No to do jutra!");
        // A Start node opens each conversation graph and feeds its first message.
        C(g.AddNode<Start>(), m101); C(m101, m102); C(m102, m103);
        // All three answers hang from m103's exit, which gives the player a choice of three.
        C(m103, A(g, 111, "Sure, I'd love to.", "Jasne, chętnie.", m104));
        // Dice paramType 1 matches the Wit label index in abilityGraph. Success goes on to m105
        // and failure to m106.
        C(m103, A(g, 112, "Tell her a joke.", "Opowiedz jej dowcip.", Dice(g, 1, 10, m105, m106)));
        C(m103, A(g, 113, "Maybe another time.", "Może innym razem.", m107));
        C(m104, m107); C(m106, m107);
        // Score 30 of scoreType 2 on girl 1. The card uses id 121 for its name and 122 for its
        // description.
        C(m105, Affection(g, 30, 2, 1, 1001, 121, "Tami laughing", "Śmiejąca się Tami", "A joke that landed.", "Udany dowcip.", m107));
        // Audio nodes are left unconnected, and their metadata string names the kind of track they
        // carry.
        Audio(g, "Music", music); Audio(g, "Ambience", ambience);

        // A 0 1: IfCulture branches, an affection without a card, ambience.
        g = Scene("A 0 1", tami, 251, "The Park", "Park", "Walk with Tami in the park", "Spaceruj z Tami po parku", "Tami wants to show you her favourite spot.", "Tami chce pokazać ci swoje ulubione miejsce.");
        MonoMessage m201 = M(g, 201, 1, "Nice weather for a walk, isn't it?", "Ładna pogoda na spacer, prawda?");
        MonoMessage m204 = M(g, 204, 0, "Sounds good to me.", "Brzmi dobrze.");
        MonoMessage m202 = M(g, 202, 1, "Let's drink some tea by the lake.", "Napijmy się herbaty nad jeziorem.");
        MonoMessage m203 = M(g, 203, 1, "Let's grab a coffee by the lake.", "Chodźmy na kawę nad jezioro.");
        IfCulture culture = g.AddNode<IfCulture>();
        // IfCulture sends exitTrue to the tea line and exitFalse to the coffee line, and both
        // paths rejoin at m204.
        C(g.AddNode<Start>(), m201); C(m201, culture); C(culture, m202, "exitTrue"); C(culture, m203, "exitFalse"); C(m202, m204); C(m203, m204);
        // A cardId of 0 makes Affection return before it creates a card, so the text arguments may
        // be null here.
        C(m204, Affection(g, 0, 1, 1, 2001, 0, null, null, null, null, M(g, 205, 1, "I'm glad you came.", "Cieszę się, że przyszedłeś.", 1, 1)));
        Audio(g, "Ambience", ambience);

        // A 1 0: a plain conversation (chapter 1).
        g = Scene("A 1 0", tami, 351, "The Library", "Biblioteka", "Find Tami in the library", "Znajdź Tami w bibliotece", "Tami is studying for an exam.", "Tami uczy się do egzaminu.");
        MonoMessage m301 = M(g, 301, 1, "Shh, this is a library.", "Ciii, to jest biblioteka.", 2);
        MonoMessage m302 = M(g, 302, 0, "Sorry! Can I help you study?", "Przepraszam! Pomóc ci w nauce?");
        C(g.AddNode<Start>(), m301); C(m301, m302);
        C(m302, M(g, 303, 1, "Only if you stay quiet.", "Tylko jeśli będziesz cicho."));

        // B 0 0: Sara; a dice answer (Courage 12), a negative affection with a card, music. Unlocks after "A 0 1".
        g = Scene("B 0 0", sara, 451, "The Beach", "Plaża", "Meet Sara at the beach", "Spotkaj Sarę na plaży", "Sara is watching the waves.", "Sara patrzy na fale.");
        // levels[3] is the definition that Scene has just added, because levels grows in Scene
        // call order. This line must therefore come after that call.
        levels[3].conditionalUnlock = "A 0 1";
        MonoMessage m401 = M(g, 401, 2, "The sea is so calm today.", "Morze jest dziś takie spokojne.", 1);
        MonoMessage m402 = M(g, 402, 0, "Want to go for a swim?", "Idziemy popływać?");
        MonoMessage m403 = M(g, 403, 2, "You won! Not bad.", "Wygrałeś! Nieźle.", 0, 1);
        MonoMessage m404 = M(g, 404, 2, "Ha, I won!", "Ha, wygrałam!");
        MonoMessage m405 = M(g, 405, 2, "Thanks for today.", "Dzięki za dzisiaj.", 1);
        C(g.AddNode<Start>(), m401); C(m401, m402);
        C(m402, A(g, 411, "Race you to the buoy!", "Ścigajmy się do boi!", Dice(g, 3, 12, m403, m404)));
        C(m402, A(g, 412, "Let's just sit here.", "Posiedźmy tu po prostu.", m405));
        C(m403, m405); C(m404, m405);
        // Score 10 with scoreType -1 on girl 2, and the card uses ids 421 and 422.
        C(m405, Affection(g, 10, -1, 2, 4001, 421, "Sara at sea", "Sara nad morzem", "A day at the beach.", "Dzień na plaży.", M(g, 406, 0, "See you soon, Sara.", "Do zobaczenia, Saro.")));
        Audio(g, "Music", music);

        gatheredLevels = ScriptableObject.CreateInstance<Level.GatheredLevels>();
        gatheredLevels.name = "GatheredLevels";
        // Gets a copy of the list, so later changes to girls do not reach the gathered levels.
        gatheredLevels.girlDefinitions = new List<GirlDefinition>(girls);
        // Two folders are made. The first holds the threads [A 0 0, A 0 1] and [A 1 0], and the
        // second holds [B 0 0]. SlotDefaults unlocks only folder 0 at the start.
        gatheredLevels.levelFolders = new List<Level.LevelFolder>
        {
            Folder(new[] { levels[0], levels[1] }, new[] { levels[2] }),
            Folder(new[] { levels[3] }),
        };

        mainConfig = ScriptableObject.CreateInstance<MainConfig>();
        mainConfig.name = "MainConfig";
        mainConfig.noLevelArtSprite = placeholderSprite;
        // The curve runs linearly from (0, 50) to (10, 950), so it evaluates to 50 + 90 * x, for
        // example 500 at x = 5.
        mainConfig.LevelingCurve = AnimationCurve.Linear(0, 50, 10, 950);

        wowEffectSetup = ScriptableObject.CreateInstance<WowEffectSetup>();
        // positiveProgress rises from 0 to 1 over unit time, and negativeProgress falls from 1 to
        // 0.
        wowEffectSetup.positiveProgress = AnimationCurve.Linear(0, 0, 1, 1);
        wowEffectSetup.negativeProgress = AnimationCurve.Linear(0, 1, 1, 0);
        wowEffectSetup.fireDelay = 0.2f;
        diagnosticsSave = ScriptableObject.CreateInstance<DiagnosticsSave>();
        // This must name an existing level, and "A 0 0" is the first one created.
        diagnosticsSave.currentlySelectedLevel = "A 0 0";
        diagnosticsSave.currentlySelectedSignature = "";
    }

    /// <summary>
    /// Parses Vocab into a map from name to texts. It then builds one VocabularyBranch per
    /// language, each holding one category per enum in categoryEnums, in that order.
    /// </summary>
    static void CreateVocabulary()
    {
        var texts = new Dictionary<string, string[]>();
        // Every line must contain '=' and no text may hold a second '=', since only parts[0] and
        // parts[1] are read. The verbatim string keeps "\n" inside an entry as two plain
        // characters, so that entry is not split.
        foreach (string line in Vocab.Split('\n'))
        {
            // TrimEnd removes the carriage return left by CRLF line ends. A repeated name would
            // overwrite the earlier entry.
            string[] parts = line.TrimEnd('\r').Split('=');
            texts[parts[0]] = parts[1].Split('|');
        }
        vocabulary = ScriptableObject.CreateInstance<VocabularyCore>();
        vocabulary.name = "VocabularyCore";
        for (int l = 0; l < 2; l++)
        {
            var branch = new VocabularyBranch();
            foreach (Type type in categoryEnums)
            {
                // The array is sized by the enum's member count, and each value is written at the
                // slot that ReturnIndexOfUnknownLocEnum returns for it.
                var entries = new VocabularyEntry[Enum.GetValues(type).Length];
                foreach (object value in Enum.GetValues(type))
                {
                    string name = value.ToString();
                    string[] text;
                    // A member without a Vocab line uses its own name with underscores turned into
                    // spaces as its English text, so a member Music_volume with no line would read
                    // "Music volume".
                    string english = texts.TryGetValue(name, out text) ? text[0] : name.Replace('_', ' ');
                    // Branch 0 takes the English text, and branch 1 takes the second part of the
                    // line when there is one.
                    entries[value.ReturnIndexOfUnknownLocEnum()] = new VocabularyEntry { name = name, text = l == 0 ? english : text != null && text.Length > 1 ? text[1] : "" };
                }
                branch.categories.Add(new VocabularyCategory { currentEntries = new List<VocabularyEntry>(entries) });
            }
            vocabulary.branches.Add(branch);
        }
    }

    /// <summary>
    /// Adds the same id to both language tables, English at index 0 and Polish at index 1. The ids
    /// passed here from Create never repeat.
    /// </summary>
    static void T(uint id, string en, string pl)
    {
        dialogueIds.languages[0].entries.Add(new DialLocEntry { id = id, content = en, directions = "" });
        dialogueIds.languages[1].entries.Add(new DialLocEntry { id = id, content = pl, directions = "" });
    }

    /// <summary>
    /// Every graph made here is registered in graphs, which DialogueCore later receives as its
    /// source list.
    /// </summary>
    static DTSGraph G(string name)
    {
        DTSGraph graph = ScriptableObject.CreateInstance<DTSGraph>();
        graph.name = name;
        graphs.Add(graph);
        return graph;
    }

    /// <summary>
    /// Links an output port to the target's "enter" input. The default port is "exit", while
    /// DiceTest and IfCulture are wired through "exitTrue" and "exitFalse".
    /// </summary>
    static void C(Node from, Node to, string port = "exit")
    {
        from.GetOutputPort(port).Connect(to.GetInputPort("enter"));
    }

    /// <summary>
    /// The index is set explicitly, so a graph can skip indices, as Scene does when it uses 0 and
    /// 2.
    /// </summary>
    static DialogueLabel Label(DTSGraph graph, int index, uint id, string en, string pl)
    {
        DialogueLabel label = graph.AddNode<DialogueLabel>();
        label.index = index; label.id = id; label.content = en; label.name = "Label " + index;
        T(id, en, pl);
        return label;
    }

    // Labels 0..n-1 with ids firstId.. from (English, Polish) pairs.
    static DTSGraph Labels(string name, uint firstId, params string[] texts)
    {
        DTSGraph graph = G(name);
        // The loop runs texts.Length / 2 times, so an odd text count drops the last string. The
        // four strings for Affection Negative, for example, give labels 0–1 with ids 35 and 36.
        for (int i = 0; i < texts.Length / 2; i++) Label(graph, i, firstId + (uint)i, texts[2 * i], texts[2 * i + 1]);
        return graph;
    }

    /// <summary>
    /// The node keeps only the id and not the text; T stores both language texts in the tables
    /// under that id.
    /// </summary>
    static MonoMessage M(DTSGraph graph, uint id, int interlocutor, string en, string pl, int directions = 0, int emote = 0)
    {
        MonoMessage message = graph.AddNode<MonoMessage>();
        message.id = id; message.interlocutor = interlocutor; message.directions = directions; message.emote = emote;
        message.name = "Message " + id;
        T(id, en, pl);
        return message;
    }

    /// <summary>
    /// Unlike M, the answer also keeps its English text in content. It is linked to next before
    /// being returned, so callers only need to link the answer's input.
    /// </summary>
    static Answer A(DTSGraph graph, uint id, string en, string pl, DialogueNode next)
    {
        Answer answer = graph.AddNode<Answer>();
        answer.id = id; answer.content = en; answer.name = "Answer " + id;
        T(id, en, pl);
        C(answer, next);
        return answer;
    }

    static DiceTest Dice(DTSGraph graph, int paramType, int difficulty, DialogueNode success, DialogueNode failure)
    {
        DiceTest dice = graph.AddNode<DiceTest>();
        dice.paramType = paramType; dice.difficulty = difficulty;
        C(dice, success, "exitTrue"); C(dice, failure, "exitFalse");
        return dice;
    }

    // An AffectionNode leading to next; cardId > 0 hangs a card (ids cardId, cardId + 1) from it.
    static AffectionNode Affection(DTSGraph graph, int score, int scoreType, int girl, int identifier, uint cardId, string en, string pl, string en2, string pl2, DialogueNode next)
    {
        AffectionNode affection = graph.AddNode<AffectionNode>();
        affection.score = score; affection.scoreType = scoreType; affection.AffectedGirl = girl; affection.identifier = identifier;
        C(affection, next);
        // Even without a card the node still leads to next, because it is connected before this
        // return.
        if (cardId == 0) return affection;
        CollectibleCardDefinition card = graph.AddNode<CollectibleCardDefinition>();
        // The card's name is its English title, and primaryImage and secondaryImage share the
        // placeholder sprite.
        card.id = cardId; card.secondID = cardId + 1; card.name = en; card.primaryImage = card.secondaryImage = placeholderSprite;
        T(cardId, en, pl); T(cardId + 1, en2, pl2);
        // The card hangs from the "card" output port, separate from the "exit" path to next.
        affection.GetOutputPort("card").Connect(card.GetInputPort("enter"));
        return affection;
    }

    static void Audio(DTSGraph graph, string metadata, AudioClip clip)
    {
        // The node is added to the graph without any connection.
        AudioNode audio = graph.AddNode<AudioNode>();
        audio.metadata = metadata; audio.clip = clip;
    }

    /// <summary>
    /// bonuses must come in (paramType, bonus) pairs, because an odd count would read past the
    /// array end at bonuses[i + 1].
    /// </summary>
    static AnonSkillDefinition Skill(int skillId, uint id, string name, string namePl, string description, string descriptionPl, params int[] bonuses)
    {
        AnonSkillDefinition skill = skillGraph.AddNode<AnonSkillDefinition>();
        skill.skillID = skillId; skill.skillName = name; skill.name = name; skill.skillIcon = placeholderSprite;
        skill.id = id; skill.secondID = id + 1;
        // Unlike a card, a skill stores its description under id and its name under id + 1.
        T(id, description, descriptionPl); T(id + 1, name, namePl);
        skill.bonuses = new List<ParamTypeBonus>();
        for (int i = 0; i < bonuses.Length; i += 2) skill.bonuses.Add(new ParamTypeBonus { paramType = bonuses[i], paramBonus = bonuses[i + 1] });
        return skill;
    }

    /// <summary>
    /// The main graph has label 0 holding the name in both languages (under id) and label 1 holding
    /// the story (under id + 1).
    /// </summary>
    static GirlDefinition Girl(int index, string name, LocEnum_Interlocutor_Name nameOfGirl, int interlocutor, Color color, uint id, string story, string storyPl)
    {
        GirlDefinition girl = ScriptableObject.CreateInstance<GirlDefinition>();
        girl.name = name; girl.index = index; girl.nameOfGirl = nameOfGirl; girl.interlocutorDataIndex = interlocutor;
        girl.color = color; girl.chibisHead = placeholderSprite;
        girl.girlMainGraph = Labels(name, id, name, name, story, storyPl);
        girls.Add(girl);
        return girl;
    }

    // A level definition and its conversation graph (same name), with label 0 (scene), label 2 (action) and the summary.
    static DTSGraph Scene(string name, GirlDefinition girl, uint id, string scene, string scenePl, string action, string actionPl, string summary, string summaryPl)
    {
        DTSGraph graph = G(name);
        Label(graph, 0, id, scene, scenePl);
        // Label index 1 is left unused. The scene text is label 0 with id, the action is label 2
        // with id + 1, and the summary takes id + 2, so A 0 0 uses ids 151–153.
        Label(graph, 2, id + 1, action, actionPl);
        Summary node = graph.AddNode<Summary>();
        node.id = id + 2; node.name = "Summary";
        T(node.id, summary, summaryPl);
        LevelDefinition def = ScriptableObject.CreateInstance<LevelDefinition>();
        // The definition and the graph share the name. Levels are referred to by that name
        // elsewhere, as in conditionalUnlock and the default selected level.
        def.name = def.autoname = name; def.girlDefinition = girl; def.conversationGraph = graph; def.coverArt = placeholderSprite;
        levels.Add(def);
        return graph;
    }

    /// <summary>
    /// Each array argument becomes one LevelThread, and level order within it is kept.
    /// </summary>
    static Level.LevelFolder Folder(params LevelDefinition[][] threads)
    {
        var folder = new Level.LevelFolder { levelThreads = new List<Level.LevelThread>() };
        foreach (LevelDefinition[] thread in threads)
            folder.levelThreads.Add(new Level.LevelThread { levelEntries = new List<Level.LevelEntry>(Array.ConvertAll(thread, d => new Level.LevelEntry { def = d })) });
        return folder;
    }
}
