/*
 * Drives a player who aims and fires by gaze. Each frame, Update casts a ray through the centre of
 * the main camera's view and looks at the tag of what it hits. Depending on the tag, it schedules
 * delayed shots, a sniper zoom or a switch to the rocket launcher, using Invoke. The scheduled
 * playAnim and playAnim2 check ammo, reload time and animation state, then start the CameraJerk
 * coroutine. CameraJerk plays the weapon's animation and sound, spends ammo, and starts checkHit,
 * which raycasts again and applies the hit to enemies, towers, health pickups or tanks. OnGUI
 * draws the HUD, the death screen and the pause menu, in a one-view or two-view layout chosen by
 * the DualMode PlayerPrefs string. Death schedules StartGameAgain, which alternates between a
 * reward screen and levelFail.
 */
#pragma warning disable 219
#pragma warning disable 162
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

/// <summary>
/// Unity adds a CharacterController whenever this component is added; the character field that
/// CameraJerk nudges is a separate public reference that this class never assigns.
/// </summary>
[Serializable]
[RequireComponent(typeof(CharacterController))]
public class PlayerRotation : MonoBehaviour
{
    public 	 GameObject prefebFireEffect;
    public 	 GameObject prefebMetal;
    public 	 GameObject prefebWood;
    public 	 GameObject prefebTerrain;
    public 	 GameObject prefebdust;
    public 	 GameObject rlRocket;
    public 	 GameObject prefebRLPartical;
    /// <summary>
    /// Spawn pose for the short-lived muzzle flash that playAnim and playAnim2 instantiate from
    /// gunFireFlame.
    /// </summary>
    public 	 GameObject gunFireFlamePos;
    public 	 GameObject gunFireFlame;
    /// <summary>
    /// Holds the latest rocket spawned by CameraJerk so that checkHit can destroy it after a tank
    /// hit; each new shot replaces the reference.
    /// </summary>
    private 	 GameObject prefebRL;
    public 	 GameObject prefabExplosion;
    public 	 GameObject enemyRegdollPrefab;
    public 	 GameObject enemyFirePos;
    private 	 Vector2 touchDeltaPosition = new Vector2();
    public 	 object y;
    public 	 object x;
    public 	 float speed = 0.8f;
    public 	 int enemyPower = 2;
    /// <summary>
    /// Machine-gun rounds left in the magazine; CameraJerk spends one per shot and ReloadWeapon
    /// refills it to 30.
    /// </summary>
    public 	 int playerGunBurst = 30;
    /// <summary>
    /// Rounds for WEAPON_TT; CameraJerk spends one per shot and ReloadWeapon refills it to 8.
    /// </summary>
    public 	 int DplayerGunBurst = 8;
    public 	 int rlGunBurst = 1;
    /// <summary>
    /// Whole-second Time.time after which the machine gun may fire again. ReloadWeapon sets it to
    /// (int)(Time.time + 4), so a reload at 10.6 s gives 14, and firing resumes once Time.time
    /// passes 14.
    /// </summary>
    public 	 int timeReload;
    public 	 int DtimeReload;
    /// <summary>
    /// Shared cooldown stamp, truncated to an int, for the empty-magazine click, TT shots and
    /// rocket shots. At Time.time 12.7, (int)(12.7 + 1) is 13, so the next gated action waits until
    /// Time.time passes 13.
    /// </summary>
    public 	 int DFireTime;
    /// <summary>
    /// Reserve ammo, reduced by 30 on each machine-gun reload. CameraJerk only reloads while it is
    /// above 0, so the default of 90 allows three reloads: 90 to 60, 60 to 30, 30 to 0.
    /// </summary>
    public 	 int countReload = 90;
    /// <summary>
    /// Decremented once per rocket shot in CameraJerk; when it reaches 0, the launcher's rlRocket
    /// model is hidden.
    /// </summary>
    public 	 int counterRL = 2;
    /// <summary>
    /// Shared hit result. Update, checkHit and raycastFtn all overwrite it, so any code that must
    /// outlive a frame copies it first.
    /// </summary>
    public 	 RaycastHit hit;
    public 	 bool isLog;
    /// <summary>
    /// Static zoom flag. It is set while aiming at a Tower or zoomTower and drives the
    /// field-of-view lerp in Update. It also hides the crosshair in OnGUI. setActivefalse clears
    /// it.
    /// </summary>
    [NonSerialized]
    public static bool isSnipper;
    /// <summary>
    /// Static pause flag. When it is set, Update returns before raycasting, and OnGUI shows the
    /// pause menu if the player is alive. Death sets it too.
    /// </summary>
    [NonSerialized]
    public static bool isPause;
    public 	 bool isRL;
    public 	 bool isReloadSec;
    public 	 bool isReloadDef;
    public 	 bool isReloadRL;
    [NonSerialized]
    public static bool isRocketFire;
    [NonSerialized]
    public static float rotationSpeed = 130f;
    public 	 bool istexFire = true;
    public 	 bool isAdsPause = true;
    public 	 Texture snipper;
    public 	 Texture fullsnipper;
    public 	 GUIText uiText;
    public 	 PlayerProperties SPlayerProperties;
    public 	 AudioClip ReloadSound;
    public 	 AudioClip FireSound;
    public 	 AudioClip TTFireSound;
    public 	 AudioClip EmptyBurstSound;
    public 	 AudioClip RLFireSound;
    public 	 AudioClip woodSound;
    public 	 AudioClip metalSound;
    public 	 AudioClip deathSound;
    public 	 AudioClip explosionSound;
    public 	 AnimationClip aniFire;
    public 	 AnimationClip aniReload;
    public 	 AnimationClip aniGetHit;
    public 	 GUISkin guiSkin;
    private 	 Texture texPause;
    private 	 Texture texFire;
    private 	 Texture texReload;
    private 	 Texture texSnipper;
    private 	 Texture texRL;
    private 	 Texture texSecGun;
    private 	 Texture texDifGun;
    private 	 Texture texStand;
    private 	 Texture texSit;
    public 	 Texture targetPointer;
    private 	 Texture texDReload;
    public 	 Texture clockBG;
    public 	 Texture clockFG;
    public 	 Texture texBG;
    public 	 Texture texmissionfail;
    public 	 float clockFGMaxWidth;
    public 	 float currentHealth;
    private 	 object startTime;
    private 	 int btnHealthX;
    private 	 int btnHealthY;
    private 	 int btnHealthWidth;
    private 	 int btnHealthHeight;
    public 	 GameObject cameraPos;
    public 	 Vector3 cameraVec;
    /// <summary>
    /// Weapon ids compared against SelWeapon. Being public, they can be changed in the inspector,
    /// and every comparison follows the stored values.
    /// </summary>
    public 	 int WEAPON_TT = 1;
    public 	 int WEAPON_GUN = 2;
    public 	 int WEAPON_RL = 3;
    /// <summary>
    /// Start overwrites this with WEAPON_GUN, so the default of 1 never takes effect at play time.
    /// </summary>
    public 	 int SelWeapon = 1;
    private 	 Rect rectFire;
    public 	 CharacterController character;
    public 	 bool isDeathAds = true;
    /// <summary>
    /// Static flag not set anywhere in this class. When true, Update skips raycasting and the zoom
    /// lerp, and OnGUI skips the pause menu.
    /// </summary>
    [NonSerialized]
    public static bool stopraycast;
    private 	 bool showsniperview;
    private 	 int counter;
    public 	 Camera cam1;
    public 	 Camera cam2;
    public 	 Ray ray;
    private 	 int btnHealthXsec;
    private 	 int btnHealthYsec;
    [NonSerialized]
    public static bool showbanner;

    public virtual void Main()
    {
    }

    public GameObject myvrcam;

    /// <summary>
    /// Points at whichever PlayerRotation ran Start most recently.
    /// </summary>
    [NonSerialized]
    public static PlayerRotation instance;

    /// <summary>
    /// Re-arms the once-per-death guards, selects the machine gun, caches the camera position and
    /// loads player properties. It then sizes HUD elements from Screen.height so the layout scales
    /// with display height.
    /// </summary>
    public virtual void Start()
    {
        dieOnce = true;
        instance = this;
        invokeOnce = true;
        SelWeapon = WEAPON_GUN;
        rectFire = new Rect(Screen.width - ( Screen.height * 0.237f ), Screen.height - ( Screen.height * 0.9f ), Screen.height * 0.216f, Screen.height * 0.216f);
        cameraVec = cameraPos.transform.position;
        SPlayerProperties.loadPlayerProperties();
        startTime = 10f;
        clockFGMaxWidth = this.clockFG.width;
        currentHealth = 100f;
        // DualMode "True" gives two health bars, one per half-view. At a height of 720: width
        // (int)240.84 = 240, height 30, X 180 and 813, Y 14. Any stored value other than "True" or
        // "False" leaves every size at 0.
        if(PlayerPrefs.GetString("DualMode") == "True")
        {
            btnHealthWidth = (int)( Screen.height * 0.3345f );
            btnHealthHeight = (int)( Screen.height * 0.043f );
            btnHealthX = (int)( Screen.height * 0.25f );
            btnHealthY = (int)( Screen.height * 0.02f );
            btnHealthXsec = (int)( Screen.height * 1.13f );
            btnHealthYsec = (int)( Screen.height * 0.02f );
        }
        else
        {
            if(PlayerPrefs.GetString("DualMode") == "False")
            {
                btnHealthWidth = (int)( Screen.height * 0.332f );
                btnHealthHeight = (int)( Screen.height * 0.043f );
                btnHealthX = (int)( Screen.height * 0.02f );
                btnHealthY = (int)( Screen.height * 0.02f );
            }
        }
        // Custom style 2 is scaled by screen width rather than height; OnGUI uses it for the
        // "Paused" label.
        guiSkin.customStyles[0].fontSize = (int)( Screen.height * 0.035f );
        guiSkin.customStyles[1].fontSize = (int)( Screen.height * 0.055f );
        guiSkin.customStyles[2].fontSize = (int)( Screen.width * 0.05f );
        isPause = false;
        showsniperview = false;
        showbanner = false;
        counter = 0;
        // Keeps the display on while playing.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Loads HUD textures by name from a Resources folder into private fields. A missing asset
    /// comes back null.
    /// </summary>
    public virtual void loadResources()
    {
        texPause = ( Texture )Resources.Load("texPause", typeof(Texture));
        texFire = ( Texture )Resources.Load("texFire", typeof(Texture));
        texReload = ( Texture )Resources.Load("texReload", typeof(Texture));
        texSnipper = ( Texture )Resources.Load("texSnipper", typeof(Texture));
        texRL = ( Texture )Resources.Load("texRL", typeof(Texture));
        texSecGun = ( Texture )Resources.Load("texSecGun", typeof(Texture));
        texDifGun = ( Texture )Resources.Load("texDifGun", typeof(Texture));
        texStand = ( Texture )Resources.Load("texStand", typeof(Texture));
        texSit = ( Texture )Resources.Load("texSit", typeof(Texture));
        texDReload = ( Texture )Resources.Load("texDReload", typeof(Texture));
    }

    /// <summary>
    /// Per-frame input and gaze handling. Escape toggles pause, death freezes the view, and
    /// otherwise the centre ray's hit schedules actions by tag and the camera zoom is eased.
    /// </summary>
    public virtual void Update()
    {
        Transform mainCam = GameObject.Find("Main Camera").transform;
        // Escape toggles the pause state. showbanner is only raised when pausing, and pauseAdObj
        // is shown or hidden to match.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(!isPause)
            {
                showbanner = true;
                isPause = true;
                pauseAdObj.SetActive(true);
                // Both DualMode values disable the VRCamera, which stops the view while paused.
                // Any other stored value leaves the camera running.
                if(PlayerPrefs.GetString("DualMode") == "True")
                {
                    ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
                }
                else
                {
                    if(PlayerPrefs.GetString("DualMode") == "False")
                    {
                        ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
                    }
                }
            }
            else
            {
                if(isPause)
                {
                    isPause = false;
                    pauseAdObj.SetActive(false);
                    if(PlayerPrefs.GetString("DualMode") == "True")
                    {
                        ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
                    }
                    else
                    {
                        if(PlayerPrefs.GetString("DualMode") == "False")
                        {
                            ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
                        }
                    }
                }
            }
        }
        // While paused, nothing below runs, including the death check and the zoom lerp.
        if(isPause)
        {
            return;
        }
        if(!(  ( (Animation)SPlayerProperties.GunMachine.GetComponent(typeof(Animation)) )  ).isPlaying && SelWeapon == WEAPON_GUN)
        {
            float currentY = character.transform.position.y;
            Vector3 characterPos = character.transform.position;
            characterPos.y = currentY;
            character.transform.position = characterPos;
        }
        // On death, the VR camera stops and isPause is set, so from the next frame Update ends at
        // the early return. OnGUI drives the death screen from here.
        if(!(SPlayerProperties.playerHealth>0))
        {
            if(PlayerPrefs.GetString("DualMode") == "True")
            {
                ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
            }
            else
            {
                if(PlayerPrefs.GetString("DualMode") == "False")
                {
                    ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
                }
            }
            isPause = true;
        }
        // Returning here also skips the field-of-view lerp, so the zoom holds whatever value it
        // had reached.
        if(stopraycast)
        {
            return;
        }
        // The viewport point is 0.49 across in DualMode and exactly 0.5 otherwise. With any other
        // stored value, the ray from the previous frame is reused.
        if(PlayerPrefs.GetString("DualMode") == "True")
        {
            ray = Camera.main.ViewportPointToRay(new Vector3(0.49f, 0.5f, 0));
        }
        else
        {
            if(PlayerPrefs.GetString("DualMode") == "False")
            {
                ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            }
        }
        // Aiming at nothing returns before the zoom lerp as well, so the field of view also holds
        // while looking at empty space.
        if(!(  Physics.Raycast(ray,out hit)  ))
        {
            return;
        }
        // The reflection vector is only used for the scene-view debug lines below.
        Vector3 incomingVec = hit.point - transform.position;
        Vector3 reflectVec = Vector3.Reflect(incomingVec, hit.normal);
        Debug.DrawLine(this.transform.position, hit.point, Color.red);
        Debug.DrawRay(hit.point, reflectVec, Color.green);
        // This is scheduled every frame that the aim stays on the target. When the first call runs
        // after 0.6 s, playAnim's CancelInvoke drops all the calls queued since, so a held aim
        // fires about once every 0.6 s.
        if(  hit.collider.tag == "Enemy1"  || hit.collider.tag == "Health")
        {
            Invoke("playAnim", 0.6f);
        }
        // Re-scheduling setActivefalse every frame keeps the zoom alive until 2 s after the aim
        // last rested on the tower. The overlay appears after 0.7 s and the shot follows after 0.9
        // s.
        if(  hit.collider.tag == "Tower")
        {
            isSnipper = true;
            Invoke("sniperViewTrue", 0.7f);
            Invoke("playAnim2", 0.9f);
            CancelInvoke("setActivefalse");
            Invoke("setActivefalse", 2f);
        }
        // A zoomTower only zooms and shows the overlay; no shot is scheduled for it.
        if(  hit.collider.tag == "zoomTower")
        {
            isSnipper = true;
            zoomTowerCollider = hit.collider;
            Invoke("sniperViewTrue2", 0.7f);
            CancelInvoke("setActivefalse");
            Invoke("setActivefalse", 2f);
        }
        // Switches to the launcher and fires at once. Repeated frames on the tank keep calling
        // playAnim, whose DFireTime check spaces the rockets.
        if(  hit.collider.tag == "MiniTank")
        {
            SelWeapon = WEAPON_RL;
            changeWeapon();
            Invoke("playAnim", 0f);
        }
        // The lerp factor is deltaTime * 4, about 0.067 at 60 fps. Each frame therefore closes
        // roughly 6.7% of the remaining gap to 12 degrees when zoomed, or 40 otherwise.
        if(isSnipper && !stopraycast)
        {
            cam1.fieldOfView = Mathf.Lerp(cam1.fieldOfView, 12f, Time.deltaTime*4);
            cam2.fieldOfView = Mathf.Lerp(cam2.fieldOfView, 12f, Time.deltaTime*4);
        }
        else
        {
            cam1.fieldOfView = Mathf.Lerp(cam1.fieldOfView, 40f, Time.deltaTime*4);
            cam2.fieldOfView = Mathf.Lerp(cam2.fieldOfView, 40f, Time.deltaTime*4);
        }
    }

    /// <summary>
    /// Shows the overlay and cancels any further sniperViewTrue calls queued by later frames of the
    /// same aim.
    /// </summary>
    public virtual void sniperViewTrue()
    {
        showsniperview = true;
        CancelInvoke("sniperViewTrue");
    }

    private Collider zoomTowerCollider;

    public virtual void sniperViewTrue2()
    {
        showsniperview = true;
        // The zoomTower's own collider, kept at the sighting, is disabled 0.7 s later, wherever the
        // aim has turned since; the shared hit field is overwritten by every raycast.
        zoomTowerCollider.enabled = false;
        CancelInvoke("sniperViewTrue2");
    }

    /// <summary>
    /// Shown while paused through Escape, hidden on resume or when a menu button loads a scene.
    /// </summary>
    public GameObject pauseAdObj;
    /// <summary>
    /// Guard so StartGameAgain acts once per death; Start and revive set it back to true.
    /// </summary>
    public bool dieOnce;
    /// <summary>
    /// Guard so OnGUI schedules StartGameAgain only once per death, since OnGUI can run several
    /// times per frame.
    /// </summary>
    public bool invokeOnce;
    /// <summary>
    /// Static death count that survives scene loads within the same run; its parity picks between
    /// the reward screen and levelFail.
    /// </summary>
    [NonSerialized]
    public static int reviveCounter;

    /// <summary>
    /// Draws the crosshair, death screen, health bar, sniper overlay and pause menu. It also keeps
    /// the Apache(Clone) audio source in step with the SoundOn setting.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.skin = guiSkin;
        // The crosshair is only drawn when alive, unzoomed and unpaused. DualMode draws one in
        // each half-view, at 22% and 72% of the width.
        if(SPlayerProperties.playerHealth>0 && !isSnipper && !isPause)
        {
            if(PlayerPrefs.GetString("DualMode") == "True")
            {
                GUI.DrawTexture(new Rect(Screen.width * 0.22f, Screen.height * 0.45f, Screen.width * 0.05f, Screen.width * 0.05f), targetPointer);
                GUI.DrawTexture(new Rect(Screen.width * 0.72f, Screen.height * 0.45f, Screen.width * 0.05f, Screen.width * 0.05f), targetPointer);
            }
            else
            {
                if(PlayerPrefs.GetString("DualMode") == "False")
                {
                    GUI.DrawTexture(new Rect(( Screen.width / 2 ) - ( targetPointer.width / 3.7f ), ( Screen.height / 2 ) - ( targetPointer.height / 3.4f ), targetPointer.width / 2, targetPointer.height / 2), targetPointer);
                }
            }
        }
        if(SPlayerProperties.playerHealth <= 0)
        {
            // Stops the VR camera and schedules StartGameAgain after 3 s. The death backdrop keeps
            // drawing every call until the scene changes or revive restores health.
            if(invokeOnce)
            {
                if(PlayerPrefs.GetString("DualMode") == "True")
                {
                    ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
                }
                else
                {
                    if(PlayerPrefs.GetString("DualMode") == "False")
                    {
                        ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = false;
                    }
                }
                Invoke("StartGameAgain", 3f);
                invokeOnce = false;
            }
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBG);
            // Each mission-fail banner is 20% of the width, with height in a 360:50 ratio. At 1280
            // wide that is 256 by about 35.6, drawn at 10% and at 65% of the width.
            GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.width * 0.2f * 50 / 360), texmissionfail);
            GUI.DrawTexture(new Rect(Screen.width * 0.65f, Screen.height * 0.4f, Screen.width * 0.2f, Screen.width * 0.2f * 50 / 360), texmissionfail);
        }
        if(!isPause)
        {
            // The object is looked up by name on every OnGUI call. Its audio is switched on only
            // while SoundOn is "True" and off when it is "False".
            if(  GameObject.Find("Apache(Clone)")  && !(  ( (AudioSource)GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource)) )  ).enabled && PlayerPrefs.GetString("SoundOn") == "True")
            {
                ( ( AudioSource )GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource)) ).enabled = true;
            }
            if(PlayerPrefs.GetString("SoundOn") == "False" && GameObject.Find("Apache(Clone)"))
            {
                ( ( AudioSource )GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource)) ).enabled = false;
            }
            // Full health (1000) reads currentHealth on a 100 scale; anything else copies
            // playerHealth and reads it on a 1000 scale. With btnHealthWidth 240: full health
            // gives 1 * 240 / 1.23 ≈ 195; health 500 gives 0.5 * 240 / 1.23 ≈ 97.6.
            float currentWidth = 0f;
            if(SPlayerProperties.playerHealth == 1000)
            {
                currentWidth = (currentHealth / 100) * btnHealthWidth / 1.23f;
            }
            else
            {
                currentHealth = SPlayerProperties.playerHealth;
                currentWidth = (currentHealth / 1000) * btnHealthWidth / 1.23f;
            }
            if(PlayerPrefs.GetString("DualMode") == "True")
            {
                // The fill starts at btnHealthY * 2.8 and has a height of -0.6 * btnHealthHeight,
                // so it extends upward. At 720 high, it spans 21.2 to 39.2 inside the frame at 14
                // to 44. The frame is drawn after it, on top.
                GUI.DrawTexture(new Rect(Screen.height * 0.289f, btnHealthY + ( btnHealthY * 1.8f ), currentWidth, ( btnHealthHeight - ( btnHealthHeight * 1.6f ) )), this.clockFG);
                GUI.DrawTexture(new Rect(btnHealthX, btnHealthY, btnHealthWidth, btnHealthHeight), this.clockBG);
                GUI.DrawTexture(new Rect(Screen.height * 1.17f, btnHealthY + ( btnHealthY * 1.8f ), currentWidth, ( btnHealthHeight - ( btnHealthHeight * 1.6f ) )), this.clockFG);
                GUI.DrawTexture(new Rect(btnHealthXsec, btnHealthY, btnHealthWidth, btnHealthHeight), this.clockBG);
            }
            else
            {
                if(PlayerPrefs.GetString("DualMode") == "False")
                {
                    GUI.DrawTexture(new Rect(Screen.height * 0.059f, btnHealthY + ( btnHealthY * 1.8f ), currentWidth, ( btnHealthHeight - ( btnHealthHeight * 1.6f ) )), this.clockFG);
                    GUI.DrawTexture(new Rect(btnHealthX, btnHealthY, btnHealthWidth, btnHealthHeight), this.clockBG);
                }
            }
            // In single view, the overlay is a square with side Screen.width, centred vertically.
            // At 1280 by 720, y = (720 - 1280) / 2 = -280, so it overflows the top and bottom
            // equally.
            if(showsniperview)
            {
                if(PlayerPrefs.GetString("DualMode") == "True")
                {
                    GUI.DrawTexture(new Rect(Screen.width * 0.5f, 0, Screen.width * 0.5f, Screen.height), snipper);
                    GUI.DrawTexture(new Rect(Screen.width * 0, 0, Screen.width * 0.5f, Screen.height), snipper);
                }
                else
                {
                    if(PlayerPrefs.GetString("DualMode") == "False")
                    {
                        GUI.DrawTexture(new Rect(0, ( Screen.height - ( Screen.width * 1 / 1 ) ) / 2, Screen.width, Screen.width * 1 / 1), fullsnipper);
                    }
                }
            }
        }
        // The pause menu only shows while alive and raycasting is allowed; it also mutes the
        // Apache(Clone) audio source.
        if(isPause && SPlayerProperties.playerHealth>0 && !stopraycast )
        {
            if(  GameObject.Find("Apache(Clone)") )
            {
                ( ( AudioSource )GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource)) ).enabled = false;
            }
            // Sizes the skin's horizontal slider and thumb to the health-bar dimensions for any
            // slider drawn with this skin.
            guiSkin.horizontalSlider.fixedWidth = btnHealthWidth;
            guiSkin.horizontalSlider.fixedHeight = btnHealthHeight;
            guiSkin.horizontalSliderThumb.fixedWidth = btnHealthWidth * 0.1f;
            guiSkin.horizontalSliderThumb.fixedHeight = btnHealthHeight;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.texBG);
            GUI.Label(new Rect(Screen.height * 0.12f, Screen.height * 0.25f, Screen.height * 0.4f, Screen.height * 0.2f), "Paused", guiSkin.customStyles[2]);
            // Resume mirrors the Escape resume path: it unpauses, hides pauseAdObj and re-enables
            // the VR camera.
            if(GUI.Button(new Rect(Screen.width * 0.03f, Screen.height * 0.4f, Screen.height * 0.15f, Screen.height * 0.196f), string.Empty, guiSkin.customStyles[3]))
            {
                isPause = false;
                isAdsPause = true;
                pauseAdObj.SetActive(false);
                if(PlayerPrefs.GetString("DualMode") == "True")
                {
                    ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
                }
                else
                {
                    if(PlayerPrefs.GetString("DualMode") == "False")
                    {
                        ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
                    }
                }
            }
            // Starts the loading indicator, then synchronously loads build scene 2; the next
            // button does the same for scene 1.
            if(GUI.Button(new Rect(Screen.width * 0.17f, Screen.height * 0.4f, Screen.height * 0.15f, Screen.height * 0.196f), string.Empty, guiSkin.customStyles[4]))
            {
                pauseAdObj.SetActive(false);
                StartCoroutine(Load());
                Application.LoadLevel(2);
                isAdsPause = true;
            }
            if(GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.4f, Screen.height * 0.15f, Screen.height * 0.196f), string.Empty, guiSkin.customStyles[5]))
            {
                StartCoroutine(Load());
                pauseAdObj.SetActive(false);
                Application.LoadLevel(1);
                isAdsPause = true;
            }
        }
    }

    public GameObject reward;
    public GameObject game;

    /// <summary>
    /// Gaze shot, run by Invoke from Update or raycastFtn. The machine gun fires only once past
    /// timeReload, with rounds left and no Fire or Reload animation playing. Any playing clip
    /// blocks it, so shots cannot overlap a reload. The muzzle flash lives for 0.05 s.
    /// </summary>
    public virtual void playAnim()
    {
        if(SelWeapon == WEAPON_TT && DtimeReload >= 0 && DplayerGunBurst > 0 && !(  ( (Animation)SPlayerProperties.GunTT.GetComponent(typeof(Animation)) )  ).isPlaying)
        {
            StartCoroutine(CameraJerk());
        }
        if(SelWeapon == WEAPON_GUN)
        {
            if(!(Time.time <= timeReload) && countReload >= 0 && playerGunBurst > 0 && !(  ( (Animation)SPlayerProperties.GunMachine.GetComponent(typeof(Animation)) )  ).isPlaying)
            {
                GameObject gff = ( GameObject )Instantiate(gunFireFlame, gunFireFlamePos.transform.position, gunFireFlamePos.transform.rotation);
                Destroy(gff, 0.05f);
                StartCoroutine(CameraJerk());
            }
            // Empty magazine: the click sounds at most once per DFireTime step, and the stamp is
            // pushed forward even when sound is off.
            if(playerGunBurst <= 0 && !(Time.time <= DFireTime))
            {
                DFireTime = (int)( Time.time + 1 );
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(EmptyBurstSound, this.transform.position);
                }
            }
        }
        // The rocket path fires through CameraJerk once Time.time passes DFireTime, then stamps
        // DFireTime again.
        if(SelWeapon == WEAPON_RL)
        {
            counterRL = 2;
            if(counterRL <= 0 && !(Time.time <= DFireTime))
            {
                DFireTime = (int)( Time.time + 1 );
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(EmptyBurstSound, this.transform.position);
                }
            }
            else
            {
                if(!(Time.time <= DFireTime))
                {
                    DFireTime = (int)( Time.time + 1 );
                    StartCoroutine(CameraJerk());
                }
            }
        }
        // Cancels every pending playAnim, including those Update queued on each frame while the
        // aim was held.
        CancelInvoke("playAnim");
    }

    /// <summary>
    /// Same checks as playAnim, under its own name, so that Tower shots queued at 0.9 s and Enemy
    /// shots queued at 0.6 s are scheduled and cancelled independently.
    /// </summary>
    public virtual void playAnim2()
    {
        if(SelWeapon == WEAPON_TT && DtimeReload >= 0 && DplayerGunBurst > 0 && !(  ( (Animation)SPlayerProperties.GunTT.GetComponent(typeof(Animation)) )  ).isPlaying)
        {
            StartCoroutine(CameraJerk());
        }
        if(SelWeapon == WEAPON_GUN)
        {
            if(!(Time.time <= timeReload) && countReload >= 0 && playerGunBurst > 0 && !(  ( (Animation)SPlayerProperties.GunMachine.GetComponent(typeof(Animation)) )  ).isPlaying)
            {
                GameObject gff = ( GameObject )Instantiate(gunFireFlame, gunFireFlamePos.transform.position, gunFireFlamePos.transform.rotation);
                Destroy(gff, 0.05f);
                StartCoroutine(CameraJerk());
            }
            if(playerGunBurst <= 0 && !(Time.time <= DFireTime))
            {
                DFireTime = (int)( Time.time + 1 );
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(EmptyBurstSound, this.transform.position);
                }
            }
        }
        if(SelWeapon == WEAPON_RL)
        {
            counterRL = 2;
            if(counterRL <= 0 && !(Time.time <= DFireTime))
            {
                DFireTime = (int)( Time.time + 1 );
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(EmptyBurstSound, this.transform.position);
                }
            }
            else
            {
                if(!(Time.time <= DFireTime))
                {
                    DFireTime = (int)( Time.time + 1 );
                    StartCoroutine(CameraJerk());
                }
            }
        }
        CancelInvoke("playAnim2");
    }

    /// <summary>
    /// Carries out one shot for the selected weapon: animation, sound, ammo change and a checkHit
    /// coroutine. It also nudges the character's height to just above this transform.
    /// </summary>
    public virtual IEnumerator CameraJerk()
    {
        if(SelWeapon == WEAPON_GUN)
        {
            (  ( (Animation)SPlayerProperties.GunMachine.GetComponent(typeof(Animation)) )  ).Play("Fire");
            if(PlayerPrefs.GetString("SoundOn") == "True")
            {
                AudioSource.PlayClipAtPoint(FireSound, this.transform.position);
            }
            if(playerGunBurst > 0)
            {
                playerGunBurst--;
                StartCoroutine(checkHit());
                Vector3 temp = character.transform.position;
                temp.y = this.transform.position.y + 0.05f;
                character.transform.position = temp;
            }
            // When the 30th shot takes playerGunBurst to 0, the reload runs at once, provided the
            // reload lock has passed and the reserve is above 0.
            if(!(Time.time <= timeReload) && playerGunBurst <= 0 && countReload > 0)
            {
                ReloadWeapon();
            }
        }
        // TT shots are gated by DFireTime and stamp it with (int)(Time.time + 0.5). When the last
        // round is spent, the reload follows in the same call.
        if(SelWeapon == WEAPON_TT && !(Time.time <= DFireTime))
        {
            DFireTime = (int)( Time.time + 0.5f );
            if(DplayerGunBurst > 0)
            {
                (  ( (Animation)SPlayerProperties.GunTT.GetComponent(typeof(Animation)) )  ).Play("TTFire");
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(TTFireSound, this.transform.position);
                }
                StartCoroutine(checkHit());
                Vector3 temp = character.transform.position;
                temp.y = this.transform.position.y + 0.5f;
                character.transform.position = temp;
                DplayerGunBurst--;
            }
            if(DplayerGunBurst <= 0)
            {
                ReloadWeapon();
            }
        }
        // Spawns a copy of rlRocket at its pose and pushes it with force 5000 along this
        // transform's forward axis. The damage comes from checkHit's raycast, not from the rocket
        // body.
        if(SelWeapon == WEAPON_RL)
        {
            counterRL--;
            // Activated on each rocket shot; ReloadWeapon's rocket branch deactivates it again.
            prefebRLPartical.gameObject.SetActive(true);
            prefebRL = ( GameObject )Instantiate(rlRocket, rlRocket.transform.position, rlRocket.transform.rotation);
            prefebRL.GetComponent<Rigidbody>().AddForce(this.transform.TransformDirection(new Vector3(0, 0, 5000)));
            rlGunBurst = 1;
            if(rlGunBurst > 0)
            {
                StartCoroutine(checkHit());
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(RLFireSound, this.transform.position);
                }
                Vector3 temp = character.transform.position;
                temp.y = this.transform.position.y + 0.05f;
                character.transform.position = temp;
            }
            if(rlGunBurst <= 0)
            {
                rlRocket.gameObject.SetActive(false);
                ReloadWeapon();
                yield return new WaitForSeconds(1);
                rlRocket.gameObject.SetActive(true);
            }
            // When counterRL reaches 0, the launcher's rocket model is hidden.
            if(counterRL == 0)
            {
                rlRocket.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refills the selected weapon. The machine gun locks firing for about 4 s, takes 30 from the
    /// reserve and refills the magazine to 30. TT plays its reload clip and refills to 8. The
    /// launcher hides its particle object.
    /// </summary>
    public virtual void ReloadWeapon()
    {
        if(SelWeapon == WEAPON_GUN)
        {
            if(PlayerPrefs.GetString("SoundOn") == "True")
            {
                AudioSource.PlayClipAtPoint(ReloadSound, this.transform.position);
            }
            (  ( (Animation)SPlayerProperties.GunMachine.GetComponent(typeof(Animation)) )  ).Play("Reload");
            timeReload = (int)( Time.time + 4 );
            isReloadSec = true;
            // countReload can reach 0 and stays there, since CameraJerk only reloads while it is
            // above 0.
            countReload -= 30;
            playerGunBurst = 30;
        }
        if(SelWeapon == WEAPON_TT)
        {
            (  ( (Animation)SPlayerProperties.GunTT.GetComponent(typeof(Animation)) )  ).Play("TTReload");
            DplayerGunBurst = 8;
        }
        if(SelWeapon == WEAPON_RL)
        {
            prefebRLPartical.gameObject.SetActive(false);
            rlGunBurst = 1;
        }
    }

    /// <summary>
    /// Raycasts again at the moment of the shot, from the same viewport point as Update. The target
    /// under the crosshair at firing time gets the effect, not the one seen when the shot was
    /// scheduled. It is a coroutine so the rocket path can wait.
    /// </summary>
    public virtual IEnumerator checkHit()
    {
        if(PlayerPrefs.GetString("DualMode") == "True")
        {
            ray = Camera.main.ViewportPointToRay(new Vector3(0.49f, 0.5f, 0));
        }
        else
        {
            if(PlayerPrefs.GetString("DualMode") == "False")
            {
                ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            }
        }
        if(!(  Physics.Raycast(ray,out hit)  ))
        {
            yield break;
        }
        Vector3 incomingVec = hit.point - transform.position;
        Vector3 reflectVec = Vector3.Reflect(incomingVec, hit.normal);
        Debug.DrawLine(this.transform.position, hit.point, Color.red);
        Debug.DrawRay(hit.point, reflectVec, Color.green);
        if(SelWeapon == WEAPON_GUN || SelWeapon == WEAPON_TT)
        {
            if(  hit.collider.tag == "Enemy1")
            {
                GameObject fireEffect = ( GameObject )Instantiate(prefebFireEffect, hit.point, this.transform.rotation);
                Destroy(fireEffect, 0.25f);
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(deathSound, this.transform.position);
                }
                // Range with int bounds excludes the maximum, so randomAnim is 0 or 1 and picks
                // one of the two death clips.
                int randomAnim = UnityEngine.Random.Range(0, 2);
                if(randomAnim == 1)
                {
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonbelt"].speed = 2f;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonbelt"].layer = 2;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  ).Play("Dayingonbelt");
                    // Disabling the collider lets later rays pass through the dying body, so
                    // Update stops scheduling shots at it. The object is removed 1.5 s later.
                    hit.collider.enabled = false;
                    Destroy(hit.collider.gameObject, 1.5f);
                }
                else
                {
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonback"].layer = 3;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  ).Play("Dayingonback");
                    hit.collider.enabled = false;
                    Destroy(hit.collider.gameObject, 1f);
                }
            }
            // Targets tagged Tower get the same death handling as Enemy1.
            if(  hit.collider.tag == "Tower")
            {
                GameObject fireEffect = ( GameObject )Instantiate(prefebFireEffect, hit.point, this.transform.rotation);
                Destroy(fireEffect, 0.25f);
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(deathSound, this.transform.position);
                }
                int randomAnim = UnityEngine.Random.Range(0, 2);
                if(randomAnim == 1)
                {
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonbelt"].speed = 2f;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonbelt"].layer = 2;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  ).Play("Dayingonbelt");
                    hit.collider.enabled = false;
                    Destroy(hit.collider.gameObject, 1.5f);
                }
                else
                {
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  )["Dayingonback"].layer = 3;
                    (  ( (Animation)hit.collider.gameObject.GetComponent(typeof(Animation)) )  ).Play("Dayingonback");
                    hit.collider.enabled = false;
                    Destroy(hit.collider.gameObject, 1f);
                }
            }
            // The pickup is hidden rather than destroyed, and health is restored at the moment it
            // is shot.
            if(  hit.collider.tag == "Health")
            {
                hit.collider.gameObject.SetActive(false);
                // 1000 is the full-health value that the health bar checks for; like revive(), it
                // sets currentHealth back to the 100 that the bar then reads.
                currentHealth = 100f;
                SPlayerProperties.playerHealth = 1000;
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(metalSound, this.transform.position);
                }
            }
        }
        if(SelWeapon == WEAPON_RL)
        {
            GameObject explosion = null;
            if(  hit.collider.tag == "MiniTank")
            {
                // The explosion waits 0.2 s and is placed at the tank hit before the wait, kept in
                // rocketHit because Update's raycasts overwrite the hit field meanwhile.
                RaycastHit rocketHit = hit;
                yield return new WaitForSeconds(0.2f);
                explosion = ( GameObject )Instantiate(prefabExplosion, rocketHit.point, this.transform.rotation);
                Destroy(explosion, 2f);
                if(PlayerPrefs.GetString("SoundOn") == "True")
                {
                    AudioSource.PlayClipAtPoint(explosionSound, this.transform.position);
                }
                // After the tank explodes, the player switches back to the machine gun and the
                // rocket object is destroyed after 1 s.
                SelWeapon = WEAPON_GUN;
                changeWeapon();
                Destroy(prefebRL, 1f);
                // The hit object is destroyed unless its name contains "Terrain".
                if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(rocketHit, null) && !  ( ( rocketHit.collider.transform  ).name.Contains("Terrain")  ))
                {
                    rocketHit.collider.enabled = false;
                    Destroy(rocketHit.collider.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Ends the zoom and overlay. Update and raycastFtn reschedule it for 2 s after the last aim at
    /// a tower.
    /// </summary>
    public virtual void setActivefalse()
    {
        isSnipper = false;
        showsniperview = false;
        counter = 0;
        CancelInvoke("setActivefalse");
    }

    /// <summary>
    /// Hides all three weapon models, then shows the launcher or the machine gun to match
    /// SelWeapon. Choosing the machine gun also saves "SelectedGun" as 2 to PlayerPrefs.
    /// </summary>
    public virtual void changeWeapon()
    {
        SPlayerProperties.GunTT.SetActive(false);
        SPlayerProperties.GunMachine.SetActive(false);
        SPlayerProperties.RL.SetActive(false);
        isRL = false;
        if(SelWeapon == WEAPON_RL)
        {
            isRL = true;
            SPlayerProperties.RL.SetActive(true);
        }
        if(SelWeapon == WEAPON_GUN)
        {
            PlayerPrefs.SetInt("SelectedGun", 2);
            PlayerPrefs.Save();
            SPlayerProperties.GunMachine.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the large Handheld activity indicator before a scene load. The zero-second wait
    /// resumes the coroutine on a later frame.
    /// </summary>
    public virtual IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Runs the same tag-based scheduling as Update for a hit supplied by the caller. It first
    /// stores that hit in the shared field. The tag is read from the Collider on hit.transform.
    /// </summary>
    public virtual void raycastFtn(RaycastHit hit1)
    {
        hit = hit1;
        if(  hit.transform.GetComponent(typeof(Collider)).tag == "Enemy1"  ||   hit.transform.GetComponent(typeof(Collider)).tag == "Health")
        {
            Invoke("playAnim", 0.6f);
        }
        if(  hit.transform.GetComponent(typeof(Collider)).tag == "Tower")
        {
            isSnipper = true;
            Invoke("sniperViewTrue", 0.7f);
            Invoke("playAnim2", 0.9f);
            CancelInvoke("setActivefalse");
            Invoke("setActivefalse", 2f);
        }
        if(  hit.transform.GetComponent(typeof(Collider)).tag == "zoomTower")
        {
            isSnipper = true;
            zoomTowerCollider = hit.collider;
            CancelInvoke("setActivefalse");
            Invoke("sniperViewTrue2", 0.7f);
            Invoke("setActivefalse", 2f);
        }
        if(  hit.transform.GetComponent(typeof(Collider)).tag == "MiniTank")
        {
            SelWeapon = WEAPON_RL;
            changeWeapon();
            Invoke("playAnim", 0f);
        }
    }

    /// <summary>
    /// Runs 3 s after death. Odd death counts hide the game and show the reward object; even counts
    /// call levelFail. So the first death shows the reward, the second fails, the third shows the
    /// reward again.
    /// </summary>
    public virtual void StartGameAgain()
    {
        if(dieOnce)
        {
            reviveCounter++;
            if(reviveCounter % 2 == 0)
            {
                levelFail();
            }
            else
            {
                game.SetActive(false);
                reward.SetActive(true);
            }
            dieOnce = false;
        }
    }

    public GameObject adShow;

    /// <summary>
    /// Restores full health on the same 1000 and 100 scales as the health pickup. It re-arms both
    /// death guards, re-enables playerSpawn, unpauses and restarts the VR camera, so a later death
    /// again schedules StartGameAgain.
    /// </summary>
    public virtual void revive()
    {
        print("inside revive");
        currentHealth = 100f;
        SPlayerProperties.playerHealth = 1000;
        dieOnce = true;
        invokeOnce = true;
        playerSpawn.SetActive(true);
        isPause = false;
        if(PlayerPrefs.GetString("DualMode") == "True")
        {
            ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
        }
        else
        {
            if(PlayerPrefs.GetString("DualMode") == "False")
            {
                ( ( VRCamera )myvrcam.GetComponent(typeof(VRCamera)) ).enabled = true;
            }
        }
    }

    public GameObject playerSpawn;

    /// <summary>
    /// Saves "gameOver" as the gameMode PlayerPrefs string, then loads the scene named AdScene.
    /// </summary>
    public virtual void levelFail()
    {
        PlayerPrefs.SetString("gameMode", "gameOver");
        Application.LoadLevel("AdScene");
    }
}
