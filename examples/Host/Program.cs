// Does the engine's part for the game's SharpBrain_Main menu: creates the objects its scripts look
// up, runs the frame loop, clicks the button named on the command line and prints what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The button to click is the first command-line argument, or "CompleteTest" when none is given.
string button = args.Length > 0 ? args[0] : "CompleteTest";
string[] categories = { "Logic", "Visual", "Focus", "Math", "Memory" };
string[] levels = {
	"Balance", "MagicRule", "Reflection", "CorrectPath", "Fading", "LargestObject", "Mosaic", "Colors",
	"Distance", "Expression", "FastService", "Ascending", "Arithmetic", "ArithProgression", "Numbers", "TheBiggest",
	"Arrows", "Sequence", "MissingTile", "Order" };
// Targets line up with levels by index, and each category's four levels share one value: Logic 30,
// Visual 25, Focus 30, Math 35 and Memory 25.
int[] targets = { 30, 30, 30, 30, 25, 25, 25, 25, 30, 30, 30, 30, 35, 35, 35, 35, 25, 25, 25, 25 };
// Each text mesh's text as the scene was built; only texts that differ from this at the end are
// printed.
var shown = new Dictionary<TextMesh, string>();

// Walks the slash-separated path, reusing the object found at each step and creating any missing
// one, then adds the components to the last object only, so a second call on an existing path adds
// them again.
GameObject Make(string path, Transform parent = null, params Type[] components)
{
	foreach (string part in path.Split('/'))
	{
		// The first part is looked up among the scene's objects, each later part among the
		// children of the part before it.
		Transform t = parent ? parent.Find(part) : GameObject.Find(part)?.transform;
		if (!t) { t = new GameObject(part).transform; t.SetParent(parent, false); }
		parent = t;
	}
	foreach (Type c in components) parent.gameObject.AddComponent(c);
	return parent.gameObject;
}

// Building inside LoadScene holds back the scripts' Awake and OnEnable until every object below
// exists.
Engine.LoadScene("SharpBrain_Main", () =>
{
	Make("Main Camera", null, typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
	var music = Make("Music_Sound", null, typeof(AudioSource), typeof(MusicSound)).GetComponent<MusicSound>();
	music.music = new[] { new AudioClip("Theme") { length = 120 } };
	music.playedMusic = new AudioClip[1];
	Make("Loading", null, typeof(Animator));
	// Text goes under the Loading object made on the line above, because Make reuses parts it
	// finds.
	Make("Loading/Text", null, typeof(TextMesh));
	Make("Loading/Border", null, typeof(SpriteRenderer));
	GameObject intro = Make("IntroScreen/Intro", null, typeof(LogoIntro));
	Make("Text1", intro.transform, typeof(TextMesh)).GetComponent<TextMesh>().text = "مرحبا بك";
	Make("BG", intro.transform, typeof(SpriteRenderer));
	Make("IntroScreen/Start", null, typeof(LogoIntro), typeof(SpriteRenderer), typeof(BoxCollider2D));
	Make("DoYouKnow", null, typeof(Animator));
	Make("DoYouKnow/SpeachBubble1/Text", null, typeof(TextMesh));
	Make("DoYouKnow/SpeachBubble1", null, typeof(TextWriter)).GetComponent<TextWriter>().maxLength = 30;
	Make("Instructions", null, typeof(Animator));
	Make("Training_Scene/Stars/Txt", null, typeof(TextMesh));
	Make("Training_Scene", null, typeof(Animator));
	Make("SpecialTests_Scene", null, typeof(Animator));
	Make("Exit/Screen_Exit");
	Make("Buttons", null, typeof(Animator));
	for (int i = 0; i < levels.Length; i++)
	{
		// i / 4 picks the category and i % 4 + 1 the button: i = 5 (LargestObject) gives
		// Visual_Scene/Button2/LargestObject.
		GameObject level = Make(categories[i / 4] + "_Scene/Button" + (i % 4 + 1) + "/" + levels[i], null, typeof(BoxCollider2D));
		// A level counts as unlocked in Frames only once something enables this collider.
		level.GetComponent<BoxCollider2D>().enabled = false;
		Make("Locked/TargetedStars/Txt", level.transform, typeof(TextMesh));
		Make("Locked", level.transform, typeof(SpriteRenderer));
	}
	foreach (string b in new[] { "Buttons/CompleteTest", "Buttons/Training", "Buttons/SpecialTests", "Buttons/Charts", "Exit" })
	{
		var menu = Make(b, null, typeof(SB_MainMenuButtons), typeof(SpriteRenderer), typeof(BoxCollider2D)).GetComponent<SB_MainMenuButtons>();
		menu.levelsNames = levels;
		menu.lvlsTargetedScore = targets;
		// The increment is a fifth of the target: 30 gives 6, 25 gives 5, 35 gives 7.
		menu.lvlsScoreInc = targets.Select(t => t / 5).ToArray();
		menu.icon_unlocked = new Sprite("unlocked");
	}
	Make("pLevels/Time", null, typeof(TextMesh), typeof(MeshRenderer));
	Make("pLevels/BG", null, typeof(SpriteRenderer));
	var pLevels = Make("pLevels", null, typeof(PLevels)).GetComponent<PLevels>();
	pLevels.levelsTiming = 60;
	pLevels.lvlsScore = new int[5];
	// Taken after every text is set, so the intro greeting is part of the baseline.
	foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) shown[t] = t.text;
});

// What the menu shows: the last text of each text mesh that changed, and the unlocked levels.
var last = new Dictionary<TextMesh, string>(shown);
// A sorted set lists each unlocked level once, in alphabetical order.
var unlocked = new SortedSet<string>();
void Frames(float seconds)
{
	// With FrameTime 0.02, one second is 50 frames; the loop stops early once another level has
	// been loaded.
	for (int frame = 0; frame < seconds / Engine.FrameTime && Application.loadedLevelName == "SharpBrain_Main"; frame++)
	{
		// Texts are read before each frame, and destroyed meshes are skipped.
		foreach (TextMesh t in shown.Keys) if (t) last[t] = t.text;
		// The == true turns the nullable result into false when no object has that name.
		foreach (string level in levels) if (GameObject.Find(level)?.GetComponent<Collider2D>().enabled == true) unlocked.Add(level);
		Engine.Frame();
	}
}

Frames(1);
// The Start button is clicked only while the intro is still there.
if (GameObject.Find("IntroScreen/Intro")) Engine.Click("IntroScreen/Start");
Frames(1);
// The name is tried under Buttons first, so "Training" finds Buttons/Training and "Exit" falls
// through to the root object.
GameObject pressed = GameObject.Find("Buttons/" + button) ?? GameObject.Find(button);
if (!pressed || !pressed.GetComponent<SB_MainMenuButtons>())
{
	Console.Error.WriteLine("no button named " + button + "; the buttons are: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(SB_MainMenuButtons)).Select(b => b.name)));
	// Exit code 1 tells the caller that no click happened.
	return 1;
}

// What the click showed: the panels whose Show parameter changed, and the objects made active.
string Path(Transform t) => (t.parent ? Path(t.parent) + "/" : "") + t.name;
// A transform followed by all of its descendants, depth first.
IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));
// The Show values before the click; an animator with no Show parameter reads 0.
var panels = UnityEngine.Object.FindObjectsOfType(typeof(Animator)).Cast<Animator>().ToDictionary(a => a, a => a.GetInteger("Show"));
// Every root's whole tree is walked, so each object that is inactive itself before the click is
// recorded.
var hidden = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Select(t => t.root).Distinct().SelectMany(Tree).Where(t => !t.gameObject.activeSelf).ToList();
Engine.Click(pressed);
// Three seconds is 150 frames, fewer if the click loads another level.
Frames(3);

foreach (var t in last.Where(t => t.Value != shown[t.Key]))
	Console.WriteLine(string.Join("/", new[] { t.Key.transform.parent?.parent?.parent, t.Key.transform.parent?.parent, t.Key.transform.parent, t.Key.transform }.Where(p => (object)p != null).Select(p => p.name)) + ": " + t.Value);
foreach (string level in unlocked) Console.WriteLine("unlocked: " + level);
// Animators destroyed by the click are skipped.
foreach (var a in panels.Where(a => a.Key && a.Key.GetInteger("Show") != a.Value)) Console.WriteLine("Show " + Path(a.Key.transform) + ": " + a.Key.GetInteger("Show"));
foreach (Transform t in hidden.Where(t => t && t.gameObject.activeSelf)) Console.WriteLine("active: " + Path(t));
if (Engine.QuitCalled) Console.WriteLine("the game quit");
Console.WriteLine("level: " + Application.loadedLevelName);
return 0;
