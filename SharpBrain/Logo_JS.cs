/*
 * Plays the splash animation: the object sweeps left and right between two borders that shrink
 * each lap, spawning a short-lived lightning ball and a whoosh on every pass. After loopCount
 * laps, crossing the middle zone slows time and music pitch and starts fading in the logo sprite
 * and text. That fade switches on the final effects with an explosion sound. Once the logo is
 * shown, time is restored and GoToMain loads goToScene, first waiting on scenesLoaded when a
 * loader object is in the scene.
 */
using UnityEngine;
using System.Collections;

public class Logo_JS : MonoBehaviour
{
	public string goToScene;
	public Transform lightningBall;
	/// <summary>
	/// div sets how much the borders shrink per lap; loopCount sets how many laps pass before the
	/// slow-motion finale.
	/// </summary>
	public int speed, div, loopCount;
	public float timeScale;
	public int slowMotionDist;
	/// <summary>
	/// x is the right turning point and y the left one; _borders keeps the starting pair so every
	/// lap shrinks by the same step.
	/// </summary>
	public Vector2 borders;
	bool moveRight;
	int loop;
	Vector2 _borders;
	bool move = true, instantiateLightBall = true, showLogo;
	public GameObject[] finalEffects;
	public float logoShowSpeedFactor, showEffAfterAlpha;
	public AudioClip whoosh, explosion;
	SpriteRenderer logoRend;
    TextMesh logoTxt;
    bool playWhooshSnd = true;
    /// <summary>
    /// Infinity means no scene change is pending; a finite value is the time after which Update
    /// starts GoToMain.
    /// </summary>
    float timeNow = Mathf.Infinity;
    Transform lightning;
    [HideInInspector]
    public bool scenesLoaded;

    void Start()
    {
        _borders = borders;
        // Expects an object named Logo with children Sprite and Text, and a child named Lightning
        // under this object.
        logoRend = GameObject.Find("Logo").transform.Find("Sprite").GetComponent<SpriteRenderer>();
        logoTxt = GameObject.Find("Logo").transform.Find("Text").GetComponent<TextMesh>();
        lightning = transform.Find("Lightning");
        // moveRight starts false, so this sets up the first, leftward pass.
        if (!moveRight)
        {
            moveRight = false;
            instantiateLightBall = true;
            playWhooshSnd = true;
            Vector3 scale = transform.localScale;
            // Multiplies by 1 when z is already at or below 0 and by -1 otherwise, so z ends
            // non-positive; the turn to the right does the reverse.
            scale.z *= (scale.z <= 0 ? 1 : -1);
            transform.localScale = scale;
            lightning.localEulerAngles = new Vector3(0, 90, 0);
        }
    }

    void Update()
    {
        if (move)
            if (moveRight)
            {
                transform.Translate(Vector3.right * Time.deltaTime * speed);
                // The ball spawns once per pass, when x crosses 1, and is destroyed 1.2 seconds
                // later.
                if (transform.position.x > 1 && instantiateLightBall)
                {
                    Destroy(Instantiate(lightningBall, transform.position, Quaternion.identity).gameObject, 1.2f);
                    instantiateLightBall = false;
                }
                if (transform.position.x > -6 && playWhooshSnd)
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(whoosh);
                    playWhooshSnd = false;
                }
                // On the final lap, inside ±slowMotionDist time runs at timeScale, with
                // fixedDeltaTime scaled from the 0.02 default (0.2 gives 0.004) so physics steps
                // stay as frequent in real time, and music pitch matches.
                if (loop >= loopCount && transform.position.x > -slowMotionDist && transform.position.x < slowMotionDist)
                {
                    Time.timeScale = timeScale;
                    Time.fixedDeltaTime = timeScale * .02f;
                    Camera.main.GetComponent<AudioSource>().pitch = timeScale;
                    showLogo = true;
                }
                else if (loop >= loopCount && transform.position.x > slowMotionDist)
                {
                    // Leaving the zone on the right restores normal speed, step and pitch.
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = .02f;
                    Camera.main.GetComponent<AudioSource>().pitch = 1;
                }
                if (transform.position.x > borders.x)
                {
                    // On the last lap, reaching the right border stops all movement; otherwise the
                    // direction flips left with the per-pass flags re-armed.
                    if (loop >= loopCount)
                    {
                        move = false;
                        return;
                    }
                    moveRight = false;
                    instantiateLightBall = true;
                    playWhooshSnd = true;
                    Vector3 scale = transform.localScale;
                    scale.z *= (scale.z <= 0 ? 1 : -1);
                    transform.localScale = scale;
                    lightning.localEulerAngles = new Vector3(0, 90, 0);
                }
            }
            else
            {
                transform.Translate(-Vector3.right * Time.deltaTime * speed);
                if (transform.position.x < 1 && instantiateLightBall)
                {
                    Destroy(Instantiate(lightningBall, transform.position + (Vector3.up / 2), Quaternion.identity).gameObject, 1.2f);
                    instantiateLightBall = false;
                }
                if (transform.position.x < 6 && playWhooshSnd)
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(whoosh);
                    playWhooshSnd = false;
                }
                if (transform.position.x < borders.y)
                {
                    moveRight = true;
                    instantiateLightBall = true;
                    playWhooshSnd = true;
                    Vector3 scale = transform.localScale;
                    scale.z *= (scale.z >= 0 ? 1 : -1);
                    transform.localScale = scale;
                    lightning.localEulerAngles = new Vector3(0, -90, 0);
                    // Each left turn shrinks both borders by the starting pair over div, e.g. (10,
                    // -10) with div 5 gives (8, -8), then (6, -6), and counts one lap.
                    borders -= (_borders / div);
                    loop++;
                }
            }
        if (showLogo)
            if (logoRend.color.a < 1 && logoTxt.color.a < 1)
            {
                // Alpha rises by logoShowSpeedFactor per second, and the text copies the sprite's
                // alpha.
                logoRend.color = logoRend.color + new Color(0, 0, 0, logoShowSpeedFactor * Time.deltaTime);
                logoTxt.color = new Color(logoTxt.color.r, logoTxt.color.g, logoTxt.color.b, logoRend.color.a);
                // Checking finalEffects[0] makes the effects and explosion fire once; the array
                // needs at least one element.
                if (logoRend.color.a > showEffAfterAlpha && !finalEffects[0].activeSelf)
                {
                    foreach (GameObject efx in finalEffects) efx.SetActive(true);
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(explosion);
                }
            }
            else if (showLogo && logoRend.color.a > .9f)
            {
                // Storing the current time lets the check below start the scene change on a later
                // frame.
                timeNow = Time.time;
                showLogo = false;
            }
        // Runs once, since timeNow goes back to Infinity, and time settings are reset before
        // leaving the scene.
        if (Time.time > timeNow)
        {
            timeNow = Mathf.Infinity;
            Time.timeScale = 1;
            Time.fixedDeltaTime = .02f;
            StartCoroutine(GoToMain());
        }
    }

    public IEnumerator GoToMain()
    {
        // With a loader object present, the load waits for scenesLoaded, which LoadFromOBB sets
        // after its file checks; otherwise the scene loads asynchronously.
        if (GameObject.Find("LoadScenesFromAssetBundles") || GameObject.Find("LoadFromOBB"))
        {
            while (!scenesLoaded) yield return null;
            Application.LoadLevel(goToScene);
        }
        else StartCoroutine(LoadScene(goToScene));
    }

    public IEnumerator LoadScene(string scene)
    {
        AsyncOperation asyn = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
        // If an object named Loading exists, its x scale follows load progress each frame until
        // done.
        if (GameObject.Find("Loading"))
        {
            Transform loading = GameObject.Find("Loading").transform;
            while (!asyn.isDone)
            {
                loading.localScale = new Vector3(asyn.progress, loading.localScale.y, loading.localScale.z);
                yield return null;
            }
        }
    }
}
