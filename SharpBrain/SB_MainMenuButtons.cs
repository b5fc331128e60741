/*
 * Drives the main menu's buttons: one component sits on each button object, and its GameObject
 * name decides what Awake prepares and what a click does. The CompleteTest instance holds the
 * per-level data. In Awake it seeds missing score keys in SPlayerPrefs, hands its arrays to the
 * Training instance and labels each level's target; the Reset, Reset_Yes and OpenAll instances
 * copy its names too. Levels sit in five blocks of four: indices 0–3 Logic, 4–7 Visual, 8–11
 * Focus, 12–15 Math and 16–19 Memory, each button found at
 * "<Category>_Scene/Button{i%4+1}/<name>". A click flashes the button, then queues levels into the
 * shared PLevels object, toggles lock state by comparing stored scores with targets, rewrites
 * scores, or shows, hides or quits screens.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

[Serializable]
public class SB_MainMenuButtons : MonoBehaviour {
    /// <summary>
    /// Set only on the object named Exit; every other instance leaves it null, and only the Exit
    /// click path reads it.
    /// </summary>
    private GameObject screenExit;
    public AudioClip click;
    public AudioClip trainingClick;
    /// <summary>
    /// Lock-state sprites swapped onto each level button's Locked child by OpenAll, Reset and the
    /// Training click.
    /// </summary>
    public Sprite icon_locked;
    public Sprite icon_unlocked;
    /// <summary>
    /// Indexed in step with lvlsTargetedScore: entry i is the SPlayerPrefs key holding level i's
    /// stored score, and an empty entry is skipped or, in the CompleteTest click, ends its block.
    /// </summary>
    public string[] levelsNames;
    /// <summary>
    /// Score a level's stored value must reach to count as passed; it must be at least as long as
    /// levelsNames because both are read with the same index.
    /// </summary>
    public int[] lvlsTargetedScore;
    public int[] lvlsScoreInc;
    /// <summary>
    /// Looked up by name at the end of Awake, so they stay null in the BrainCharts scene, where
    /// Awake returns early.
    /// </summary>
    private Animator trainingScene;
    private Animator specialTestsScene;
    /// <summary>
    /// Shared level holder: the CompleteTest click rebuilds its pLevels and targetedLvlsScore
    /// lists, and both the CompleteTest and Training clicks set its cameFromTrainingMain flag.
    /// </summary>
    private PLevels pLevels;
    /// <summary>
    /// Loop counter shared by every method here; no loop calls another looping method while it
    /// runs, so its value is not overwritten mid-loop, and the CompleteTest loop also moves it
    /// forward by assigning block ends.
    /// </summary>
    private int i;
    private int k;
    /// <summary>
    /// The Training button only reads the arrays CompleteTest assigns to it when it is clicked,
    /// which happens after every Awake in the scene has run, so the order of Awake calls does not
    /// matter for it.
    /// </summary>
    public virtual void Awake() {
        // In the BrainCharts scene nothing below runs, including the pLevels and animator lookups.
        if (Application.loadedLevelName == "BrainCharts")
            return;
        SPlayerPrefs.Init();
        // Setup depends only on the GameObject name, so renaming a button in the scene changes
        // which branch runs.
        if (name == "Exit") {
            screenExit = transform.Find("Screen_Exit").gameObject;
            screenExit.SetActive(false);
            // Screen_Exit starts hidden at a fixed local position; the Exit click shows it.
            screenExit.transform.localPosition = new Vector3(0.02908688f, 3.240597f, -7);
        } else {
            // The Training button gets these same array references rather than its own data, so it
            // compares the same scores and targets when clicked.
            if (name == "CompleteTest") {
                ((SB_MainMenuButtons)GameObject.Find("Buttons/Training").GetComponent(typeof(SB_MainMenuButtons))).lvlsTargetedScore = lvlsTargetedScore;
                // Levels never played get a stored score of 0, so later GetInt comparisons have a
                // key to read; scores already stored are left unchanged.
                for (i = 0; (i < levelsNames.Length); i++) {
                    if (!string.IsNullOrEmpty(levelsNames[i]) && !SPlayerPrefs.HasKey(levelsNames[i])) {
                        SPlayerPrefs.SetInt(levelsNames[i], 0);
                    }
                }
                ((SB_MainMenuButtons)GameObject.Find("Buttons/Training").GetComponent(typeof(SB_MainMenuButtons))).levelsNames = levelsNames;
                ((SB_MainMenuButtons)GameObject.Find("Buttons/Training").GetComponent(typeof(SB_MainMenuButtons))).lvlsScoreInc = lvlsScoreInc;
                if (!SPlayerPrefs.HasKey("Stars")) {
                    SPlayerPrefs.SetInt("Stars", 0);
                }
                // Needs levelsNames and lvlsTargetedScore filled and every category scene active,
                // because the label lookup starts from GameObject.Find.
                InitTargetedStars();
            } else if (((name == "Reset") || (name == "Reset_Yes") || (name == "OpenAll"))) {
                // These buttons read levelsNames from CompleteTest's component, so the OpenAll and
                // Reset methods walk the same names.
                levelsNames = ((SB_MainMenuButtons)GameObject.Find("Buttons/CompleteTest").GetComponent(typeof(SB_MainMenuButtons))).levelsNames;
            } else if (((name == "ShowInstNextTime_Yes") && !SPlayerPrefs.HasKey("SharpBrain_ShowInstNextTime"))) {
                SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 1);
            }
        }
        // GameObject.Find returns active objects only, so pLevels, Training_Scene and
        // SpecialTests_Scene must be active when this Awake runs.
        pLevels = ((PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels)));
        trainingScene = ((Animator)GameObject.Find("Training_Scene").GetComponent(typeof(Animator)));
        specialTestsScene = ((Animator)GameObject.Find("SpecialTests_Scene").GetComponent(typeof(Animator)));
    }
    /// <summary>
    /// Unity runs OnMouseDown as a coroutine when it returns IEnumerator, so the waits below pause
    /// only this handler. The branch is picked by the object's name; a name with no branch only
    /// gets the flash.
    /// </summary>
    public virtual IEnumerator OnMouseDown() {
        // Tints the button's own sprite if it has one, otherwise its MenuButtonBody child; either
        // way the color returns to white after 0.1 s, before the branch action runs.
        if (((SpriteRenderer)GetComponent(typeof(SpriteRenderer)))) {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = new Color(1f, 0.6f, 0.6f, 1f);
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = Color.white;
        } else if (transform.Find("MenuButtonBody")) {
            ((SpriteRenderer)transform.Find("MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)transform.Find("MenuButtonBody").GetComponent(typeof(SpriteRenderer))).color = Color.white;
        }
        string buttonName = name;
        if ((buttonName == "CompleteTest")) {
            k = 0;
            // The queue and its targets are rebuilt on every press, so a previous run's levels never
            // carry over.
            pLevels.pLevels.Clear();
            pLevels.targetedLvlsScore.Clear();
            // For indices 0 to 19 this builds one entry per block of four. It queues the first
            // level in the block whose stored score is below its target, or the block's last level
            // if all are passed. Setting i to the block end makes the loop's i++ start the next
            // block. Example with all targets 5 and block scores 9, 2, 0, 0: i=0 passes and is not
            // 3, i=1 fails, so level 1 is queued, i becomes 3, then 4.
            for (i = 0; (i < levelsNames.Length); i++) {
                if (!string.IsNullOrEmpty(levelsNames[i])) {
                    // Below target: queue this level with its target, then skip the rest of the
                    // block.
                    if ((SPlayerPrefs.GetInt(levelsNames[i]) < lvlsTargetedScore[i])) {
                        pLevels.pLevels.Push(levelsNames[i]);
                        pLevels.targetedLvlsScore.Push(lvlsTargetedScore[i]);
                        if (new int[] {
                                    0,
                                    1,
                                    2,
                                    3}.Contains(i)) {
                            i = 3;
                        } else if (new int[] {
                                    4,
                                    5,
                                    6,
                                    7}.Contains(i)) {
                            i = 7;
                        } else if (new int[] {
                                    8,
                                    9,
                                    10,
                                    11}.Contains(i)) {
                            i = 11;
                        } else if (new int[] {
                                    12,
                                    13,
                                    14,
                                    15}.Contains(i)) {
                            i = 15;
                        } else if (new int[] {
                                    16,
                                    17,
                                    18,
                                    19}.Contains(i)) {
                            i = 19;
                        }
                    } else if (new int[] {
                                3,
                                7,
                                11,
                                15,
                                19}.Contains(i)) {
                        // Reached only when the level passed; at a block end that means every
                        // level of the block passed, so the last one is queued as the block's
                        // entry.
                        pLevels.pLevels.Push(levelsNames[i]);
                        pLevels.targetedLvlsScore.Push(lvlsTargetedScore[i]);
                    }
                } else {
                    // An empty name ends the block early. This is reached only if every earlier
                    // level in the block passed, so the level before it is queued and i jumps to
                    // the block end. Example: block 4–7 with name 6 empty and levels 4 and 5
                    // passed queues level 5.
                    pLevels.pLevels.Push(levelsNames[(i - 1)]);
                    pLevels.targetedLvlsScore.Push(lvlsTargetedScore[(i - 1)]);
                    if (new int[] {
                                0,
                                1,
                                2,
                                3}.Contains(i)) {
                        i = 3;
                    } else if (new int[] {
                                4,
                                5,
                                6,
                                7}.Contains(i)) {
                        i = 7;
                    } else if (new int[] {
                                8,
                                9,
                                10,
                                11}.Contains(i)) {
                        i = 11;
                    } else if (new int[] {
                                12,
                                13,
                                14,
                                15}.Contains(i)) {
                        i = 15;
                    } else if (new int[] {
                                16,
                                17,
                                18,
                                19}.Contains(i)) {
                        i = 19;
                    }
                }
            }
            // Test mode: the static training flag and cameFromTrainingMain are cleared before the
            // level loads.
            PLevels.training = false;
            pLevels.cameFromTrainingMain = false;
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
            ((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
            // Show 0 on the root animator starts hiding the menu, and the 0.417 s wait lets it
            // play before the scene change.
            yield return new WaitForSeconds(0.417f);
            // Loads the entry at index 0 of the list just rebuilt above.
            StartCoroutine(PLevels.LoadScene(((string)pLevels.pLevels[0])));
        } else if ((buttonName == "Training")) {
            Collider2D trainingLvlButton = null;
            // Unlocks each level whose stored score has reached its target by enabling its
            // collider and swapping the Locked child's sprite; levels below target keep whatever
            // state the scene holds. Example: i=6 gives the path Visual_Scene/Button3/<name>.
            // Because matches is always true, each test reduces to Contains(i).
            for (i = 0; (i < levelsNames.Length); i++) {
                if (!string.IsNullOrEmpty(levelsNames[i])) {
                    if ((SPlayerPrefs.GetInt(levelsNames[i]) >= lvlsTargetedScore[i])) {
                        var matches = true;
                        if ((matches == new int[] {
                                    0,
                                    1,
                                    2,
                                    3}.Contains(i))) {
                            trainingLvlButton = GameObject.Find(((("Logic_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                            trainingLvlButton.enabled = true;
                            ((SpriteRenderer)trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                        } else if ((matches == new int[] {
                                    4,
                                    5,
                                    6,
                                    7}.Contains(i))) {
                            trainingLvlButton = GameObject.Find(((("Visual_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                            trainingLvlButton.enabled = true;
                            ((SpriteRenderer)trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                        } else if ((matches == new int[] {
                                    8,
                                    9,
                                    10,
                                    11}.Contains(i))) {
                            trainingLvlButton = GameObject.Find(((("Focus_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                            trainingLvlButton.enabled = true;
                            ((SpriteRenderer)trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                        } else if ((matches == new int[] {
                                    12,
                                    13,
                                    14,
                                    15}.Contains(i))) {
                            trainingLvlButton = GameObject.Find(((("Math_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                            trainingLvlButton.enabled = true;
                            ((SpriteRenderer)trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                        } else if ((matches == new int[] {
                                    16,
                                    17,
                                    18,
                                    19}.Contains(i))) {
                            trainingLvlButton = GameObject.Find(((("Memory_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                            trainingLvlButton.enabled = true;
                            ((SpriteRenderer)trainingLvlButton.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                        }
                    }
                }
            }
            // Training mode: both flags are set to true before the training screen is shown.
            PLevels.training = true;
            pLevels.cameFromTrainingMain = true;
            ((TextMesh)trainingScene.transform.Find("Stars/Txt").GetComponent(typeof(TextMesh))).text = (SPlayerPrefs.GetInt("Stars") + string.Empty);
            trainingScene.SetInteger("Show", 1);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
        } else if ((buttonName == "SpecialTests")) {
            // Only reveals the special tests screen; no levels are queued and no flags change.
            specialTestsScene.SetInteger("Show", 1);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
        } else if ((buttonName == "Charts")) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(trainingClick);
            ((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
            yield return new WaitForSeconds(0.417f);
            // Same hide-then-wait sequence as CompleteTest; in the BrainCharts scene this script's
            // Awake returns early.
            StartCoroutine(PLevels.LoadScene("BrainCharts"));
        } else if ((buttonName == "Reset")) {
            // The header's current color is saved, so the 0.1 s gray flash restores it instead of
            // forcing white; Reset_Yes and Reset_No repeat this pattern.
            Color backColor = ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color;
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = backColor;
            ((Animator)transform.Find("Confirmation").GetComponent(typeof(Animator))).Play("Show");
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
        } else if ((buttonName == "Reset_Yes")) {
            Color backColor = ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color;
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = backColor;
            // Zeroes every named level's score; the Stars key is not touched.
            for (i = 0; (i < levelsNames.Length); i++) {
                if (!string.IsNullOrEmpty(levelsNames[i])) {
                    SPlayerPrefs.SetInt(levelsNames[i], 0);
                }
            }
            // Relocks every level button, using the levelsNames this instance copied from
            // CompleteTest in Awake.
            Reset();
            ((Animator)transform.parent.GetComponent(typeof(Animator))).Play("Hide");
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
        } else if ((buttonName == "Reset_No")) {
            Color backColor = ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color;
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = Color.gray;
            yield return new WaitForSeconds(0.1f);
            ((SpriteRenderer)transform.Find("MenuButtonHeader_Back").GetComponent(typeof(SpriteRenderer))).color = backColor;
            ((Animator)transform.parent.GetComponent(typeof(Animator))).Play("Hide");
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
        } else if ((buttonName == "OpenAll")) {
            for (i = 0; (i < levelsNames.Length); i++) {
                if (!string.IsNullOrEmpty(levelsNames[i])) {
                    // 5000 is stored as every named level's score, which passes any target up to
                    // 5000; the Training component's OpenAll then unlocks the buttons using its
                    // own icon_unlocked sprite.
                    SPlayerPrefs.SetInt(levelsNames[i], 5000);
                }
            }
            ((SB_MainMenuButtons)GameObject.Find("Buttons/Training").GetComponent(typeof(SB_MainMenuButtons))).OpenAll();
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
        } else if ((buttonName == "Exit")) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
            // The exit screen stays visible for 0.7 s before the quit; Application.Quit does
            // nothing in the editor.
            screenExit.SetActive(true);
            yield return new WaitForSeconds(0.7f);
            Application.Quit();
        } else if ((buttonName == "GoBack")) {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(click);
            // Destroys every PLevels object found, dropping its queued levels and flags, before
            // Main is loaded.
            foreach (PLevels g in ((PLevels[])UnityEngine.Object.FindObjectsOfType(typeof(PLevels)))) {
                UnityEngine.Object.Destroy(g.gameObject);
            }
            StartCoroutine(PLevels.LoadScene("Main"));
        } else {
            // Both the quit request and the instruction choices end by setting Show 0 on the root
            // animator; yield break stops the handler there.
            if ((buttonName == "Screen_Exit")) {
                Application.Quit();
                ((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield break;
            } else if ((buttonName == "ShowInstNextTime_Yes")) {
                // Unlike the seeding in Awake, this overwrites any stored choice.
                SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 1);
                ((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
                yield break;
            }
            if ((buttonName == "ShowInstNextTime_No")) {
                SPlayerPrefs.SetInt("SharpBrain_ShowInstNextTime", 0);
                ((Animator)transform.root.GetComponent(typeof(Animator))).SetInteger("Show", 0);
            }
        }
    }
    /// <summary>
    /// Enables the collider and shows the unlocked icon for every named level in indices 0 to 19,
    /// whatever its score; the OpenAll click writes the scores before calling this. Indices from 20
    /// up match no block and are skipped.
    /// </summary>
    public virtual void OpenAll() {
        Collider2D t = null;
        for (i = 0; (i < levelsNames.Length); i++) {
            if (!string.IsNullOrEmpty(levelsNames[i])) {
                var matches = true;
                if ((matches == new int[] {
                            0,
                            1,
                            2,
                            3}.Contains(i))) {
                    t = GameObject.Find(((("Logic_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = true;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                } else if ((matches == new int[] {
                            4,
                            5,
                            6,
                            7}.Contains(i))) {
                    t = GameObject.Find(((("Visual_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = true;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                } else if ((matches == new int[] {
                            8,
                            9,
                            10,
                            11}.Contains(i))) {
                    t = GameObject.Find(((("Focus_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = true;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                } else if ((matches == new int[] {
                            12,
                            13,
                            14,
                            15}.Contains(i))) {
                    t = GameObject.Find(((("Math_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = true;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                } else if ((matches == new int[] {
                            16,
                            17,
                            18,
                            19}.Contains(i))) {
                    t = GameObject.Find(((("Memory_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = true;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_unlocked;
                }
            }
        }
    }
    /// <summary>
    /// Counterpart of OpenAll: disables every named level's collider so it cannot be clicked and
    /// shows icon_locked. The Reset_Yes branch zeroes the scores before calling this.
    /// </summary>
    public virtual void Reset() {
        Collider2D t = null;
        for (i = 0; (i < levelsNames.Length); i++) {
            if (!string.IsNullOrEmpty(levelsNames[i])) {
                var matches = true;
                if ((matches == new int[] {
                            0,
                            1,
                            2,
                            3}.Contains(i))) {
                    t = GameObject.Find(((("Logic_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = false;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_locked;
                } else if ((matches == new int[] {
                            4,
                            5,
                            6,
                            7}.Contains(i))) {
                    t = GameObject.Find(((("Visual_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = false;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_locked;
                } else if ((matches == new int[] {
                            8,
                            9,
                            10,
                            11}.Contains(i))) {
                    t = GameObject.Find(((("Focus_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = false;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_locked;
                } else if ((matches == new int[] {
                            12,
                            13,
                            14,
                            15}.Contains(i))) {
                    t = GameObject.Find(((("Math_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = false;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_locked;
                } else if ((matches == new int[] {
                            16,
                            17,
                            18,
                            19}.Contains(i))) {
                    t = GameObject.Find(((("Memory_Scene/Button" + ((i % 4) + 1)) + "/") + levelsNames[i])).GetComponent<Collider2D>();
                    t.enabled = false;
                    ((SpriteRenderer)t.transform.Find("Locked").GetComponent(typeof(SpriteRenderer))).sprite = icon_locked;
                }
            }
        }
    }
    /// <summary>
    /// Writes each level's target score as text onto the TargetedStars label under its Locked
    /// child. The category scene is found with GameObject.Find, which needs it active, while
    /// Transform.Find also reaches inactive children. Example: i=13 with target 40 writes "40"
    /// under Math_Scene/Button2/&lt;name&gt;/Locked/TargetedStars/Txt.
    /// </summary>
    public virtual void InitTargetedStars() {
        for (i = 0; (i < levelsNames.Length); i++) {
            if (!string.IsNullOrEmpty(levelsNames[i])) {
                var matches = true;
                if ((matches == new int[] {
                            0,
                            1,
                            2,
                            3}.Contains(i))) {
                    ((TextMesh)GameObject.Find("Logic_Scene").transform.Find(((("Button" + ((i % 4) + 1)) + "/") + levelsNames[i]) + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh))).text = (lvlsTargetedScore[i] + string.Empty);
                } else if ((matches == new int[] {
                            4,
                            5,
                            6,
                            7}.Contains(i))) {
                    ((TextMesh)GameObject.Find("Visual_Scene").transform.Find(((("Button" + ((i % 4) + 1)) + "/") + levelsNames[i]) + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh))).text = (lvlsTargetedScore[i] + string.Empty);
                } else if ((matches == new int[] {
                            8,
                            9,
                            10,
                            11}.Contains(i))) {
                    ((TextMesh)GameObject.Find("Focus_Scene").transform.Find(((("Button" + ((i % 4) + 1)) + "/") + levelsNames[i]) + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh))).text = (lvlsTargetedScore[i] + string.Empty);
                } else if ((matches == new int[] {
                            12,
                            13,
                            14,
                            15}.Contains(i))) {
                    ((TextMesh)GameObject.Find("Math_Scene").transform.Find(((("Button" + ((i % 4) + 1)) + "/") + levelsNames[i]) + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh))).text = (lvlsTargetedScore[i] + string.Empty);
                } else if ((matches == new int[] {
                            16,
                            17,
                            18,
                            19}.Contains(i))) {
                    ((TextMesh)GameObject.Find("Memory_Scene").transform.Find(((("Button" + ((i % 4) + 1)) + "/") + levelsNames[i]) + "/Locked/TargetedStars/Txt").GetComponent(typeof(TextMesh))).text = (lvlsTargetedScore[i] + string.Empty);
                }
            }
        }
    }
}
