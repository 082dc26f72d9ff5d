// The host's part: builds in code the scene that the scripts look up, with its prefabs and inspector
// values. Art is blank placeholders with names.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public const float StartingReputation = 10;

    public static void Load()
    {
        Engine.Reset();
        Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
        // Prefabs stay out of the running scene under an inactive holder.
        var prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);

        var gameController = Make("GameController", null);
        gameController.AddComponent<AudioSource>();
        var controller = gameController.AddComponent<Controller>();
        controller.Reputation = StartingReputation;
        controller.Charachters = new[] { Art("RitualClient"), Art("PalmClient"), Art("CardsClient"), Art("Silhouette") };
        controller.Audio_CardStart = new AudioClip { name = "CardStart" };
        controller.MusicMainBack = new AudioClip { name = "MainMusic" };
        controller.MiniGames = new AudioClip { name = "MiniGames" };
        controller.DialogWindow = DialogWindow(prefabs);
        controller.ChiromancyGame = Chiromancy(prefabs);
        controller.VoodooGame = Voodoo(prefabs);
        Make("MainTheme", null).AddComponent<AudioSource>();

        var canvas = Make("Canvas", null);
        canvas.AddComponent<Canvas>();
        Picture("BackgroundWithHero", canvas, 0, 0.5f, null);
        Label("SpeachText", Picture("SpeachBackground", canvas, 3.5f, 3, "SpeechBubble"), 0, 0);
        Picture("Shadow", canvas, 0, 0, "Shadow").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Picture("RaputationBar", canvas, -6, 4.5f, "ReputationBar");
        Label("ReputationInfo", canvas, -6, 4);
        Label("MoneyCount", canvas, 6, 4.5f);
        Picture("ButtonInvuteClient", canvas, 6, -4, "InviteButton").AddComponent<Button>();

        var cards = Make("CanvasCards", null);
        cards.AddComponent<Canvas>();
        var frame = Make("CardsFrame", cards);
        frame.AddComponent<GridLayoutGroup>();
        var cardController = frame.AddComponent<GameCardController>();
        cardController.Fronts = new[] { Art("TheSun"), Art("TheMoon"), Art("TheStar"), Art("TheTower"), Art("TheFool") };
        cardController.Back1 = Art("CardBack");
        cardController.Prefab = Picture("Card", prefabs, 0, 0, null);
        cardController.Prefab.AddComponent<GameCard>();
        Picture("CardClockTop", cards, 7.5f, 1, "Clock");
        Picture("CardClockBot", cards, 7.5f, -1, "Clock");

        var chiromancyCanvas = Make("CanvasChiromancy", null);
        chiromancyCanvas.AddComponent<Canvas>().enabled = false;
        Picture("ChiromancyClockTop", chiromancyCanvas, 7.5f, 1, "Clock");
        Picture("ChiromancyClockBot", chiromancyCanvas, 7.5f, -1, "Clock");

        var voodooCanvas = Make("CanvasVoodoo", null);
        voodooCanvas.AddComponent<Canvas>().enabled = false;
        var pins = voodooCanvas.AddComponent<voodooCanvasIgl>();
        pins.images = new GameObject[7];
        for (int i = 0; i < 7; i++) pins.images[i] = Picture("PinImage", voodooCanvas, -8 + 0.5f * i, -4.5f, "Pin");
    }

    static GameObject DialogWindow(GameObject prefabs)
    {
        var window = Picture("DialogWindow", prefabs, 0, 0, "DialogWindow");
        window.tag = "DialogWindowTag";
        window.AddComponent<DialogWindowController>();
        Label("DialogWindowText", window, 0, 1);
        Label("DialogWindowTextYes", Picture("DialogWindowButtonYes", window, -2, -1.5f, "Button").AddComponent<Button>().gameObject, 0, 0);
        Label("DialogWindowTextNo", Picture("DialogWindowButtonNo", window, 2, -1.5f, "Button").AddComponent<Button>().gameObject, 0, 0);
        return window;
    }

    static GameObject Chiromancy(GameObject prefabs)
    {
        var palm = Make("Chiromancy", prefabs);
        palm.AddComponent<SpriteRenderer>().sprite = Art("Palm");
        var head = palm.AddComponent<HeadOfChiromancy>();
        head.Timer = 20;
        head.line = new GameObject[6];
        var generation = palm.AddComponent<ChiromancyLineGeneration>();
        // Each line: its centre x, y and the half length along x or y.
        generation.Line1 = PalmLines("PalmLines1", prefabs,
            -2, 3.5f, 2, 0, 1, 2.1f, 2.5f, 0, -1, 0.7f, 3, 0, 2, -0.7f, 2, 0, -1.5f, -2.1f, 2.5f, 0, 0.5f, -3.5f, 3, 0);
        generation.Line2 = PalmLines("PalmLines2", prefabs,
            -6, 0, 0, 2.5f, -3.6f, 1, 0, 2, -1.2f, -0.5f, 0, 3, 1.2f, 0.5f, 0, 2.5f, 3.6f, -1, 0, 2, 6, 0, 0, 3);
        return palm;
    }

    static GameObject PalmLines(string name, GameObject prefabs, params float[] lines)
    {
        var layout = Make(name, prefabs);
        for (int i = 0; i < 6; i++)
        {
            float dx = lines[4 * i + 2], dy = lines[4 * i + 3];
            var line = Make("PalmLine", layout, lines[4 * i], lines[4 * i + 1]);
            Box(line, 2 * dx + 0.3f, 2 * dy + 0.3f);
            line.AddComponent<Animation>();
            line.AddComponent<SpriteRenderer>().sprite = Art("PalmLine");
            var trail = Make("Trail", line);
            trail.AddComponent<ParticleSystem>();
            // The ends lie nearer the camera than their line.
            var ends = new[] { Make("startPosition", line, -dx, -dy, -0.1f), Make("finishPosition", line, dx, dy, -0.1f) };
            var script = line.AddComponent<ChiromancyLine>();
            script.i = i;
            script.startPosition = ends[0];
            script.finishPosition = ends[1];
            script.line = trail;
            for (int e = 0; e < 2; e++)
            {
                Box(ends[e], 0.5f, 0.5f);
                var end = ends[e].AddComponent<ChiromancyLineStart>();
                end.otherPosition = ends[1 - e];
                end.line = line;
            }
        }
        return layout;
    }

    static GameObject Voodoo(GameObject prefabs)
    {
        var voodoo = Make("Voodoo", prefabs);
        var head = voodoo.AddComponent<HeadVoodoo>();
        head.Timer = 15;
        var doll = Make("VoodooDoll", voodoo, 0, 0.3f, -0.5f);
        Box(doll, 5.6f, 6);
        doll.AddComponent<SpriteRenderer>().sprite = Art("Doll");

        var target = Make("Voodu", prefabs);
        Box(target, 0.8f, 0.8f);
        target.AddComponent<SpriteRenderer>().sprite = Art("Voodu");
        target.AddComponent<Animation>();
        target.AddComponent<voodooDestoyObject>();
        target.AddComponent<vooduCircul>().turnOn = Art("VooduHit");
        var stuck = Make("StuckIgla", prefabs);
        stuck.AddComponent<SpriteRenderer>().sprite = Art("StuckIgla");
        stuck.AddComponent<voodooDestoyObject>();

        // Targets spawn around each zone, nearer the camera than the doll.
        var names = new[] { "LeftHand", "RightHand", "LeftFoot", "RightFoot", "Boody", "Head" };
        var places = new[] { -1.7f, 1.2f, 1.7f, 1.2f, -0.6f, -1.7f, 0.6f, -1.7f, 0, 0.4f, 0, 2.4f };
        head.zoneGen = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            head.zoneGen[i] = Make(names[i], voodoo, places[2 * i], places[2 * i + 1], -1);
            var generation = head.zoneGen[i].AddComponent<VooduGeneration>();
            generation.voodooObject = target;
            generation.headVoodoo = voodoo;
            generation.enabled = false;
        }

        // The pin's collider sits at its tip, 0.25 left of and 0.65 below its pivot.
        var pin = Make("Igla", voodoo, 5, -3);
        Box(pin, 0.8f, 0.8f, -0.25f, -0.65f);
        pin.AddComponent<SpriteRenderer>().sprite = Art("Igla");
        pin.AddComponent<AudioSource>();
        pin.AddComponent<vooduIgla>().iglaObject = stuck;
        return voodoo;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Picture(string name, GameObject parent, float x, float y, string sprite)
    {
        var g = Make(name, parent, x, y);
        g.AddComponent<Image>().sprite = sprite == null ? null : Art(sprite);
        return g;
    }

    static void Label(string name, GameObject parent, float x, float y) => Make(name, parent, x, y).AddComponent<Text>();

    static void Box(GameObject g, float width, float height, float x = 0, float y = 0)
    {
        var box = g.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
    }
}
