// The host's part: builds what the game's scene would hold, filling the scripts' inspector fields, then
// reads standard input a line a frame, runs the frames and prints what happened.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene once in its constructor; each Run call then plays frames through Engine and
/// returns the Report line, so state carries from one input line to the next.
/// </summary>
public class GameScene
{
    public readonly GameObject player;
    public readonly GameObject body;
    public readonly GameObject camera;
    public readonly GameObject flashlight;
    public readonly GameObject hand;
    /// <summary>
    /// Holds pistol, smg and shotgun at indexes 0, 1 and 2, the same order as the arrays in the
    /// constructor loop.
    /// </summary>
    public readonly GameObject[] guns = new GameObject[3];
    public readonly GameObject lamp;
    public readonly GameObject crate;
    public readonly GameObject guard;
    public readonly GameObject guardLight;
    public readonly GameObject bullet;
    public readonly Text ammo;

    /// <summary>
    /// Maps the short names used in input lines to the axis names that Input.GetAxis looks up; an
    /// unknown short name makes Run throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, string> axisNames = new Dictionary<string, string>
    {
        ["mousex"] = "Mouse X",
        ["mousey"] = "Mouse Y",
        ["scroll"] = "Mouse ScrollWheel"
    };

    public GameScene()
    {
        // Reset must come first: every GameObject made after it joins Engine.objects in its
        // constructor, and objects from an earlier scene are dropped.
        Engine.Reset();
        // Clips carry only a name, which Report prints for each sound heard.
        AudioClip shot = new AudioClip { name = "shot" };
        AudioClip reload = new AudioClip { name = "reload" };
        AudioClip pump = new AudioClip { name = "pump" };
        AudioClip click = new AudioClip { name = "click" };
        // Only bit 8 is set, matching ground.layer below, so Physics.CheckSphere with this mask
        // finds only the ground and not the wall, crate or button, which stay on layer 0.
        LayerMask groundMask = new LayerMask { value = 1 << 8 };

        // A 100×1×100 box centred at y = -0.5, so its top face is at y = 0.
        GameObject ground = Make("ground", null, 0, -0.5f, 0);
        ground.layer = 8;
        Add<BoxCollider>(ground, "size", new Vector3(100, 1, 100));
        // Centred at z = 20.5 with a depth of 1, the wall spans z = 20 to 21 and y = 0 to 5.
        Add<BoxCollider>(Make("wall", null, 0, 2.5f, 20.5f), "size", new Vector3(20, 5, 1));
        lamp = Make("lamp", null, 0, 4, 19);
        Add<Light>(lamp, "enabled", false);
        // Spanning z = 19 to 20, the button's box ends at the wall's front face.
        GameObject button = Make("button", null, 0, 1.4f, 19.5f);
        Add<BoxCollider>(button, "size", new Vector3(1.5f, 1.5f, 1));
        Add<LightButton>(button, "light", lamp.GetComponent<Light>());
        crate = Make("crate", null, 0, 0.5f, 5);
        Add<BoxCollider>(crate);
        Add<Rigidbody>(crate);

        // Prefab takes the object out of Engine.objects, so holes and bullets get no messages or
        // physics until Instantiate copies them into the scene.
        GameObject hole = Engine.Prefab(Make("hole", null, 0, 0, 0));
        Add<BulletHoleScript>(hole);
        bullet = Engine.Prefab(Make("bullet", null, 0, 0, 0));
        Add<BoxCollider>(bullet, "size", new Vector3(0.1f, 0.1f, 0.1f));
        Add<Rigidbody>(bullet);
        Add<AudioSource>(bullet, "clip", new AudioClip { name = "impact" });
        Add<Bullet>(bullet, "speed", 2000f, "bulletHole", hole);
        ammo = Add<Text>(Make("ammo", null, 0, 0, 0));

        player = Make("player", null, 0, 1, 0);
        player.tag = "Player";
        // The player's controller is 2 high and centred at y = 1, so it spans y = 0 to 2 and rests
        // on the ground's top face; groundCheck at local y = -1 sits at y = 0.
        Add<PlayerMovement>(player, "controller", Add<CharacterController>(player), "groundCheck", Make("groundCheck", player, 0, -1, 0).transform,
            "groundMask", groundMask, "playerBody", body = Make("body", player, 0, 0, 0), "crouchingSpeed", 10f);
        camera = Make("camera", player, 0, 0.6f, 0);
        Add<MouseLook>(camera, "mouseSensitivity", 100f, "playerBody", player.transform);
        // As a child of the camera, the flashlight follows the camera's pitch as well as the
        // player's yaw.
        flashlight = Make("flashlight", camera, 0.3f, -0.2f, 0.3f);
        Add<Light>(flashlight);
        Add<AudioSource>(flashlight, "clip", click);
        Add<Flashlight>(flashlight);

        // The guns come before the hand, so that a busy gun turns switching off before WeaponSelect looks.
        string[] types = { "pistol", "smg", "shotgun" };
        int[] clips = { 7, 30, 6 };
        int[] reserves = { 35, 90, 24 };
        float[] shootingSpeeds = { 0.3f, 0.1f, 0.8f };
        float[] reloadSpeeds = { 1, 1.5f, 0.5f };
        for (int i = 0; i < 3; i++)
        {
            GameObject gun = guns[i] = Make(types[i], null, 0, 0, 0);
            // Turning 90 degrees about y points each gun's forward along its parent's +x axis.
            gun.transform.localRotation = Quaternion.Euler(0, 90, 0);
            Add<AudioSource>(gun);
            Add<ParticleSystem>(gun);
            Add<GunShakeScript>(gun, "swayAmount", 0.02f, "swaySmooth", 10f);
            // maxSpread is 1 + i, giving 1, 2 and 3 for pistol, smg and shotgun.
            Add<ShootControl>(gun, "projectile", bullet, "guntoShake", gun, "gunAmmo", ammo, "shootSound", shot, "reloadSound", reload,
                "pumpSound", pump, "maxSpread", 1f + i, "maxshakePos", 0.02f, "maxshakeRot", 1f, "shakeTime", 0.1f, "gunKnockback", 0.1f,
                "weaponType", types[i], "currentWeapon", types[i], "clipSize", clips[i], "totalAmmo", reserves[i],
                "shootingSpeed", shootingSpeeds[i], "reloadSpeed", reloadSpeeds[i]);
        }
        // These are 16 muzzles in a 4×4 grid, 0.3 apart in the shotgun's local y and z. The
        // integer division i / 4 picks the row and i % 4 the column, so i = 5 gives y = (1 - 1.5)
        // * 0.3 = -0.15 and z = -0.15.
        Set(guns[2].GetComponent<ShootControl>(), "shotgunShot", Enumerable.Range(0, 16)
            .Select(i => Make("muzzle", guns[2], 0, (i / 4 - 1.5f) * 0.3f, (i % 4 - 1.5f) * 0.3f)).ToArray());
        hand = Make("hand", camera, 0, -0.2f, 0.8f);
        foreach (GameObject gun in guns)
        {
            // SetParent keeps local values, so each gun, made at local (0, 0, 0), ends up at the
            // hand's position.
            gun.transform.SetParent(hand.transform);
            // The hand field is filled here because the hand did not exist yet when the loop above
            // added each ShootControl.
            Set(gun.GetComponent<ShootControl>(), "hand", hand);
        }
        // startingWeapon 0 is the pistol.
        Add<WeaponSelect>(hand, "startingWeapon", 0, "weapons", guns.ToArray());

        // At y = 1, the guard's controller, 2 high, rests on the ground as the player's does.
        guard = Make("guard", null, 6, 1, 10);
        Add<CharacterController>(guard);
        Add<PlayerMovement>(guard, "isAI", true, "groundCheck", Make("groundCheck", guard, 0, -1, 0).transform, "groundMask", groundMask);
        Add<MouseLook>(guard, "isAI", true);
        guardLight = Make("flashlight", guard, 0.3f, 0.4f, 0.3f);
        Add<Light>(guardLight);
        Add<AudioSource>(guardLight, "clip", click);
        Add<Flashlight>(guardLight, "isAI", true);
        GameObject guardGun = Make("gun", guard, 0.3f, 0.3f, 0.6f);
        Add<AudioSource>(guardGun);
        Add<GunShakeScript>(guardGun, "isAI", true);
        Add<ShootControl>(guardGun, "isAI", true, "guntoShake", guardGun);
    }

    /// <summary>
    /// Parenting comes before the position is set, so x, y and z are local to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform);
        }
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    // Fills fields as the inspector does, private serialized ones included: name, value, name, value...
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        // AddComponent sends no Awake. Engine.Frame sends Awake and Start on the first frame, so
        // fields filled here are in place before those run.
        return Set(gameObject.AddComponent<T>(), fields);
    }

    /// <summary>
    /// Fields come in name/value pairs. GetField searches typeof(T), so private fields declared
    /// only on a base class are not found. A misspelt name gives a null FieldInfo and throws on
    /// SetValue, and an odd count throws IndexOutOfRangeException.
    /// </summary>
    static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// Only objects in the scene are counted, so the bullet and hole prefabs are never counted.
    /// </summary>
    public int Count<T>()
    {
        return Engine.objects.Count(o => o.GetComponent<T>() != null);
    }

    // A line is the keys and mouse buttons held, and mousex=N, mousey=N, scroll=N; "*N" at its end holds it N frames.
    public string Run(string line)
    {
        int frames = 1;
        // The last '*' splits the line: "w mouse0*3" runs three frames holding "w" and "mouse0". A
        // non-number after it throws FormatException.
        int star = line.LastIndexOf('*');
        if (star >= 0)
        {
            frames = int.Parse(line.Substring(star + 1));
            line = line.Substring(0, star);
        }
        List<string> keys = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = word.Split('=');
            // A word with exactly one '=' is an axis, so "mousex=5" sets "Mouse X" to 5. Any other
            // word, one with two '=' signs included, counts as a held key.
            if (pair.Length == 2)
            {
                axes[axisNames[pair[0]]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            else
            {
                keys.Add(word);
            }
        }
        // Sounds are cleared once per line, not once per frame, so the report lists sounds from
        // all frames of the line.
        Engine.heard.Clear();
        for (int i = 0; i < frames; i++)
        {
            // The same keys are set on every frame, so from the second frame on, Input's previous
            // set matches the current one. For "mouse0*3", GetMouseButtonDown is true only in the
            // first frame.
            Input.Set(keys, axes);
            Engine.Frame();
        }
        return Report();
    }

    public string Report()
    {
        // First throws InvalidOperationException when no gun is active.
        GameObject gun = guns.First(g => g.activeSelf);
        string heard = string.Join(",", Engine.heard.Select(h => h.clip.name));
        // Pitch is Asin(-forward.y), so a camera whose forward has y = -0.5 reports pitch=30, with
        // positive values looking down.
        return FormattableString.Invariant($"t={Time.time:F2} pos={player.transform.position} yaw={Yaw(player):F0} pitch={Math.Asin(-camera.transform.forward.y) * Mathf.Rad2Deg:F0} ")
            + FormattableString.Invariant($"height={player.GetComponent<CharacterController>().height} gun={gun.name} {gun.transform.localPosition} ammo={ammo.text} ")
            + $"light={On(flashlight)} lamp={On(lamp)} crate={crate.transform.position} guard={Yaw(guard):F0} "
            + $"bullets={Count<Bullet>()} holes={Count<BulletHoleScript>()} hidden={WeaponSelect.hideBholes} heard={heard}";
    }

    /// <summary>
    /// Measures the angle from +z toward +x: a forward of (1, 0, 0) gives 90, and (0, 0, -1) gives
    /// 180.
    /// </summary>
    public static float Yaw(GameObject gameObject)
    {
        Vector3 forward = gameObject.transform.forward;
        return (float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
    }

    static string On(GameObject gameObject)
    {
        return gameObject.GetComponent<Light>().enabled ? "on" : "off";
    }

    static void Main()
    {
        GameScene scene = new GameScene();
        // ReadLine returns null at end of input, which ends the loop; each line prints one report.
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Console.WriteLine(scene.Run(line));
        }
    }
}
