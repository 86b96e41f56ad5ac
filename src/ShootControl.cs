/*
 * Fires and reloads one weapon, taking the pistol, smg or shotgun path from the weaponType string.
 * Firing spawns projectile copies at this transform or at each shotgunShot point, briefly turned
 * by a random spread, asks GunShakeScript for recoil and takes a round from clipTotal; reloading
 * moves rounds from totalAmmo into the clip. canShoot is cleared by each shot or reload and set
 * again by ShootTimer or ReloadTimer, while canReload stays false through a whole reload. Non-AI
 * guns refresh the ammo Text and block switching on hand's WeaponSelect while canShoot is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootControl : MonoBehaviour
{
    public GameObject projectile;
    public Transform hole;
    
    private ParticleSystem ps;

    [SerializeField]
    private AudioClip shootSound;
    [SerializeField]
    private AudioClip reloadSound;
    [SerializeField]
    private AudioClip pumpSound;

    private AudioSource audGun;

    [SerializeField]
    private GameObject guntoShake;

    /// <summary>
    /// Recoil offset and rotation handed to GunShakeScript on each shot.
    /// </summary>
    private Vector3 gunShakePos;
    private Vector3 gunShakeRot;

    /// <summary>
    /// Spread scale in degrees: each shot turns by up to ±maxSpread about the local y and z axes.
    /// </summary>
    [SerializeField]
    private float maxSpread;
    /// <summary>
    /// Random factors in [-1, 1] from the latest shot, shared by the spread and the recoil.
    /// </summary>
    private float widthSP;
    private float heightSP;
    [SerializeField]
    private float maxshakePos;
    [SerializeField]
    private float maxshakeRot;

    [SerializeField]
    private float shakeTime;

    /// <summary>
    /// Backward pull along local z in every recoil offset.
    /// </summary>
    [SerializeField]
    private float gunKnockback;

    [SerializeField]
    private int clipSize = 7;
    [SerializeField]
    private string currentWeapon;
    [SerializeField]
    private string weaponType;

    /// <summary>
    /// Reserve rounds outside the clip; every reload draws from it.
    /// </summary>
    public int totalAmmo = 35;
    public int clipTotal;

    [SerializeField]
    private Text gunAmmo;

    /// <summary>
    /// One spread per shotgun pellet, while pistol and smg use only index 0. Its length of 16 sets
    /// the pellet count, so shotgunShot needs at least 16 entries.
    /// </summary>
    private Vector3[] bulletSpread = new Vector3[16];
    //"clipTotal" is used during gameplay and "clipsize" is what the clip size is in the prefab

    [SerializeField]
    private bool isShooting;
    /// <summary>
    /// False from a shot until ShootTimer ends, and from the start of a reload until ReloadTimer
    /// ends.
    /// </summary>
    [SerializeField]
    public bool canShoot = true;
    /// <summary>
    /// False for the whole of a running ReloadTimer; ShootTimer and the R key both check it.
    /// </summary>
    private bool canReload = true;

    [SerializeField]
    private GameObject[] shotgunShot;

    /// <summary>
    /// Seconds between shots, handed to ShootTimer.
    /// </summary>
    public float shootingSpeed;
    /// <summary>
    /// For the shotgun, seconds per shell; for the other guns, the whole reload time.
    /// </summary>
    public float reloadSpeed;

    [SerializeField]
    private GunShakeScript gunShakeScript;

    [SerializeField]
    private bool isAI;

    [SerializeField]
    private GameObject hand;

    /// <summary>
    /// Writes clip and reserve, for example 5/28; AI guns have no label and skip it.
    /// </summary>
    void AmmoUpdate()
    {
        if(isAI == false)
        {
            gunAmmo.text = clipTotal.ToString() + "/" + totalAmmo.ToString();
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        audGun = GetComponent<AudioSource>();
        // Every gun starts with a full clip, and totalAmmo keeps its inspector value as the
        // reserve.
        clipTotal = clipSize;
        AmmoUpdate();
        ps = GetComponent<ParticleSystem>();
        // Replaces any inspector reference with the component found on guntoShake.
        gunShakeScript = guntoShake.GetComponent<GunShakeScript>();
    }

    IEnumerator ShootTimer(float time)
    {
        yield return new WaitForSeconds(time);
        // A reload started meanwhile keeps shooting locked until it ends.
        if (canReload == true)
        {
            canShoot = true;
        }
    }
    /// <summary>
    /// Runs up to its first yield inside StartCoroutine, so canReload is already false by the time
    /// ReloadGun returns.
    /// </summary>
    IEnumerator ReloadTimer(float time)
    {
        if (weaponType != "shotgun")
        {
            canReload = false;
            yield return new WaitForSeconds(time);
            // Reserve smaller than the rounds missing: with clipSize 7, clipTotal 2 and totalAmmo
            // 3, five are needed but three are left, so the clip ends at 5 and the reserve at 0.
            if (totalAmmo - (clipSize - clipTotal) < 0)
            {
                clipTotal += totalAmmo;
                totalAmmo = 0;
                AmmoUpdate();
            }
            else
            {
                // Enough reserve: clipTotal 2 and totalAmmo 35 end at 7 in the clip and 30 in
                // reserve.
                totalAmmo -= (clipSize - clipTotal);
                clipTotal = clipSize;
                AmmoUpdate();
            }
            canShoot = true;
            canReload = true;
        }
        else
        {
            canReload = false;
            // Shells go in one per wait of time seconds, each with a reload sound, so the reload
            // lasts longer the more shells are missing.
            if (totalAmmo - (clipSize - clipTotal) >= 0)
            {
                // If the clip is already full, the loop body never runs.
                while (clipTotal != clipSize)
                {
                    yield return new WaitForSeconds(time); //reloadSpeed
                    audGun.PlayOneShot(reloadSound, 1.0f);
                    totalAmmo -= 1;
                    clipTotal += 1;
                    AmmoUpdate();
                }
            }
            else
            {
                // Too few shells: loads all that remain, so clipTotal 0, clipSize 7 and totalAmmo
                // 4 end at 4 in the clip and 0 in reserve.
                while (totalAmmo != 0)
                {
                    yield return new WaitForSeconds(time); //reloadSpeed
                    audGun.PlayOneShot(reloadSound, 1.0f);
                    totalAmmo -= 1;
                    clipTotal += 1;
                    AmmoUpdate();
                }
            }
            // The pump sound ends every shotgun reload, after the last shell.
            audGun.PlayOneShot(pumpSound, 1.0f);
            canShoot = true;
            canReload = true;
        }
    }
    /// <summary>
    /// One shot per click: with canShoot set and rounds in the clip it fires and starts ShootTimer;
    /// with an empty clip and some reserve it starts a reload instead.
    /// </summary>
    void ShootPistol()
    {
        if (canShoot == true)
        {
            if (clipTotal > 0)
            {
                isShooting = true;
                canShoot = false;

                //gun recoil/shake
                widthSP = Random.Range(-1f, 1f); //spread
                heightSP = Random.Range(-1f, 1f); //spread
                // Euler angles in degrees: maxSpread 2, heightSP 0.5 and widthSP -1 give (0, 1,
                // -2).
                bulletSpread[0] = new Vector3(0, heightSP * maxSpread, widthSP * maxSpread);
                gunShakePos = new Vector3(0, heightSP * maxshakePos, -gunKnockback);
                gunShakeRot = new Vector3(0, heightSP * maxshakeRot, widthSP * maxshakeRot);

                // The muzzle turns before the spawn so the projectile takes the spread rotation,
                // and turns back right after so the aim does not drift from shot to shot.
                transform.Rotate(bulletSpread[0], Space.Self);
                gunShakeScript.ShakeGun(gunShakePos, gunShakeRot, shakeTime, shakeTime);

                Instantiate(projectile, transform.position, transform.rotation);
                transform.Rotate(-bulletSpread[0], Space.Self);

                audGun.PlayOneShot(shootSound, 1.0f);
                clipTotal -= 1;
                AmmoUpdate();
                StartCoroutine(ShootTimer(shootingSpeed));
                isShooting = false;
            }
            else
            {
                if (totalAmmo > 0)
                {
                    ReloadGun(false);
                }
            }
        }
    }
    /// <summary>
    /// single is true on the click frame and false while the button stays held; both paths share
    /// the canShoot gate and shootingSpeed, but only held fire adds spread and recoil.
    /// </summary>
    void ShootSmg(bool single)
    {
        if (single == true)
        {
            if (canShoot == true)
            {
                if (clipTotal > 0)
                {
                    isShooting = true;
                    Instantiate(projectile, transform.position, transform.rotation);
                    audGun.PlayOneShot(shootSound, 1.0f);
                    clipTotal -= 1;
                    AmmoUpdate();
                    canShoot = false;
                    StartCoroutine(ShootTimer(shootingSpeed));
                    isShooting = false;
                }
                else
                {
                    if (totalAmmo > 0)
                    {
                        ReloadGun(false);
                    }
                }
            }
        }
        else
        {
            if (canShoot == true)
            {
                if (clipTotal > 0)
                {
                    isShooting = true;
                    canShoot = false;

                    //gun recoil/shake
                    widthSP = Random.Range(-1f, 1f); //spread
                    heightSP = Random.Range(-1f, 1f); //spread
                    bulletSpread[0] = new Vector3(0, heightSP * maxSpread, widthSP * maxSpread);
                    gunShakePos = new Vector3(0, heightSP * maxshakePos, -gunKnockback);
                    gunShakeRot = new Vector3(0, heightSP * maxshakeRot * 2, widthSP * maxshakeRot);

                    transform.Rotate(bulletSpread[0], Space.Self);
                    gunShakeScript.ShakeGun(gunShakePos, gunShakeRot, shakeTime, shakeTime);

                    Instantiate(projectile, transform.position, transform.rotation);
                    transform.Rotate(-bulletSpread[0], Space.Self);

                    audGun.PlayOneShot(shootSound, 1.0f);
                    clipTotal -= 1;
                    AmmoUpdate();
                    StartCoroutine(ShootTimer(shootingSpeed));
                    isShooting = false;
                }
                else
                {
                    if (totalAmmo > 0)
                    {
                        ReloadGun(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fires bulletSpread.Length pellets from the shotgunShot points, each turned by its own random
    /// spread, for one round from the clip.
    /// </summary>
    void ShootShotgun()
    {
        if (canShoot == true)
        {
            if (clipTotal > 0)
            {
                isShooting = true;
                canShoot = false;

                //Spread
                for (int i = 0; i < bulletSpread.Length; i++)
                {
                    widthSP = Random.Range(-1f, 1f);
                    heightSP = Random.Range(-1f, 1f);
                    bulletSpread[i] = new Vector3(0, heightSP * maxSpread, widthSP * maxSpread);
                    shotgunShot[i].transform.Rotate(bulletSpread[i], Space.Self);
                }
                
                //gun recoil/shake
                gunShakePos = new Vector3(0, heightSP * maxshakePos, -gunKnockback);
                gunShakeRot = new Vector3(0, heightSP * maxshakeRot, widthSP * maxshakeRot);
                gunShakeScript.ShakeGun(gunShakePos, gunShakeRot, shakeTime, shakeTime);

                for (int i = 0; i < bulletSpread.Length; i++)
                {
                    Instantiate(projectile, shotgunShot[i].transform.position, shotgunShot[i].transform.rotation);
                }

                // Twice the volume scale the other guns use.
                audGun.PlayOneShot(shootSound, 2.0f);

                // Undoes each point's rotation so spreads do not add up across shots.
                for (int i = 0; i < bulletSpread.Length; i++)
                {
                    shotgunShot[i].transform.Rotate(-bulletSpread[i], Space.Self);
                }
                // clipTotal still counts this shot, so the pump plays only if a shell remains
                // afterwards; with one round left the gun fires without a pump.
                if (clipTotal > 1)
                {
                    audGun.PlayOneShot(pumpSound, 1.0f);
                }
                clipTotal -= 1;
                AmmoUpdate();
                StartCoroutine(ShootTimer(shootingSpeed));
                isShooting = false;
            }
            else
            {
                if (totalAmmo > 0)
                {
                    ReloadGun(true);
                }
            }
        }
    }
    /// <summary>
    /// Blocks firing at once; the shotgun skips the reload sound here because ReloadTimer plays one
    /// per shell.
    /// </summary>
    void ReloadGun(bool isShotgun)
    {
        canShoot = false;
        if (isShotgun == false)
        {
            audGun.PlayOneShot(reloadSound, 1.0f);
        }              
        StartCoroutine(ReloadTimer(reloadSpeed));
    }
    // Update is called once per frame
    void Update()
    {
        if(isAI == false)
        {
            // The label shows the gun in hand, also after switching back to one that has started.
            AmmoUpdate();
            // WeaponSelect sets canSelect back to true in frames without scrolling, so the lock is
            // written again on every frame that firing is blocked.
            if(canShoot == false)
            {
                hand.GetComponent<WeaponSelect>().canSelect = false;
            }
            
            // The branches are tried in order and only one runs, so on an smg the press frame
            // takes the single-shot path and later held frames take the automatic one.
            if (Input.GetMouseButtonDown(0) && weaponType == "pistol")
            {
                ShootPistol();
            }
            else if (Input.GetMouseButtonDown(0) && weaponType == "smg")
            {
                ShootSmg(true);
            }
            else if (Input.GetMouseButton(0) && weaponType == "smg")
            {
                ShootSmg(false);
            }
            else if (Input.GetMouseButtonDown(0) && weaponType == "shotgun")
            {
                ShootShotgun();
            }
            // A manual reload needs no reload already running, some reserve and a clip that is not
            // full.
            if (Input.GetKeyDown(KeyCode.R))
            {
                if (weaponType == "pistol" || weaponType == "smg")
                {
                    if (canReload == true && totalAmmo != 0 && clipTotal < clipSize)
                    {
                        ReloadGun(false);
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.R) && weaponType == "shotgun")
            {
                if (canReload == true && totalAmmo != 0 && clipTotal < clipSize)
                {
                    ReloadGun(true);
                }
            }           
        }
    }
}
