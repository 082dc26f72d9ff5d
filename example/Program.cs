// The host's part: loads the scene and runs its frames on commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "commands: wait S | click NAME [N] | move X Y | down | up | show";

    public static void Main()
    {
        Application.quitting += () => Environment.Exit(0);
        Scene.Load();
        Engine.Frame();
        Console.WriteLine(Help);
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                for (int n = (int)Math.Round(Number(1) / Time.deltaTime); n > 0; n--) Engine.Frame();
                break;
            case "click":
                var pressed = Engine.Active().Where(g => g.name == words[1]).ElementAtOrDefault(words.Length > 2 ? int.Parse(words[2]) : 0);
                if (pressed == null)
                {
                    Console.WriteLine("nothing active is called " + words[1]);
                    break;
                }
                pressed.GetComponent<Button>()?.onClick.Invoke();
                pressed.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
                Engine.Frame();
                break;
            case "move":
                // The pointer glides at most a quarter unit a frame, so what it passes gets enter and exit.
                var from = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                float x = Number(1) - from.x, y = Number(2) - from.y;
                int steps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(x * x + y * y) / 0.25));
                for (int s = 1; s <= steps; s++)
                {
                    Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(from.x + x * s / steps, from.y + y * s / steps, 0));
                    Engine.Frame();
                }
                break;
            case "down":
            case "up":
                Input.mouseHeld = words[0] == "down";
                Engine.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }

    // Each active object that shows a text, an image or a sprite or has a collider, but for those under a canvas that is off.
    static void Show()
    {
        var active = Engine.Active().ToList();
        foreach (var g in active)
        {
            var hidden = false;
            for (var t = g.transform; t != null; t = t.parent) hidden |= t.GetComponent<Canvas>() is Canvas c && !c.enabled;
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            var sprite = g.GetComponent<SpriteRenderer>();
            var parts = new[]
            {
                text == null ? null : "\"" + text.text + "\"",
                image == null || image.color.a == 0 ? null : string.Create(CultureInfo.InvariantCulture, $"image {image.sprite?.name} fill {image.fillAmount:0.##} {image.color}"),
                sprite == null ? null : $"sprite {sprite.sprite?.name} {sprite.color}",
                g.GetComponent<Collider2D>() == null ? null : "collider",
            }.Where(p => p != null).ToList();
            if (hidden || parts.Count == 0) continue;
            var same = active.Where(o => o.name == g.name).ToList();
            Console.WriteLine($"{g.name}{(same.Count > 1 ? " " + same.IndexOf(g) : "")} at {g.transform.position}: {string.Join(", ", parts)}");
        }
    }
}
