/// <summary>
/// Runs rounds of a memory game: a row of 2 to 6 distinct tiles is shown, some are taken away, the
/// rest reappear in a shorter row, and the player picks the missing tiles from choice slots padded
/// with decoys. Start finds the scene objects, picks the language and copies answerDegreesTime,
/// then runs NewTest, which always begins with Reset to clear the previous round. The three Array
/// lists are shared by NewTest, SetChoices and Reset. Reset reads the previous round's docksCount,
/// r and rnd to know which slots to clear, so it must run before NewTest reassigns them. The
/// correct answers reach MissingTile_Choice through its static pDocks.
/// </summary>
[System.Serializable]
public class MissingTile : UnityEngine.MonoBehaviour
{
	public UnityEngine.Sprite[] sprites;
	/// <summary>
	/// Multiplied by the number of missing tiles each round and restored from
	/// answerDegreesTime_default in Reset, so the scaling never builds up across rounds.
	/// </summary>
	public float[] answerDegreesTime;
	/// <summary>
	/// Set to Time.time at the moment the choices become clickable.
	/// </summary>
	public float test_StartTime;
	private int docksCount;
	private UnityEngine.Transform docks;
	/// <summary>
	/// Every tile shown in the first row this round; decoys are drawn only from sprites outside
	/// this list.
	/// </summary>
	private UnityScript.Lang.Array pSprites;
	/// <summary>
	/// Reused: first it tracks tiles placed in the shorter row, then SetChoices clears it to track
	/// decoys, so neither group repeats a sprite.
	/// </summary>
	private UnityScript.Lang.Array new_pSprites;
	/// <summary>
	/// The tiles removed from the row, which are the correct answers; their count is r.
	/// </summary>
	private UnityScript.Lang.Array pDocks;
	private UnityEngine.Sprite dock;
	private int i;
	private int r;
	private UnityEngine.Sprite sprite;
	private UnityEngine.Transform choices;
	private int rnd;
	private UnityEngine.Transform choice;
	private UnityEngine.Collider2D playingBlocker;
	private MissingTile_Choice missingTile_Choice;
	private UnityScript.Lang.Array answerDegreesTime_default;
	private UnityEngine.TextMesh subject;
	private string lang;

	[UnityEngine.HideInInspector]
	public bool tutorialMode;

	public MissingTile()
	{
		this.pSprites = new UnityScript.Lang.Array();
		this.new_pSprites = new UnityScript.Lang.Array();
		this.pDocks = new UnityScript.Lang.Array();
		this.answerDegreesTime_default = new UnityScript.Lang.Array();
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// The language depends only on whether an object named InArabic exists in the scene.
		this.lang = !(bool)UnityEngine.GameObject.Find("InArabic") ? "Eng" : "Ar";
		this.subject = (UnityEngine.TextMesh)UnityEngine.GameObject.Find("Subject_" + this.lang + "/Subject").GetComponent(typeof(UnityEngine.TextMesh));
		this.docks = UnityEngine.GameObject.Find("Docks/Docks").transform;
		this.choices = UnityEngine.GameObject.Find("MissingTile_Choices").transform;
		this.playingBlocker = UnityEngine.GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider2D>();
		this.missingTile_Choice = (MissingTile_Choice)this.choices.Find("Choices_3/Choice_1").GetComponent(typeof(MissingTile_Choice));
		this.i = 0;
		// Keeps the designer values so each Reset can undo the per-round scaling.
		for (; this.i < this.answerDegreesTime.Length; this.i++)
			this.answerDegreesTime_default.Push(this.answerDegreesTime[this.i]);
		// In tutorial mode the blocker stays enabled, and the answer is pressed by ChoiceMouseDown
		// instead of the player.
		if (!this.tutorialMode) {
			yield return new UnityEngine.WaitForSeconds(2.5f);
			UnityEngine.GameObject.Find("PlayingBlocker").GetComponent<UnityEngine.Collider2D>().enabled = false;
		}
		yield return this.StartCoroutine(this.NewTest());
		((PLevels)UnityEngine.GameObject.Find("pLevels").GetComponent(typeof(PLevels))).SetTimer();
	}

	public virtual System.Collections.IEnumerator NewTest()
	{
		yield return this.StartCoroutine(this.Reset());
		// The integer Range excludes its maximum, so this gives 2 to 6 docks, each count with its
		// own Docks_N layout.
		this.docksCount = UnityEngine.Random.Range(2, 7);
		this.subject.text = !(this.lang == "Ar") ? "Watch . . ." : "شاهد . . .";
		this.i = 1;
		while (this.i <= this.docksCount) {
			this.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
			// Redraws until the sprite is unused this round; sprites must hold at least docksCount
			// entries or this loop never ends.
			while (Boo.Lang.Runtime.RuntimeServices.op_Member(this.sprite, this.pSprites))
				this.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
			this.pSprites.Push(this.sprite);
			((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + this.docksCount + "/Dock_" + this.i).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = this.sprite;
			this.i++;
		}
		// The factory stretches with the row, e.g. 4 docks give a width of 1.64.
		float factoryWidth = this.docksCount * 0.41f;
		UnityEngine.Vector3 factoryScale = this.docks.parent.Find("Factory").localScale;
		factoryScale.x = factoryWidth;
		this.docks.parent.Find("Factory").localScale = factoryScale;
		((UnityEngine.Animator)this.docks.parent.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 1);
		// Display time grows with the tile count: 4 docks are shown for 3.5 seconds.
		yield return new UnityEngine.WaitForSeconds(this.docksCount - 0.5f);
		((UnityEngine.Animator)this.docks.parent.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 2);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		// With fewer than 4 docks exactly one tile goes missing; otherwise r is 1 to docksCount-2,
		// e.g. 6 docks give 1 to 4, so at least two tiles remain.
		if (this.docksCount < 4)
			this.r = 1;
		else
			this.r = UnityEngine.Random.Range(1, this.docksCount - 1);
		this.i = 0;
		while (this.i < this.r) {
			this.dock = ((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + this.docksCount + "/Dock_" + UnityEngine.Random.Range(1, this.docksCount + 1)).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite;
			// Redraws a random dock until its sprite has not already been picked as missing.
			while (Boo.Lang.Runtime.RuntimeServices.op_Member(this.dock, this.pDocks))
				this.dock = ((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + this.docksCount + "/Dock_" + UnityEngine.Random.Range(1, this.docksCount + 1)).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite;
			this.pDocks.Push(this.dock);
			this.i++;
		}
		this.i = 1;
		for (; this.i <= this.docksCount; this.i++)
			((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + this.docksCount + "/Dock_" + this.i).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
		this.i = 1;
		// The remaining docksCount-r tiles go in random order into the smaller layout, e.g. 5
		// docks with r=2 fill Docks_3. Excluding pDocks and new_pSprites keeps the missing tiles
		// out and shows each remaining tile once.
		while (this.i <= this.docksCount - this.r) {
			this.sprite = (UnityEngine.Sprite)this.pSprites[UnityEngine.Random.Range(0, this.pSprites.length)];
			while (Boo.Lang.Runtime.RuntimeServices.op_Member(this.sprite, this.pDocks) || Boo.Lang.Runtime.RuntimeServices.op_Member(this.sprite, this.new_pSprites))
				this.sprite = (UnityEngine.Sprite)this.pSprites[UnityEngine.Random.Range(0, this.pSprites.length)];
			((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + (this.docksCount - this.r) + "/Dock_" + this.i).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = this.sprite;
			this.new_pSprites.Push(this.sprite);
			this.i++;
		}
		yield return new UnityEngine.WaitForSeconds(0.5f);
		((UnityEngine.Animator)this.docks.parent.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 3);
		this.subject.text = !(this.lang == "Ar") ? "Find the missing tile" : "أعثر على الشكل المفقود";
		var theChoices = this.SetChoices();
		yield return new UnityEngine.WaitForSeconds(0.2f);
		((UnityEngine.Animator)this.choices.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 1);
		UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(((GameCompleted)UnityEngine.GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesShow);
		// Hands the answers to MissingTile_Choice through a static field shared by all choices.
		MissingTile_Choice.pDocks = this.pDocks;
		this.i = 0;
		// E.g. two missing tiles double every time threshold.
		for (; this.i < this.answerDegreesTime.Length; this.i++)
			this.answerDegreesTime[this.i] = this.answerDegreesTime[this.i] * this.pDocks.length;
		yield return new UnityEngine.WaitForSeconds(0.417f);
		if (!this.tutorialMode)
			this.playingBlocker.enabled = false;
		this.test_StartTime = UnityEngine.Time.time;
		// Tutorial mode presses the first answer automatically.
		if (this.tutorialMode)
			this.ChoiceMouseDown(theChoices);
	}

	/// <summary>
	/// Starts the press handler of the first answer slot with index 0 and the full answer list,
	/// which is how tutorial mode plays the answer.
	/// </summary>
	public virtual void ChoiceMouseDown(UnityEngine.Transform[] theChoices)
	{
		this.StartCoroutine(((MissingTile_Choice)theChoices[0].GetComponent(typeof(MissingTile_Choice))).OnMouseDown_(0, theChoices));
	}

	public virtual UnityEngine.Transform[] SetChoices()
	{
		// rnd runs from r+2 to 6, leaving at least two decoy slots; r=4 forces 6 slots.
		this.rnd = UnityEngine.Random.Range(this.r + 2, 7);
		this.new_pSprites.Clear();
		// The returned array holds the answer slots in the same order as pDocks.
		UnityEngine.Transform[] Choices = new UnityEngine.Transform[this.pDocks.Count];
		this.i = 0;
		while (this.i < this.pDocks.length) {
			// Retries slots that already hold an answer; this relies on Reset having set slot
			// sprites to null, which matches no answer.
			this.choice = this.choices.Find("Choices_" + this.rnd + "/Choice_" + UnityEngine.Random.Range(1, this.rnd + 1));
			while (Boo.Lang.Runtime.RuntimeServices.op_Member(((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite, this.pDocks))
				this.choice = this.choices.Find("Choices_" + this.rnd + "/Choice_" + UnityEngine.Random.Range(1, this.rnd + 1));
			((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = (UnityEngine.Sprite)this.pDocks[this.i];
			this.choice.GetComponent<UnityEngine.Collider2D>().enabled = true;
			((UnityEngine.SpriteRenderer)this.choice.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
			Choices[this.i] = this.choice;
			this.i++;
		}
		this.i = 1;
		while (this.i <= this.rnd) {
			this.choice = this.choices.Find("Choices_" + this.rnd + "/Choice_" + this.i);
			// Only slots still empty get decoys. Excluding pSprites means no decoy matches any
			// tile shown this round, so sprites needs enough unused entries or this loop never
			// ends.
			if (!(bool)((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite) {
				this.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
				while (Boo.Lang.Runtime.RuntimeServices.op_Member(this.sprite, this.pSprites) || Boo.Lang.Runtime.RuntimeServices.op_Member(this.sprite, this.new_pSprites))
					this.sprite = this.sprites[UnityEngine.Random.Range(0, this.sprites.Length)];
				this.new_pSprites.Push(this.sprite);
				((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = this.sprite;
				this.choice.GetComponent<UnityEngine.Collider2D>().enabled = true;
				((UnityEngine.SpriteRenderer)this.choice.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
			}
			this.i++;
		}
		// The backing widens with the slot count, e.g. 5 choices give 2.35.
		float bgWidth = this.rnd * 0.47f;
		UnityEngine.Vector3 bgScale = this.choices.Find("Choices_BG").localScale;
		bgScale.x = bgWidth;
		this.choices.Find("Choices_BG").localScale = bgScale;
		return Choices;
	}

	/// <summary>
	/// Hides both groups, waits for the hide animation, then empties the lists and clears the
	/// previous round's row and choice slots using the old docksCount, r and rnd; on the first call
	/// these are all zero, so the clearing loops skip.
	/// </summary>
	public virtual System.Collections.IEnumerator Reset()
	{
		((UnityEngine.Animator)this.docks.parent.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 0);
		((UnityEngine.Animator)this.choices.GetComponent(typeof(UnityEngine.Animator))).SetInteger("Show", 0);
		UnityEngine.Camera.main.GetComponent<UnityEngine.AudioSource>().PlayOneShot(((GameCompleted)UnityEngine.GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))).choicesHide);
		yield return new UnityEngine.WaitForSeconds(0.417f);
		this.pSprites.Clear();
		this.pDocks.Clear();
		this.new_pSprites.Clear();
		this.i = 1;
		for (; this.i <= this.docksCount - this.r; this.i++)
			((UnityEngine.SpriteRenderer)this.docks.Find("Docks_" + (this.docksCount - this.r) + "/Dock_" + this.i).GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
		this.i = 1;
		for (; this.i <= this.rnd; this.i++) {
			this.choice = this.choices.Find("Choices_" + this.rnd + "/Choice_" + this.i);
			((UnityEngine.SpriteRenderer)this.choice.GetComponent(typeof(UnityEngine.SpriteRenderer))).sprite = null;
			this.choice.GetComponent<UnityEngine.Collider2D>().enabled = false;
			((UnityEngine.SpriteRenderer)this.choice.Find("BG").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
		}
		// NewTest waits on this coroutine, so the next round begins only after this pause and the
		// time restore.
		yield return new UnityEngine.WaitForSeconds(0.667f);
		this.i = 0;
		for (; this.i < this.answerDegreesTime.Length; this.i++)
			this.answerDegreesTime[this.i] = System.Convert.ToSingle(this.answerDegreesTime_default[this.i]);
	}
}
