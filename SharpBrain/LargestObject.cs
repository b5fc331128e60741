/*
 * Runs a colour-matching game in which coloured shapes spawn, grow and spin, and the player clicks
 * the dock of the same colour to remove the largest one. All instances of the component share the
 * static lists. The object named "LargestObject" fills the lists in Awake, waits in Start, then
 * runs NewTest, which spawns objects and starts AnimateObjects to grow them. The dock instances
 * handle clicks through OnMouseDown, and DestroyObject removes the chosen object. Entries at the
 * same index in usedColors, scales and instances describe one live object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class LargestObject : MonoBehaviour
{
    public Transform instance;

    private int i;
    private int r;
    private RaycastHit2D hit;

    [NonSerialized]
    public static ArrayList colors;

    [NonSerialized]
    public static ArrayList usedColors;

    [NonSerialized]
    public static ArrayList scales;

    [NonSerialized]
    public static ArrayList instances;

    [NonSerialized]
    public static ArrayList rndRot;

    private PLevels pLevels;
    [HideInInspector]
    public bool tutorialMode;

    public virtual void Awake()
    {
        // Only the controller object builds the shared lists, so the docks reuse the controller's
        // lists instead of replacing them.
        if (gameObject.name != "LargestObject")
            return;
        colors = new ArrayList();
        usedColors = new ArrayList();
        scales = new ArrayList();
        instances = new ArrayList();
        rndRot = new ArrayList();
        colors.Add(Color.black);
        colors.Add(Color.blue);
        colors.Add(Color.green);
        colors.Add(Color.yellow);
        colors.Add(Color.red);
        colors.Add(Color.cyan);

        // Dock1 to Dock6 take colors in order. Each slot also gets a fixed spin in degrees per
        // tick, and AnimateObjects reads it by list position.
        for (var n = 0; n < colors.Count; n++)
        {
            ((SpriteRenderer)GameObject.Find("Dock" + (n + 1)).GetComponent(typeof(SpriteRenderer))).color = (Color)colors[n];
            rndRot.Add(UnityEngine.Random.Range(-1.5f, 1.5f));
        }
    }

    public virtual IEnumerator Start()
    {
        pLevels = (PLevels)GameObject.Find("pLevels").GetComponent(typeof(PLevels));
        // Every instance looks up pLevels because DestroyObject, which can run on a dock, reports
        // the score through it. Only the controller goes on to spawn objects.
        if (gameObject.name != "LargestObject")
            yield break;
        if(!tutorialMode)
            yield return new WaitForSeconds(2.5f);
        StartCoroutine(NewTest());
        pLevels.SetTimer();
    }

    public virtual IEnumerator NewTest()
    {
        StartCoroutine(AnimateObjects());
        while (true)
        {
            // Spawning pauses while all six colours are on screen, so every live object keeps a
            // different colour.
            while (usedColors.Count == colors.Count)
                yield return null;

            var inst = UnityEngine.Object.Instantiate(instance, new UnityEngine.Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(0, 1.5f), 0), UnityEngine.Quaternion.identity);
            float rnd;

            // A new object starts no larger than the current largest divided by 1.25. For example,
            // a largest of 0.8 gives a range of 0.31 to 0.64.
            if (scales.Count != 0)
                rnd = UnityEngine.Random.Range(0.31f, float.Parse(string.Empty + scales[getMaxIndex()]) / 1.25f);
            else
                rnd = UnityEngine.Random.Range(0.31f, 0.51f);

            // Range(0, 20) yields 0 to 19, and 0, 6, 12 and 18 pass, so 4 spawns in 20 get the
            // larger 0.51 to 0.71 size instead.
            if (UnityEngine.Random.Range(0, 20) % 6 == 0)
                rnd = UnityEngine.Random.Range(0.51f, 0.71f);

            inst.localScale = Vector3.one * rnd;
            var color = ((Color)(colors[UnityEngine.Random.Range(0, colors.Count)]));

            // The loop redraws until it finds an unused colour, which exists because fewer than
            // six are in use at this point.
            while (Boo.Lang.Runtime.RuntimeServices.op_Member(color, usedColors))
                color = ((Color)(colors[UnityEngine.Random.Range(0, colors.Count)]));

            // The three lists are appended together so that their indices stay aligned.
            usedColors.Add(color);
            scales.Add(rnd);
            instances.Add(inst.gameObject);

            ((SpriteRenderer)inst.GetComponent(typeof(SpriteRenderer))).color = color;

            // The first three objects appear back to back. After that, each spawn waits 0.5 to 1 s
            // while fewer than four colours are in use, and 1.5 to 2.3 s otherwise. In tutorial
            // mode the largest object is then removed automatically.
            if(usedColors.Count > 2)
            {
                if (usedColors.Count < 4)
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1));
                else
                    yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.3f));
                if (tutorialMode)
                    OnMouseDown_();
            }
            
            
        }
    }

    //Called on Clicking
    public virtual IEnumerator OnMouseDown()
    {
        // A click on a dock removes the largest object as correct when its colour matches that
        // object. Otherwise it removes the object of the dock's colour as incorrect, or does
        // nothing when no such object is on screen.
        Color myColor = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
        var maxIndex = getMaxIndex();
        var k = maxIndex;

        
        if (k == -1)
            yield break;

        bool correct = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(myColor, usedColors[maxIndex]);
        
        if(!correct)
            k = getIndexInUsedColors(myColor);

        if (k == -1)
            yield break;

        StartCoroutine(DestroyObject((GameObject)instances[k],correct));

        // The dock flashes at half alpha for 0.05 s to acknowledge the click.
        Color c = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
        c.a = 0.5f;
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = c;

        yield return new WaitForSeconds(0.05f);

        c = ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color;
        c.a = 1;
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).color = c;
    }

    public virtual void OnMouseDown_()
    {
        // Simulates a player click on the dock whose colour matches the largest object.
        var maxIndex = getMaxIndex();

        for (var i = 0; i < colors.Count; i++)
        {
            if ( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((SpriteRenderer)(GameObject.Find("Dock" + (i + 1)).GetComponent(typeof(SpriteRenderer)))).color, usedColors[maxIndex]))
            {
                StartCoroutine(((LargestObject)(GameObject.Find("Dock" + (i + 1)).GetComponent(typeof(LargestObject)))).OnMouseDown());
                break;
            }
        }

        
    }

    public virtual int getIndexInUsedColors(Color c)
    {
        var i = 0;
        while (i < usedColors.Count)
        {
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(usedColors[i], c))
                return i;
            i += 1;
        }
        return -1;
    }

    /// <summary>
    /// When scales are tied, the earlier index is kept, because only a strictly larger value
    /// replaces max.
    /// </summary>
    public virtual int getMaxIndex()
    {
        if (scales.Count == 0)
            return -1;
        var max = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(scales[0]);
        var index = 0;
        for (var i = 1; i < scales.Count; i++)
        {
            if (float.Parse(string.Empty + scales[i]) > max)
            {
                max = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(scales[i]);
                index = i;
            }
        }

        return index;
    }

    public virtual int getIndexByInstance(GameObject obj)
    {
        var i = 0;
        while (i < instances.Count)
        {
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(instances[i], obj))
                return i;
            i += 1;
        }
        return -1;
    }

    /// <summary>
    /// The entries are removed from all three lists before the fade, so getMaxIndex and
    /// AnimateObjects stop seeing the object at once.
    /// </summary>
    public virtual IEnumerator DestroyObject(GameObject obj,bool correct)
    {
        GameObject inst;
        SpriteRenderer rend;

        var k = getIndexByInstance(obj);
        inst = (GameObject)instances[k];
        rend = ((SpriteRenderer)inst.GetComponent(typeof(SpriteRenderer)));

        instances.RemoveAt(k);
        scales.RemoveAt(k);
        usedColors.RemoveAt(k);

        StartCoroutine(pLevels.UpdateScore((correct ? "Correct" : "Incorrect") + "|noWait"));

        // A correct removal turns the object white and drifts it right by 0.2 per tick, and a
        // wrong one turns it magenta and drifts it left. Alpha drops by 0.2 every 0.02 s from 1
        // until it is about 0.2.
        rend.color = correct ? Color.white : Color.magenta;
        float a = correct ? 0.2f : -0.2f;
        while (rend.color.a > 0.2f)
        {
            Color color = rend.color;
            color.a = rend.color.a - 0.2f;
            rend.color = color;
            Vector3 position = inst.transform.position;
            position.x = inst.transform.position.x + a;
            inst.transform.position = position;
            yield return new WaitForSeconds(0.02f);
        }
        UnityEngine.Object.Destroy(inst);
        yield break;
    }

    public virtual IEnumerator AnimateObjects()
    {
        while(true)
        {
            // Every 0.02 s each object grows by 0.0075 per axis. Growing from 0.5 to the 1.5 limit
            // takes about 133 ticks, roughly 2.7 s.
            for(var i = 0;i < instances.Count;i++ )
            {
                // Entries whose GameObject is null or destroyed are skipped.
                if (!Boo.Lang.Runtime.RuntimeServices.ToBool(instances[i]))
                    continue;
                GameObject inst = (GameObject)instances[i];
                inst.transform.localScale = inst.transform.localScale + Vector3.one * 0.0075f;
                // The stored scale is copied from the real size so that getMaxIndex follows the
                // growth.
                scales[i] = inst.transform.localScale.x;
                inst.transform.Rotate(Vector3.forward * float.Parse(string.Empty + rndRot[i]), Space.World);
                // An object that passes 1.5 is removed and scored as incorrect.
                if (inst.transform.localScale.x > 1.5f)
                    StartCoroutine(DestroyObject(inst,false));
            }
            yield return new WaitForSeconds(0.02f);
        }
    }
}
