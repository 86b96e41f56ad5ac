/*
 * Tests in this file drive one shared example scene through lines of held inputs and check the
 * state after each line. Each line is passed as a string to scene.Run, where a name such as d,
 * mouse0 or scroll=1 picks an input and a trailing *N repeats the line. SceneTests builds a fresh
 * GameScene for each test and reads positions, the ammo text and the static lists of live objects
 * and played sounds. Assertions come after each Run, so a test reads the state one line or a batch
 * of lines left behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is static state: the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh scene from the example, with what the tests read of it.
public abstract class SceneTests
{
    /// <summary>
    /// xUnit constructs a new class instance for every test, so each test starts from its own
    /// GameScene.
    /// </summary>
    protected readonly GameScene scene = new GameScene();

    protected SceneTests()
    {
        // The flag is static and BulletHoles toggles it, so it is reset here to keep holes off at
        // the start of each test.
        WeaponSelect.hideBholes = true;
    }

    protected Vector3 Player => scene.player.transform.position;
    protected string Ammo => scene.ammo.text;
    /// <summary>
    /// Bullets are found by component among the engine's live objects, so a spent bullet drops out
    /// once it is removed.
    /// </summary>
    protected GameObject[] Bullets => Engine.objects.Where(o => o.GetComponent<Bullet>() != null).ToArray();
    /// <summary>
    /// Sounds are compared by clip name, in the order they were played.
    /// </summary>
    protected string[] Heard => Engine.heard.Select(h => h.clip.name).ToArray();
    protected ShootControl Gun(int index) => scene.guns[index].GetComponent<ShootControl>();
}

// One test a job of the jobs list, through the example's scene and input lines.
public class JobTests : SceneTests
{
    [Fact]
    public void WalkAndRun()
    {
        scene.Run("d*10");
        Assert.Equal(2.6f, Player.x, 0.01f);
        scene.Run("w leftshift*4");
        Assert.Equal(2.4f, Player.z, 0.01f);
    }

    [Fact]
    public void JumpAndFall()
    {
        scene.Run("space");
        scene.Run("*30");
        Assert.InRange(Player.y, 3.5f, 4.1f);
        scene.Run("*50");
        // The player lands back at the starting height of 1.
        Assert.Equal(1f, Player.y, 0.01f);
    }

    [Fact]
    public void CrouchAndStand()
    {
        scene.Run("leftcontrol*10");
        Assert.Equal(1f, scene.player.GetComponent<CharacterController>().height);
        Assert.Equal(0.5f, scene.body.transform.localScale.y);
        scene.Run("leftcontrol w*10");
        // Ten crouched lines of w reach 1.3, half the 2.6 that ten lines of d reach in WalkAndRun.
        Assert.Equal(1.3f, Player.z, 0.01f);
        // One empty line restores the full height and scale.
        scene.Run("");
        Assert.Equal(2f, scene.player.GetComponent<CharacterController>().height);
        Assert.Equal(1f, scene.body.transform.localScale.y);
    }

    [Fact]
    public void PushBodies()
    {
        scene.Run("w*20");
        Assert.Equal(new Vector3(0, 0, 2), scene.crate.GetComponent<Rigidbody>().velocity);
        Assert.True(scene.crate.transform.position.z > 5);
    }

    [Fact]
    public void LookAround()
    {
        scene.Run("mousex=10 mousey=20*5");
        Assert.Equal(100f, GameScene.Yaw(scene.player), 0.01f);
        // A forward y of 1 means the camera ends pointing straight up.
        Assert.Equal(1f, scene.camera.transform.forward.y, 0.001f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void GuardFacesPlayer()
    {
        foreach (string line in new[] { "", "d*30" })
        {
            scene.Run(line);
            Vector3 toPlayer = Player - scene.guard.transform.position;
            // Atan2(x, z) in degrees is the heading about the y axis with +z as zero, checked both
            // before and after the player moves.
            Assert.Equal(System.Math.Atan2(toPlayer.x, toPlayer.z) * Mathf.Rad2Deg, GameScene.Yaw(scene.guard), 0.01);
        }
    }

    [Fact]
    public void Flashlight()
    {
        scene.Run("");
        Assert.False(scene.flashlight.GetComponent<Light>().enabled);
        scene.Run("f*15");
        // Two clicks and the light still off: the light was switched twice and ended where it
        // began.
        Assert.Equal(new[] { "click", "click" }, Heard);
        Assert.False(scene.flashlight.GetComponent<Light>().enabled);
        scene.Run("*10");
        scene.Run("f");
        Assert.True(scene.flashlight.GetComponent<Light>().enabled);
        Assert.True(scene.guardLight.GetComponent<Light>().enabled);
    }

    [Fact]
    public void GunSwayAndRecoil()
    {
        scene.Run("mousex=5*3");
        Assert.True(scene.guns[0].transform.localPosition.x > 0.04f);
        scene.Run("*60");
        Assert.Equal(0f, scene.guns[0].transform.localPosition.x, 0.001f);
        // After 60 idle lines the sway has returned to rest, so the next z offset comes from
        // recoil alone.
        scene.Run("mouse0");
        Assert.True(scene.guns[0].transform.localPosition.z < -0.05f);
    }

    [Fact]
    public void FirePistol()
    {
        scene.Run("mouse0");
        Assert.Single(Bullets);
        // The ammo text reads clip/reserve; the pistol starts at 7/35, so one shot leaves 6/35.
        Assert.Equal("6/35", Ammo);
        Assert.Equal(new[] { "shot" }, Heard);
        scene.Run("");
        scene.Run("mouse0");
        // A second shot on the very next line does not fire, while after fifteen more lines it
        // does.
        Assert.Equal("6/35", Ammo);
        scene.Run("*15");
        scene.Run("mouse0");
        Assert.Equal("5/35", Ammo);
    }

    [Fact]
    public void FireSmg()
    {
        scene.Run("scroll=1");
        scene.Run("");
        scene.Run("mouse0");
        // The first SMG bullet points along the gun, and later bullets in the burst are checked
        // for spread.
        Assert.Equal(scene.guns[1].transform.right, Bullets[0].transform.right);
        scene.Run("mouse0*24");
        Assert.Equal("25/90", Ammo);
        Assert.Contains(Bullets.Skip(1), b => b.transform.right != scene.guns[1].transform.right);
    }

    [Fact]
    public void FireShotgun()
    {
        scene.Run("scroll=-1");
        scene.Run("");
        scene.Run("mouse0");
        // One shotgun shot makes 16 bullets but takes one shell from the clip.
        Assert.Equal(16, Bullets.Length);
        Assert.Equal("5/24", Ammo);
        Assert.Equal(new[] { "shot", "pump" }, Heard);
    }

    [Fact]
    public void Reload()
    {
        scene.Run("");
        Gun(0).clipTotal = 2;
        scene.Run("r*50");
        Assert.Equal(new[] { "reload" }, Heard);
        scene.Run("mouse0");
        Assert.Empty(Bullets);
        scene.Run("");
        // A clip of 2 is topped up to 7 by moving 5 rounds, so the reserve drops from 35 to 30.
        Assert.Equal("7/30", Ammo);
        scene.Run("mouse0");
        scene.Run("r*20");
        scene.Run("mouse0");
        // The clip still reads 6 after the shot, so the 20 lines of r neither finished a reload
        // nor let the last press fire.
        Assert.Equal("6/30", Ammo);
    }

    [Fact]
    public void SwitchWeapons()
    {
        foreach (int expected in new[] { 1, 2, 0 })
        {
            scene.Run("scroll=1");
            // Exactly one gun is active after each scroll, cycling 1, 2, 0 and wrapping back to
            // the pistol.
            Assert.Equal(new[] { expected }, Enumerable.Range(0, 3).Where(i => scene.guns[i].activeSelf));
            scene.Run("*30");
        }
        Assert.Equal("7/35", Ammo);
        scene.Run("scroll=-1");
        // Scrolling down from the pistol wraps to the last gun.
        Assert.True(scene.guns[2].activeSelf);
    }

    [Fact]
    public void BulletsFlyAndHit()
    {
        scene.Run("mouse0");
        float start = Bullets[0].transform.position.z;
        scene.Run("*5");
        Assert.True(Bullets[0].transform.position.z > start + 3);
        scene.Run("*25");
        Assert.Empty(Bullets);
        Assert.Equal(new[] { "impact" }, Heard);
        // No hole is left, since the constructor hides bullet holes.
        Assert.Equal(0, scene.Count<BulletHoleScript>());
    }

    [Fact]
    public void BulletHoles()
    {
        scene.Run("h*16");
        // The flashlight test also ends on one toggle after repeated presses, and sixteen lines of
        // h likewise leave the flag switched once.
        Assert.False(WeaponSelect.hideBholes);
        scene.Run("*20");
        scene.Run("mouse0*30");
        Assert.Equal(1, scene.Count<BulletHoleScript>());
        scene.Run("*60");
        Assert.Equal(1, scene.Count<BulletHoleScript>());
        scene.Run("*40");
        // A hole persists through the first 60 lines and is gone after 40 more.
        Assert.Equal(0, scene.Count<BulletHoleScript>());
        scene.Run("h");
        Assert.True(WeaponSelect.hideBholes);
        scene.Run("mouse0*30");
        Assert.Equal(0, scene.Count<BulletHoleScript>());
    }

    [Fact]
    public void LightButton()
    {
        scene.Run("mouse0*30");
        Assert.True(scene.lamp.GetComponent<Light>().enabled);
    }
}
