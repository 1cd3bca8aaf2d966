// The host's part that Unity plays: opens the start menu, feeds each line of standard input to a frame, prints the scene after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Subscribed before the first LoadScene, which raises sceneLoaded at once; otherwise the start
// menu stays empty and "click" finds no playbutton.
SceneManager.sceneLoaded += Host.LayOut;
SceneManager.LoadScene("startmenu");
// Starts with the empty string, so one frame runs and prints before any input is read; ReadLine
// gives null at end of input, which ends the loop.
for (var line = ""; line != null; line = Console.ReadLine())
{
    Host.Step(line);
    // Prints the active scene name, then each object's name, position and sprite name in scene
    // order; TrimEnd drops the space left when there is no sprite, so an object at the origin
    // without one shows as "playbutton (0.00, 0.00, 0.00)".
    Console.WriteLine(string.Join(" ", Engine.scene.Select(o => $"{o.name} {o.transform.position} {o.GetComponent<SpriteRenderer>()?.sprite?.name}".TrimEnd()).Prepend(SceneManager.GetActiveScene().name)));
}

public static class Host
{
    // One frame: "click" clicks the Play button, else "Axis=value" pairs, comma-separated.
    public static void Step(string line)
    {
        if (line == "click")
        {
            GameObject.Find("playbutton").GetComponent<Button>().onClick.Invoke();
        }
        else
        {
            // "Horizontal=1,Jump=1" sets two axes and an empty line sets none, so all read 0;
            // names may hold spaces, as "Reset cannon", and a pair without "=" throws on pair[1].
            foreach (var pair in line.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
            {
                Input.SetAxis(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
            }
        }
        // Frame clears the axes at its end, so each value set here lasts exactly one frame.
        Engine.Frame();
    }

    /// <summary>
    /// Layer 3 by default, the only layer that the 1 &lt;&lt; 3 masks below select.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, int layer = 3)
    {
        var box = new GameObject(name) { layer = layer };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Layer 0 keeps triggers out of those masks; isTrigger keeps Simulate from pushing bodies out,
    /// while overlaps that involve a Rigidbody2D still send OnTriggerEnter2D.
    /// </summary>
    static GameObject Trigger(string name, float x, float y, float width, float height)
    {
        var trigger = Box(name, x, y, width, height, 0);
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        return trigger;
    }

    static void Mover(GameObject platform, GameObject player, string direction, float whenturnaround, float speed, bool passivemove)
    {
        platform.AddComponent<Rigidbody2D>().isKinematic = true;
        var mover = platform.AddComponent<moveingplatform>();
        (mover.player, mover.direction, mover.whenturnaround, mover.speed, mover.passivemove) = (player, direction, whenturnaround, speed, passivemove);
    }

    // Lays out a scene by name: the start menu, or Tutorialpt1 built here; any other stays empty.
    public static void LayOut(Scene scene)
    {
        if (scene.name == "startmenu")
        {
            var play = new GameObject("playbutton");
            play.AddComponent<playbutton>().yourButton = play.AddComponent<Button>();
        }
        if (scene.name != "Tutorialpt1")
        {
            return;
        }
        var col = Box("col", 40, -1, 120, 2);
        // Layer 0, so BoxCasts through those masks never hit the player's own box.
        var player = Box("player", 0, 3, 1, 1, 0);
        player.AddComponent<Rigidbody2D>().gravityScale = 2;
        var incannon = new Sprite { name = "incannon" };
        player.AddComponent<SpriteRenderer>().sprite = incannon;
        var prefab = Trigger("resetcannon", 0, 0, 1, 1);
        prefab.AddComponent<resetcannon>();
        // Removed at once, so the template gets no Start, frame or contact; Instantiate still
        // copies its components into a "resetcannon(Clone)" that joins the scene.
        Engine.scene.Remove(prefab);
        var movement = player.AddComponent<bettermovement>();
        (movement.speed, movement.jumpHeight, movement.resetcannon, movement.incannonpic) = (5, 15, prefab, incannon);
        movement.outofcannon = new Sprite { name = "outofcannon" };
        foreach (var mask in new[] { "jumpableGround", "walljumpableGround" })
        {
            // Both fields are non-public, hence reflection; GetField gives null for a name that
            // does not exist, and the SetValue call then throws.
            typeof(bettermovement).GetField(mask, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(movement, new LayerMask { value = 1 << 3 });
        }
        var camera = new GameObject("camera").AddComponent<camera>();
        camera.player = player;
        var belt = Box("conveyor", 6, 1.75f, 4, 0.5f).AddComponent<conveyor>();
        (belt.player, belt.leftorright) = (player, 3);
        var pad = Box("jumpmodplat", 12, 1.75f, 3, 0.5f).AddComponent<jumpmodplat>();
        (pad.player, pad.newjumpforce) = (player, 20);
        var falling = Box("fallingplat", 18, 2.75f, 3, 0.5f);
        falling.AddComponent<Rigidbody2D>().isKinematic = true;
        var fall = falling.AddComponent<fallingplat>();
        (fall.player, fall.tilemap, fall.maxspeed) = (player, col, 10);
        Mover(Box("moveingplatform", 24, 2, 3, 0.5f), player, "right", 3, 2, true);
        var lift = Box("lift", 34, 2, 3, 0.5f);
        Mover(lift, player, "up", 2, 1, false);
        var start = Trigger("startmovement", 30, 1, 1, 2).AddComponent<startmovement>();
        (start.player, start.thingtomove) = (player, lift);
        var spike = Trigger("spike", 40, 5, 1, 1);
        Mover(spike, player, "down", 10, 2, true);
        spike.AddComponent<spike>();
        Box("wall", 48, 2, 1, 4);
        Trigger("killplayer", -15, 1, 2, 2).AddComponent<killplayer>().player = player;
        var exit = Trigger("exitlevel", 56, 1, 1, 2).AddComponent<exitlevel>();
        (exit.player, exit.nextlvl) = (player, "Tutorialpt2");
    }
}
