/*
 * Runs an order queue over four on-screen slots named Order1 to Order4. It puts randomly chosen
 * plate prefabs into free slots and writes each plate's menu text. In tutorial mode it also
 * replays the clicks that assemble each plate. Start waits (outside tutorial mode), calls SetTimer
 * on the PLevels component, then repeatedly awaits NewTest. NewTest records each shown plate's
 * name in platesInUse and sets the slot Animator's "Show" integer to 1; ResetAndNewTest removes a
 * name and later starts another NewTest. TutoMode handles one plate at a time, guarded by
 * tutoModeState, and passes each ingredient to PrepareFood, which calls FastService_Dock
 * OnMouseDown coroutines in a fixed order.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FastService : MonoBehaviour
{
    /// <summary>
    /// Plate prefabs picked at random by NewTest. The menu text for the plate at index i is
    /// texts[i], so texts needs at least as many entries as plates. Each prefab's name is its key
    /// in platesInUse, so two prefabs with the same name count as one.
    /// </summary>
    public Transform[] plates;

    /// <summary>
    /// Each entry is split on the Arabic comma '،' into menu items, and each item is shown on its
    /// own line.
    /// </summary>
    public string[] texts;

    /// <summary>
    /// Names of the plates currently shown in a slot. NewTest adds to it and ResetAndNewTest
    /// removes from it. Its count caps new orders at three and keeps Start's loop running while it
    /// is under four.
    /// </summary>
    private UnityScript.Lang.Array platesInUse = new UnityScript.Lang.Array();

    /// <summary>
    /// True while no TutoMode run is in progress. TutoMode waits for it, clears it for its whole
    /// run and sets it back at the end, so demonstrations never overlap.
    /// </summary>
    private bool tutoModeState = true;

    /// <summary>
    /// Looked up by object name in Start, and null before that.
    /// </summary>
    private PLevels pLevels;

    /// <summary>
    /// When true, Start skips its 2.5 s delay and every NewTest starts a TutoMode run for the plate
    /// it made.
    /// </summary>
    [HideInInspector]
    public bool tutorialMode = false;

    /// <summary>
    /// Slot number (1 to 4) where the next NewTest scan begins. It is static, so all instances
    /// share it, and each instance's Awake resets it to 1.
    /// </summary>
    [NonSerialized]
    private static int nextOrderIndex = 1;

    public void Awake()
    {
        nextOrderIndex = 1;
    }

    public System.Collections.IEnumerator Start()
    {
        // Needs an active object named "pLevels" with a PLevels component; GameObject.Find returns
        // null otherwise, and this line then throws.
        pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
        if (!tutorialMode)
        {
            yield return new WaitForSeconds(2.5f);
        }
        pLevels.SetTimer();
        // Each pass waits for NewTest to finish, including its closing 5.5–8 s wait, which spaces
        // the orders out. Once three names are in use, NewTest returns at once without adding
        // anything.
        while (platesInUse.Count < 4)
        {
            yield return StartCoroutine(NewTest());
        }
    }

    public System.Collections.IEnumerator NewTest()
    {
        // The cap is three shown plates, although four slots exist. A call made at the cap ends
        // here, skipping the closing wait and the tutorial branch.
        if (platesInUse.Count >= 3) yield break;
        // Stays null when no slot has Show == 0. The tutorial branch below then receives that
        // null.
        Transform plate = null;
        // Slots are found by name, Order1 to Order4, and each must have an Animator with an
        // integer "Show". The scan starts at nextOrderIndex and wraps past 4 back to 1, so every
        // slot is tried once.
        for (int n = 0, ordrIndex = nextOrderIndex; n < 4; n++, ordrIndex = ordrIndex % 4 + 1)
        {
            // A slot counts as free when its Animator's "Show" integer reads 0. Filling it sets
            // the value to 1, so later scans pass over the slot until it reads 0 again.
            if (((Animator)GameObject.Find("Order" + ordrIndex).GetComponent(typeof(Animator))).GetInteger("Show") == 0)
            {
                Transform order = GameObject.Find("Order" + ordrIndex).transform;
                // Draws random indexes until one names a plate not already shown, so two slots
                // here never hold the same plate. The loop only ends once plates contains a name
                // missing from platesInUse. With up to three names in use, that needs at least
                // four distinct prefab names.
                int rnd = UnityEngine.Random.Range(0, plates.Length);
                while (RuntimeServices.op_Member(plates[rnd].name, platesInUse))
                {
                    rnd = UnityEngine.Random.Range(0, plates.Length);
                }
                // Created far off at (20, 20, 0); the lines below parent it and move it into the
                // slot.
                plate = UnityEngine.Object.Instantiate(plates[rnd], new Vector3(20f, 20f, 0f), Quaternion.identity);
                plate.parent = order.Find("Order_");
                // Instantiate gives the copy a "(Clone)" suffix. Restoring the prefab name keeps
                // it equal to the string stored in platesInUse, which ResetAndNewTest removes by
                // name.
                plate.name = plates[rnd].name;
                // PlateSP is a direct child of Order_, the plate's new parent. Copying its
                // localPosition therefore puts the plate on that marker.
                plate.localPosition = order.Find("Order_/PlateSP").localPosition;
                // Example: an entry "A،B،C" gives menu {A, B, C}. The text becomes Fix(A) +
                // Fix(newline + B) + Fix(newline + C), one item per line, with each piece passed
                // through ArabicFixer.Fix on its own.
                string[] menu = texts[rnd].Split('،');
                ((TextMesh)order.Find("Order_/Text").GetComponent(typeof(TextMesh))).text = ArabicSupport.ArabicFixer.Fix(menu[0], false, false);
                for (int i = 1; i < menu.Length; i++)
                {
                    ((TextMesh)order.Find("Order_/Text").GetComponent(typeof(TextMesh))).text = ((TextMesh)order.Find("Order_/Text").GetComponent(typeof(TextMesh))).text + ArabicSupport.ArabicFixer.Fix(Environment.NewLine + menu[i], false, false);
                }
                // The name and the Show value are set before the half-second wait. A NewTest
                // running at the same time therefore already sees this plate and this slot as
                // taken.
                platesInUse.Add(plate.name);
                ((Animator)GameObject.Find("Order" + ordrIndex).GetComponent(typeof(Animator))).SetInteger("Show", 1);
                yield return new WaitForSeconds(0.5f);
                // Copies this object's "Pointer" child to the slot's PointerSP world position and
                // parents the copy to the slot's Timer. The copy is then activated explicitly.
                Transform pointer = UnityEngine.Object.Instantiate(this.transform.Find("Pointer"), order.Find("Order_/Timer/PointerSP").position, Quaternion.identity);
                pointer.parent = order.Find("Order_/Timer");
                pointer.gameObject.SetActive(true);
                // Moves the starting slot to the one after the slot just filled, wrapping 4 back
                // to 1: 1→2, 2→3, 3→4, 4→1.
                nextOrderIndex = ordrIndex % 4 + 1;
                // Only one slot is filled per call.
                break;
            }
        }
        // plate is still null if no slot had Show == 0.
        if (tutorialMode)
        {
            // Started without waiting, so the closing delay below runs alongside the
            // demonstration.
            StartCoroutine(TutoMode(plate));
        }
        // Start's loop waits through this 5.5–8 s delay between orders. Calls made through
        // NewTest_ don't wait for it.
        yield return new WaitForSeconds(UnityEngine.Random.Range(5.5f, 8f));
    }

    /// <summary>
    /// Frees a plate by name, which lets NewTest pick that plate again and lowers the count below
    /// the cap. After 6.5–10 s it starts a new NewTest. The slot's Show value is left as it is;
    /// NewTest only fills slots whose Show reads 0.
    /// </summary>
    public System.Collections.IEnumerator ResetAndNewTest(string plateName)
    {
        platesInUse.Remove(plateName);
        yield return new WaitForSeconds(UnityEngine.Random.Range(6.5f, 10f));
        NewTest_();
    }

    /// <summary>
    /// Starts NewTest on this component and returns at once, without waiting for any of its delays.
    /// </summary>
    public void NewTest_()
    {
        StartCoroutine(NewTest());
    }

    /// <summary>
    /// Demonstrates one plate by preparing each of its ingredient children in turn. It runs only
    /// after any earlier TutoMode run has finished.
    /// </summary>
    public System.Collections.IEnumerator TutoMode(Transform plate)
    {
        // Checks once per frame. Coroutines run on Unity's main thread, so this check and the flag
        // change below can't interleave with another run.
        while (!tutoModeState)
            yield return null;
        tutoModeState = false;
        yield return new WaitForSeconds(1f);
        // Sized childCount − 1 on the rule that the plate has exactly one child named "Plate" and
        // every other child is an ingredient. Example: children Plate, Sausage, Cutted_Bread give
        // an array of 2, filled at j = 0 and 1 in child order.
        Transform[] childs = new Transform[plate.childCount - 1];
        int j = -1;
        for (int i = 0; i < plate.childCount; i++)
        {
            if (plate.GetChild(i).name != "Plate")
            {
                j = j + 1;
                childs[j] = plate.GetChild(i);
            }
        }
        // Ingredients are prepared one after another in child order, each waiting for PrepareFood
        // to finish.
        for (int i = 0; i < childs.Length; i++)
        {
            yield return StartCoroutine(PrepareFood(childs[i].name, (FastService_Dock)plate.GetComponent(typeof(FastService_Dock))));
        }
        // Released only after every ingredient is done, which lets the next waiting TutoMode run
        // begin.
        tutoModeState = true;
    }

    /// <summary>
    /// Replays the clicks for one ingredient, chosen by exact name. Each branch calls OnMouseDown
    /// on FastService_Dock components found by object path and waits for it, with 0.25 s between
    /// steps, and ends on the given plate. The steps are a DockN source, for eggs and sausages a
    /// Count/1 or Count/2 object, for most a tool (FryingPan, Knife or Blender) and then the item
    /// under that tool.
    /// </summary>
    public System.Collections.IEnumerator PrepareFood(string food, FastService_Dock plate)
    {
        string dish = food;
        // A name with no matching branch performs no clicks and only waits the final 0.25 s.
        if (dish == "Fried_Egg")
        {
            // Every path used here must exist and carry a FastService_Dock, or the cast or call
            // throws and the sequence stops.
            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock5").GetComponent(typeof(FastService_Dock))).OnMouseDown());
            yield return new WaitForSeconds(0.25f);
            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Count/1").GetComponent(typeof(FastService_Dock))).OnMouseDown());
            yield return new WaitForSeconds(0.25f);
            yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan").GetComponent(typeof(FastService_Dock))).OnMouseDown());
            yield return new WaitForSeconds(0.25f);
            yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan/Fried_Egg").GetComponent(typeof(FastService_Dock))).OnMouseDown());
            yield return new WaitForSeconds(0.25f);
            // Delivers to the plate component TutoMode passed in, the plate being demonstrated.
            yield return StartCoroutine(plate.OnMouseDown());
        }
        else
        {
            // Same steps as the single egg, except Count/2 and the "FryingPan/2Fried_Eggs" item.
            if (dish == "2Fried_Eggs")
            {
                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock5").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                yield return new WaitForSeconds(0.25f);
                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Count/2").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                yield return new WaitForSeconds(0.25f);
                yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                yield return new WaitForSeconds(0.25f);
                yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan/2Fried_Eggs").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                yield return new WaitForSeconds(0.25f);
                yield return StartCoroutine(plate.OnMouseDown());
            }
            else
            {
                // Has no Count step: source, FryingPan, the cooked item, then the plate.
                if (dish == "Meat_Cooked")
                {
                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock3").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                    yield return new WaitForSeconds(0.25f);
                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                    yield return new WaitForSeconds(0.25f);
                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("FryingPan/Meat_Cooked").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                    yield return new WaitForSeconds(0.25f);
                    yield return StartCoroutine(plate.OnMouseDown());
                }
                else
                {
                    // The Knife branches (bread, apple, cheese, tomatoes) differ only in their
                    // DockN source and in the item name under Knife.
                    if (dish == "Cutted_Bread")
                    {
                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock4").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                        yield return new WaitForSeconds(0.25f);
                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                        yield return new WaitForSeconds(0.25f);
                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife/Cutted_Bread").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                        yield return new WaitForSeconds(0.25f);
                        yield return StartCoroutine(plate.OnMouseDown());
                    }
                    else
                    {
                        if (dish == "Cutted_Apple")
                        {
                            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock1").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                            yield return new WaitForSeconds(0.25f);
                            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                            yield return new WaitForSeconds(0.25f);
                            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife/Cutted_Apple").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                            yield return new WaitForSeconds(0.25f);
                            yield return StartCoroutine(plate.OnMouseDown());
                        }
                        else
                        {
                            if (dish == "Sliced_Cheese")
                            {
                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock9").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                yield return new WaitForSeconds(0.25f);
                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                yield return new WaitForSeconds(0.25f);
                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife/Sliced_Cheese").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                yield return new WaitForSeconds(0.25f);
                                yield return StartCoroutine(plate.OnMouseDown());
                            }
                            else
                            {
                                if (dish == "Sliced_Tomatos")
                                {
                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock6").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                    yield return new WaitForSeconds(0.25f);
                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                    yield return new WaitForSeconds(0.25f);
                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Knife/Sliced_Tomatos").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                    yield return new WaitForSeconds(0.25f);
                                    yield return StartCoroutine(plate.OnMouseDown());
                                }
                                else
                                {
                                    // The sausage branches have no tool step: source, then Count/2
                                    // or Count/1, then the plate.
                                    if (dish == "Sausages")
                                    {
                                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock10").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                        yield return new WaitForSeconds(0.25f);
                                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Count/2").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                        yield return new WaitForSeconds(0.25f);
                                        yield return StartCoroutine(plate.OnMouseDown());
                                    }
                                    else
                                    {
                                        if (dish == "Sausage")
                                        {
                                            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock10").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                            yield return new WaitForSeconds(0.25f);
                                            yield return StartCoroutine(((FastService_Dock)GameObject.Find("Count/1").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                            yield return new WaitForSeconds(0.25f);
                                            yield return StartCoroutine(plate.OnMouseDown());
                                        }
                                        else
                                        {
                                            // The Blender branches (lemon, orange, strawberry)
                                            // differ only in their DockN source and in the item
                                            // name under Blender.
                                            if (dish == "Juice_Lemon")
                                            {
                                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock7").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                yield return new WaitForSeconds(0.25f);
                                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                yield return new WaitForSeconds(0.25f);
                                                yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender/Juice_Lemon").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                yield return new WaitForSeconds(0.25f);
                                                yield return StartCoroutine(plate.OnMouseDown());
                                            }
                                            else
                                            {
                                                if (dish == "Juice_Orange")
                                                {
                                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock2").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                    yield return new WaitForSeconds(0.25f);
                                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                    yield return new WaitForSeconds(0.25f);
                                                    yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender/Juice_Orange").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                    yield return new WaitForSeconds(0.25f);
                                                    yield return StartCoroutine(plate.OnMouseDown());
                                                }
                                                else
                                                {
                                                    if (dish == "Juice_Strawberry")
                                                    {
                                                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Dock8").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                        yield return new WaitForSeconds(0.25f);
                                                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                        yield return new WaitForSeconds(0.25f);
                                                        yield return StartCoroutine(((FastService_Dock)GameObject.Find("Blender/Juice_Strawberry").GetComponent(typeof(FastService_Dock))).OnMouseDown());
                                                        yield return new WaitForSeconds(0.25f);
                                                        yield return StartCoroutine(plate.OnMouseDown());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs for every dish, matched or not, so consecutive ingredients in TutoMode are spaced
        // by at least 0.25 s.
        yield return new WaitForSeconds(0.25f);
    }
}
