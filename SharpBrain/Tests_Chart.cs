/*
 * Records the finished session's category scores and then animates a bar chart growing to them.
 * Start updates all-time averages in SPlayerPrefs, writes each score and their total to the
 * database, awards stars for targets met, and finally sets showResult. Update keeps launching
 * ShowResult, which the state_ flag limits to one pass every 0.03 seconds; each pass raises every
 * unfinished column by one point and adds one to the running total. PlaySound is throttled the
 * same way with the state flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tests_Chart : MonoBehaviour
{
    public Transform[] lvlsColumns;
    public Transform[] lvlsScoreTxt;
    public Transform[] lvlsScoreTxtSPs;
    public AudioClip   growUpSnd;
    /// <summary>
    /// Displayed scores that count up toward lvlsScore; needs at least as many entries as
    /// lvlsScoreTxt.
    /// </summary>
    public int[]       lvlsScore_;//local levels score

    private PLevels   pLevels;
    private bool      state = true;
    private bool      state_ = true;
    private int[]     lvlsScore;
    private int       i;
    private float     columnsStartPosY;
    private TextMesh  totalScoreTxt;
    private int       totalScore;//chart total score
    private bool      showResult;

    public virtual IEnumerator Start()
    {
        SPlayerPrefs.Init();

        pLevels         = (PLevels)GameObject.Find("pLevels").GetComponent("PLevels");
        lvlsScore       = pLevels.lvlsScore;
        columnsStartPosY= lvlsColumns[0].position.y;
        totalScoreTxt   = (TextMesh)GameObject.Find("TotalScore").GetComponent("TextMesh");

        yield return new WaitForSeconds(1);
        SharpBrain_DB.OpenDB("SharpBrain.db");
        // Index order must match lvlsScore, and with five names lvlsScore may hold at most five
        // entries.
        string[] categories = new string[]{"Logic","Visual","Focus","Math","Memory"};//categories = levels keys
        int totalScore_ = 0;
        int i;
        // A first stored value of 0 takes the new score as is; otherwise the all-time value
        // becomes the integer mean, e.g. stored 61 and new 80 give 141 / 2 = 70.
        for(i = 0; i<lvlsScore.Length; i++)
        {if(SPlayerPrefs.GetInt("Score_AllTime_"+categories[i]) == 0)
         SPlayerPrefs.SetInt("Score_AllTime_"+categories[i],SPlayerPrefs.GetInt("Score_AllTime_"+categories[i])+lvlsScore[i]);
         else
         SPlayerPrefs.SetInt("Score_AllTime_"+categories[i],(SPlayerPrefs.GetInt("Score_AllTime_"+categories[i])+lvlsScore[i])/2);

         SharpBrain_DB.InsertScore(categories[i],lvlsScore[i]);//into the DB
         totalScore_ += lvlsScore[i];
        }
        SharpBrain_DB.InsertScore("TotalScore",totalScore_);

        // Five stars per category whose score reaches its target; targets are parsed from their
        // string form.
        if(pLevels.targetedLvlsScore.length > 0)
            for(i = 0; i<lvlsScore.Length; i++)
            if(lvlsScore[i] >= int.Parse(pLevels.targetedLvlsScore[i]+""))
            SPlayerPrefs.SetInt("Stars",SPlayerPrefs.GetInt("Stars")+5);
            
        if(GameObject.Find("GameCompleted_Memory")){GameObject.Find("GameCompleted_Memory").SetActive(false);}

        GameObject.Find("Music_Sound").GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1);
        // Set last, so the chart starts counting only after the database writes and music have
        // begun.
        showResult = true;
    }
    

    void Update()
    {
        StartCoroutine(ShowResult());
    }

    public virtual IEnumerator ShowResult()
    {
        // The coroutine started every frame exits at once unless the previous pass has finished
        // its 0.03 second wait.
        if(showResult && state_)
        {
            state_ = false;
            for(i =0; i<lvlsScoreTxt.Length; i++)
            {
                if(lvlsScore_[i] < lvlsScore[i])
                {
                    lvlsScore_[i] = lvlsScore_[i]+ 1;
                    // Bar height is 0.028 per point and the label rises 0.073 per point plus 0.4,
                    // e.g. 50 points give a 1.4 scale and a label 4.05 above the start.
                    lvlsColumns[i].localScale = new Vector3(lvlsColumns[i].localScale.x ,lvlsScore_[i]*0.028f , lvlsColumns[i].localScale.z); 
                    lvlsScoreTxt[i].position = new Vector3(lvlsScoreTxt[i].position.x,columnsStartPosY+lvlsScore_[i]*0.073f + 0.4f, lvlsScoreTxt[i].position.z);
                    ((TextMesh)lvlsScoreTxt[i].GetComponent(typeof(TextMesh))).text = lvlsScore_[i] + "";
                    // Grows by one per point step across all columns, so it ends at the sum of the
                    // shown scores.
                    totalScore++;
                    StartCoroutine(PlaySound());
                }
                // Caps the bar at 1.38 and the label at 2.24, so a score of 50 is drawn as 1.38
                // even though its text keeps counting.
                lvlsColumns[i].localScale = new Vector3(lvlsColumns[i].localScale.x ,Mathf.Min(lvlsColumns[i].localScale.y , 1.38f), lvlsColumns[i].localScale.z); 
                lvlsScoreTxt[i].position = new Vector3(lvlsScoreTxt[i].position.x,Mathf.Min(lvlsScoreTxt[i].position.y,2.24f), lvlsScoreTxt[i].position.z);
                totalScoreTxt.text = totalScore + "";
            }
            yield return new WaitForSeconds(0.03f);
            state_ = true;
        }
    }


    
    public virtual IEnumerator PlaySound()
    {
        // Drops growth sounds requested within 0.04 seconds of the last one, since several columns
        // can step in one pass.
        if(state)
        {
            state = false;
            Camera.main.GetComponent<AudioSource>().PlayOneShot(growUpSnd);
            yield return new WaitForSeconds(0.04f);
            state = true;
        }
    }
  
}
