// The start: a console host that does the engine's part. It builds levels 0 and 1 in code as the
// scenes would, loads level 0, runs a frame of 0.02 s after each command read from standard input
// (goto, hold, release, press, axis, unlock, wait, show, quit) and prints what an object shows.
// Art and sound are blank placeholders made here; example/movies/ stands in for the stream server.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Layer numbers, used both as GameObject.layer values and as single bits in ray masks: 1
    /// &lt;&lt; Ground is 256, which picks out the pond and the terrain.
    /// </summary>
    public const int Ground = 8, Obstacles = 9, Screens = 10;
    /// <summary>
    /// Each simulated frame lasts 0.02 s, so one second of game time is 50 calls of Frame.Run.
    /// </summary>
    const float FrameTime = 0.02f;
    /// <summary>
    /// Base URL of the movie streams, read by Level0 when it builds the LOADER object.
    /// </summary>
    public static string site;

    public static void Main(string[] args)
    {
        // A first command-line argument replaces the default stream site.
        Setup(args.Length > 0 ? args[0] : null);
        string line;
        // Input ends at end of stream or at a line that is "quit" once trimmed; Frame.Quit then
        // gives every script its OnApplicationQuit call.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
        Frame.Quit();
    }

    public static void Setup(string streams)
    {
        Frame.Reset();
        site = streams ?? new Uri(Path.Combine(AppContext.BaseDirectory, "movies") + "/").AbsoluteUri;
        Application.levels = new Action[] { Level0, Level1 };
        // LoadLevel only records the level; Frame.Run builds it at the end of the frame, and its
        // scripts get Awake and Start in the next frame, which is the first command's frame.
        Application.LoadLevel(0);
        Frame.Run(FrameTime);
    }

    public static void Run(string line)
    {
        // An empty or blank line gives no words, so FirstOrDefault returns null and falls to case
        // null, which still runs one frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command is followed by one frame; only "wait" changes this count.
        var frames = 1;
        switch (words.FirstOrDefault())
        {
            case "goto":
                GoTo(Nth(words));
                break;
            case "hold":
                // Key names are the lowercase names Input compares against, for example
                // "leftshift" for KeyCode.LeftShift or "mouse0" for mouse button 0; the key stays
                // held over later frames until "release".
                Input.keys.Add(words[1]);
                break;
            case "release":
                Input.keys.Remove(words[1]);
                break;
            case "press":
                // The key is held for exactly one frame, so GetKeyDown sees it there; it is
                // released before the frame that every command runs afterwards.
                Input.keys.Add(words[1]);
                Frame.Run(FrameTime);
                Input.keys.Remove(words[1]);
                break;
            case "axis":
                // All words between "axis" and the last word form the name, so "axis Mouse X 0.5"
                // sets "Mouse X" to 0.5; the value is kept until set again, so scripts read it on
                // every following frame.
                Input.axes[string.Join(" ", words[1..^1])] = float.Parse(words[^1], CultureInfo.InvariantCulture);
                break;
            case "unlock":
                // Clears the cursor lock between frames; scripts see the change in the frame that
                // runs afterwards.
                Screen.lockCursor = false;
                break;
            case "wait":
                // Seconds become whole frames: "wait 1.5" gives 1.5 / 0.02 = 75 frames, rounded
                // because the division in floats can land just below 75; "wait 0" runs none.
                frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
                break;
            case "show":
                Show(Nth(words));
                break;
            case null:
                break;
            default:
                // An unknown command is reported, but a frame still runs.
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        for (var i = 0; i < frames; i++)
            Frame.Run(FrameTime);
    }

    // NAME [N]: the Nth live object of that name, the first by default.
    static GameObject Nth(string[] words)
    {
        // int.TryParse resets n to 0 when it fails, which is why the index below falls back to 1
        // when the last word is not a number.
        var n = 1;
        // A number counts as an index only after at least one name word, so "show 3" looks up an
        // object named "3".
        var numbered = words.Length > 2 && int.TryParse(words[^1], out n);
        var name = string.Join(" ", words[1..(numbered ? ^1 : ^0)]);
        // Only objects active in the hierarchy count, in creation order: "show beam 2" gives the
        // second live beam (index 1), and an index of 0 or beyond the count gives null.
        var found = Frame.objects.Where(g => g.activeInHierarchy && g.name == name).ElementAtOrDefault((numbered ? n : 1) - 1);
        if (found == null)
            Console.WriteLine("no " + name);
        return found;
    }

    // The player stands on the ground 2 m before the target, facing it.
    static void GoTo(GameObject target)
    {
        // The player is looked up by name among all objects, active or not.
        var player = Frame.objects.FirstOrDefault(g => g.name == "First Person Controller")?.transform;
        if (target == null || player == null)
            return;
        var facing = target.transform.position - player.position;
        // The direction is flattened to the horizontal plane, so the player stands level with the
        // target instead of above or below it.
        facing = new Vector3(facing.x, 0, facing.z).normalized;
        // Example: from the player's start (0, 1, -10) toward a target at (0, 0, 0), facing is (0,
        // 0, 1) and the spot is (0, 0, -2).
        var spot = target.transform.position - facing * 2;
        // The ray starts at height 42 and tests only the Ground layer, so obstacles and screens
        // cannot catch it; the ground height comes from the first ground collider hit.
        Physics.Raycast(new Vector3(spot.x, 42, spot.z), -Vector3.up, out var ground, float.PositiveInfinity, 1 << Ground);
        // The player is put one unit above the hit point, the same height as its start at y = 1 in
        // Level1.
        player.position = new Vector3(spot.x, ground.point.y + 1, spot.z);
        // Atan2(x, z) gives the yaw about up from +z, so facing (1, 0, 0) gives 90 degrees;
        // Transform.LookAt uses the same convention.
        player.rotation = Quaternion.AngleAxis((float)(Math.Atan2(facing.x, facing.z) * 180 / Math.PI), Vector3.up);
    }

    static void Show(GameObject target)
    {
        if (target == null)
            return;
        // Prints the object's own active flag, which can be true while an inactive parent keeps it
        // out of the frame.
        Console.WriteLine($"{target.name} tag={target.tag} active={target.active} position={target.transform.position}");
        foreach (var component in target.GetComponents(typeof(Component)))
        {
            // Public members, static ones included, of each component's own class are listed;
            // members declared on Component and Object are skipped, and methods, events and
            // indexed properties become null names and are dropped.
            var values = component.GetType()
                .GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
                .Select(m => m is FieldInfo f ? (m.Name, type: f.FieldType, value: f.GetValue(component))
                    : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? (m.Name, type: p.PropertyType, value: p.GetValue(component))
                    : (null, null, null))
                .Where(m => m.Name != null && Plain(m.type))
                .Select(m => m.Name + "=" + Text(m.value));
            Console.WriteLine($"  {component.GetType().Name}: {string.Join(" ", values)}");
        }
    }

    /// <summary>
    /// Only value types, strings, arrays of these and assets such as materials, textures and clips
    /// are printed; references to game objects and components are left out.
    /// </summary>
    static bool Plain(Type type) => type.IsValueType || type == typeof(string) || type.IsArray && Plain(type.GetElementType())
        || typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type);

    /// <summary>
    /// Null prints as "none", a material as its name and its texture's name (for example
    /// "loop1:loop1"), and arrays recursively as "[a, b]".
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "none",
        Material m => m.name + ":" + Text(m.mainTexture),
        UnityEngine.Object o => o.name,
        Array a => "[" + string.Join(", ", a.Cast<object>().Select(Text)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture)
    };

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var made = new GameObject(name);
        // The parent is set before localPosition, so the coordinates are relative to the parent:
        // the camera sits 0.6 above the player and moves with it.
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static T Add<T>(GameObject target) where T : Component => (T)target.AddComponent(typeof(T));

    static Collider Box(GameObject target, float x, float y, float z)
    {
        var box = Add<Collider>(target);
        box.size = new Vector3(x, y, z);
        return box;
    }

    static Renderer Paint(GameObject target, params string[] materials)
    {
        var renderer = Add<Renderer>(target);
        // One material per name replaces the renderer's default single material, so Paint(x, "a",
        // "b") leaves two materials.
        renderer.materials = materials.Select(m => new Material { name = m }).ToArray();
        return renderer;
    }

    static AudioSource Sound(GameObject target, string clip, float length = 1)
    {
        var source = Add<AudioSource>(target);
        source.clip = Clip(clip, length);
        return source;
    }

    static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

    static Texture2D Art(string name) => new Texture2D(1, 1) { name = name };

    /// <summary>
    /// Example: Names("loop", 1, 5) gives loop1 to loop5, and Names("memory", 0, 6) gives memory0
    /// to memory5.
    /// </summary>
    static string[] Names(string prefix, int from, int count) => Enumerable.Range(from, count).Select(i => prefix + i).ToArray();

    static void Level0()
    {
        Console.WriteLine("level 0");
        Add<IntroScript>(Make("intro", 0, 0, 0));
        var streamer = Add<Streamer>(Make("LOADER", 0, 0, 0));
        streamer.site = site;
        // The five movie file names are 1.ogv to 5.ogv.
        streamer.movieName = Names("", 1, 5).Select(n => n + ".ogv").ToArray();
        var screen = Make("screen", 0, 0, 5);
        // Each screen material gets its own MovieTexture carrying the material's name, loop1 to
        // loop5.
        foreach (var material in Paint(screen, Names("loop", 1, 5)).materials)
            material.mainTexture = new MovieTexture { name = material.name };
        Add<MovieLoop>(screen);
    }

    static void Level1()
    {
        Console.WriteLine("level 1");
        // The pond comes first, so that a ray down where pond and terrain are level meets the pond.
        var pond = Make("pond", 20, -5, 0);
        pond.tag = "voda";
        pond.layer = Ground;
        Box(pond, 8, 10, 8);
        var terrain = Make("terrain", 0, -5, 0);
        terrain.tag = "zemlja";
        terrain.layer = Ground;
        Box(terrain, 400, 10, 400);
        // Four 40 x 40 obstacle boxes, each 85 units out along one axis, on the Obstacles layer.
        foreach (var (x, z) in new[] { (85, 0), (0, 85), (-85, 0), (0, -85) })
        {
            var obstacle = Make("obstacle", x, 5, z);
            obstacle.layer = Obstacles;
            Box(obstacle, 40, 10, 40);
        }

        var player = Make("First Person Controller", 0, 1, -10);
        Add<CharacterController>(player).size = new Vector3(1, 2, 1);
        var walker = Add<FPSWalker>(player);
        var turn = Add<MouseLook>(player);
        var steps = Add<Steps>(player);
        Add<AudioSource>(player);
        var eye = Make("Main Camera", 0, 0.6f, 0, player.transform);
        Add<Camera>(eye).farClipPlane = 200;
        var tilt = Add<MouseLook>(eye);
        // The player's MouseLook keeps the default MouseX and turns the body; this one tilts only
        // the camera.
        tilt.axes = MouseLook.RotationAxes.MouseY;
        var click = Add<HyperClick>(eye);
        var pause = Add<LockCursor>(eye);
        var twirl = Add<TwirlEffect>(eye);
        twirl.enabled = false;
        Add<Shockwave>(eye).effect = twirl;
        pause.blur = Add<BlurEffect>(eye);
        pause.dark = Add<SepiaToneEffect>(eye);

        var aim = Make("aim", 0.5f, 0.5f, 0);
        // The aim object's GUITexture is shared by the click and cursor-lock scripts, and the aim
        // object itself is handed to Keyboard below.
        click.aim = pause.aim = Add<GUITexture>(aim);
        click.aimTexture = Art("aim");
        click.memoryTexture = Names("memory", 0, 6).Select(Art).ToArray();
        click.playTexture = Art("play");
        click.stopTexture = Art("stop");
        // The click ray may hit any layer except Screens, while the second mask hits only Screens,
        // the layer of the holoCollider boxes.
        click.layerMask = ~(1 << Screens);
        click.screenMask = 1 << Screens;
        pause.componentLR = turn;
        pause.componentUD = tilt;
        pause.splash = Add<GUITexture>(Make("splash", 0.5f, 0.5f, 0));
        pause.splash.texture = Art("splash");
        var outro = Add<GUITexture>(Make("outroScreen", 0.5f, 0.5f, 0));
        outro.texture = Art("outro");
        outro.enabled = false;
        var fps = Make("FPS", 0, 0, 0);
        Add<GUIText>(fps);
        Add<FPSCounter>(fps);

        var crystal = Make("crystal", 0, 0, 0);
        // The crystal starts inactive, so lookups by name or tag and the frame's scripts skip it;
        // Object.Instantiate makes active copies of it as SetupScript's prefab.
        crystal.active = false;
        Add<Elevate>(crystal);
        Sound(crystal, "rise");
        var kristal = Make("kristal", 0, 0, 0, crystal.transform);
        kristal.tag = "kristal";
        Box(kristal, 1, 1, 1);
        Paint(kristal, "crystal");
        var gem = Add<CrystalScript>(kristal);
        gem.crystalSounds = Names("crystal", 0, 5).Select(n => Clip(n)).ToArray();
        gem.startColor = new Color(0.2f, 0.3f, 1, 1);
        gem.endColor = Color.white;
        Add<AudioSource>(kristal);
        var light = Make("glow", 0, 0, 0, crystal.transform);
        Add<Light>(light);
        var glow = Add<CrystalGlow>(light);
        glow.startColor = gem.startColor;
        glow.endColor = Color.white;
        Add<Pulsator>(light).minPulse = 0.5f;
        var dust = Make("dust", 0, -1, 0, crystal.transform);
        Add<ParticleEmitter>(dust);
        Add<DustScript>(dust);
        var setup = Add<SetupScript>(Make("Setup", 0, 0, 0));
        setup.prefab = crystal;
        setup.terrainMask = 1 << Ground;
        setup.obstaclesMask = 1 << Obstacles;
        // The cast holds because the outro GUITexture was given a Texture2D from Art just above.
        setup.outroTexture = (Texture2D)outro.texture;

        Paint(Make("idaOff", 0, 0, 0), "idaOff");
        Paint(Make("idaOn", 0, 0, 0), "idaOn").enabled = false;
        var figure = Make("androida", 0, 0, 0);
        figure.tag = "androida";
        Box(figure, 1, 2, 1).center = new Vector3(0, 1, 0);
        Sound(figure, "activate");
        foreach (var (x, z) in new[] { (15, 15), (-15, 15), (15, -15), (-15, -15), (0, 20) })
        {
            var beam = Make("beam", x, 0, z);
            beam.tag = "beam";
            Paint(beam, "beam").enabled = false;
            Add<BeamScript>(beam).enabled = false;
        }
        var ekrani = Make("ekrani", 0, 0, 14);
        Paint(ekrani, Names("ekran", 1, 5));
        Add<TransmissionError>(ekrani).errorTexture = Art("TransmissionError");
        for (var i = 1; i <= 5; i++)
        {
            // The five screen colliders stand at x = -8, -4, 0, 4 and 8 along z = 14, each with
            // its hologram two units behind at z = 16, and screenID runs 1 to 5.
            var screen = Make("holoCollider_" + i, 4 * i - 12, 1.5f, 14);
            screen.layer = Screens;
            Box(screen, 2, 3, 0.5f);
            Add<ScreenScript>(screen).screenID = i;
            var hologram = Make("hologram_" + i, 4 * i - 12, 3, 16);
            hologram.tag = "hologram" + i;
            Paint(hologram, "hologram_" + i).enabled = false;
        }

        var noise = Make("zvucnik_noise", 0, 0, 5);
        Sound(noise, "noise");
        Add<VolumeAdapt>(noise);
        var tree = Make("zvucnik_stablo", 0, 0, 0);
        Sound(tree, "tree");
        var ambient = Make("zvucnik_ambient", 0, 0, 0);
        Sound(ambient, "ambient").volume = 0.5f;
        Add<AudioFadeIn>(ambient).fadeTime = 3;
        var forest = Make("zvucnik_sumska", 0, 0, 0);
        Sound(forest, "forest");
        Sound(Make("zvucnik_beam", 0, 0, 0), "beam");
        var field = Make("forceField", 0, 0, 0);
        field.tag = "forceField";
        // The force field starts inactive, so it is out of the frame and of tag lookups until
        // something activates it.
        field.active = false;
        Box(field, 1.6f, 10, 1.6f).center = new Vector3(0, 5, 0);
        Paint(field, "forceField");
        Add<ForceField>(field);
        Sound(field, "forceField", 1.5f);
        var tractor = Make("tractor_light", 0, 20, 0);
        Add<Light>(tractor).enabled = false;
        Add<Animation>(Make("omphalosXfer", 0, 0, 0));
        Sound(Make("omphalos", 0, 0, 0), "omphalos").enabled = false;
        var masking = Make("omphalos_masking", 0, 0, 0);
        Paint(masking, "masking");
        Add<Fogger>(masking);

        // Nine step clips, step0 to step8.
        steps.walkSounds = Names("step", 0, 9).Select(n => Clip(n)).ToArray();
        // The cast is needed because GetComponent returns a plain Component.
        steps.controller = (CharacterController)player.GetComponent(typeof(CharacterController));
        steps.walker = walker;
        steps.forceField = field;
        steps.stepMask = 1 << Ground;
        var keyboard = Add<Keyboard>(Make("Keyboard", 0, 0, 0));
        keyboard.aim = aim;
        keyboard.androida = figure;
        var androida = Add<AndroidaScript>(figure);
        androida.forceField = field;
        androida.zvucnik_stablo = tree;
        androida.zvucnik_ambient = ambient;
        androida.zvucnik_sumska = forest;
        androida.tractor_light = tractor;
        androida.walker = walker;
        androida.tractorTexture = Art("tractor");
        androida.fakeMaterial = new Material { name = "fake" };
    }
}
