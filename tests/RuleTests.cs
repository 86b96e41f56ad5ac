/*
 * Edge cases behind the job tests are checked here: reload limits, empty clips, shell-by-shell
 * shotgun loading, switch gating, kinematic and top-down contact, and bullets that touch the
 * player. Each test changes ammo fields, body flags or positions directly between scene.Run calls
 * to reach a case quickly.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : SceneTests
{
    [Fact]
    public void MagazineReloadRules()
    {
        scene.Run("");
        Gun(0).clipTotal = 2;
        Gun(0).totalAmmo = 3;
        scene.Run("r*51");
        // Only the 3 reserve rounds can move, so a clip of 2 becomes 5 and the reserve becomes 0.
        Assert.Equal("5/0", Ammo);
        scene.Run("");
        scene.Run("r");
        // No sound means no reload starts while the reserve is empty.
        Assert.Empty(Heard);
        Gun(0).clipTotal = 7;
        Gun(0).totalAmmo = 35;
        scene.Run("");
        scene.Run("r");
        // A full clip of 7 also starts no reload.
        Assert.Empty(Heard);
    }

    [Fact]
    public void FiringOnAnEmptyClip()
    {
        scene.Run("");
        Gun(0).clipTotal = 0;
        Gun(0).totalAmmo = 0;
        scene.Run("mouse0");
        Assert.Empty(Heard);
        Gun(0).totalAmmo = 35;
        scene.Run("");
        scene.Run("mouse0*51");
        Assert.Equal(new[] { "reload" }, Heard);
        Assert.Empty(Bullets);
        // Holding fire on an empty clip with reserve left reloads instead of shooting: 7 rounds
        // move, so 35 becomes 28.
        Assert.Equal("7/28", Ammo);
    }

    [Fact]
    public void ShotgunReloadsShellByShell()
    {
        scene.Run("scroll=-1");
        scene.Run("");
        Gun(2).clipTotal = 3;
        scene.Run("r*26");
        // One shell moves in the first 26 lines: a clip of 3 becomes 4 and the reserve 24 becomes
        // 23.
        Assert.Equal("4/23", Ammo);
        scene.Run("*50");
        Assert.Equal("6/21", Ammo);
        // Two more shells fill the clip to 6, followed by a pump.
        Assert.Equal(new[] { "reload", "reload", "pump" }, Heard);
        Gun(2).clipTotal = 1;
        scene.Run("mouse0");
        // Firing the last shell plays no pump.
        Assert.Equal(new[] { "shot" }, Heard);
        Gun(2).totalAmmo = 2;
        scene.Run("r*51");
        // With 2 shells in reserve, the empty clip takes both.
        Assert.Equal("2/0", Ammo);
    }

    [Fact]
    public void NoSwitchingWhileTheGunIsBusy()
    {
        scene.Run("mouse0");
        scene.Run("scroll=1*10");
        // A shot in progress blocks switching for the following ten lines.
        Assert.True(scene.guns[0].activeSelf);
    }

    [Fact]
    public void HalfASecondBetweenSwitches()
    {
        scene.Run("scroll=1*20");
        Assert.True(scene.guns[1].activeSelf);
        scene.Run("scroll=1*10");
        // Twenty lines of held scroll move only one gun; ten more move the next.
        Assert.True(scene.guns[2].activeSelf);
    }

    [Fact]
    public void KinematicBodiesAndHitsFromAbovePushNothing()
    {
        scene.crate.GetComponent<Rigidbody>().isKinematic = true;
        scene.Run("w*20");
        Assert.Equal(new Vector3(0, 0, 0), scene.crate.GetComponent<Rigidbody>().velocity);
        // The kinematic crate stops the player at z 4 and gains no velocity.
        Assert.Equal(4f, Player.z, 0.01f);
        scene.crate.GetComponent<Rigidbody>().isKinematic = false;
        scene.player.transform.position = new Vector3(0, 3, 5);
        scene.Run("*30");
        // Dropped from above, the player rests on the crate at height 2 without pushing it.
        Assert.Equal(2f, Player.y, 0.01f);
        Assert.Equal(new Vector3(0, 0, 0), scene.crate.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void BulletTouchingThePlayerVanishesLater()
    {
        Object.Instantiate(scene.bullet, new Vector3(0, 1, 3), Quaternion.Euler(0, -90, 0));
        scene.Run("*3");
        scene.Run("");
        Assert.Single(Bullets);
        scene.Run("*5");
        Assert.Empty(Bullets);
        // The bullet lasts one line past its first three, then disappears without an impact sound.
        Assert.Empty(Heard);
    }
}
