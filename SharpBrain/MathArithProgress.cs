/*
 * Builds one arithmetic-chain puzzle on a 3x3 grid of text docks. A random nonzero step and a
 * start number are chosen, a path of neighboring docks is filled with start, start+step and so on,
 * and every other dock gets a distractor. Start resolves scene objects, keeps the default times
 * and runs NewTest once. NewTest hands the chain to MathArithProg_Dock through its static fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MathArithProgress : MonoBehaviour
{
	public  Transform[] docks;
	public	Sprite	clicked, normal, wrong;
	/// <summary>
	/// Per-step time values that NewTest multiplies by the chain length.
	/// </summary>
	public	float[]	answerDegreesTime;
	public	float	test_StartTime;
	
	private int 		route = 0;			//算术进数（正数为递增，负数为递减）
	private int 		num = 0;			//最终数字
	private int 		startNum = 0;		//最开始的数
	private UnityScript.Lang.Array	closerDocks = new UnityScript.Lang.Array();	//最近的位置集合
	private UnityScript.Lang.Array	pDocks	   	= new UnityScript.Lang.Array();
	private UnityScript.Lang.Array	nums 		= new UnityScript.Lang.Array();
	private UnityScript.Lang.Array	answerDegreesTime_default 	= new UnityScript.Lang.Array();
	private Transform	start;
	private Transform	dock;
	private int			pCount;
	private TextMesh	subject;
	private int			i, j;
	private bool		emptyExists;
	private MathArithProg_Dock	mathArithProg_dock;
	private Transform			dockBGEff;
	private Collider2D			playingBlocker;
	private string				lang;
	[HideInInspector] public bool	tutorialMode;
	/// <summary>
	/// Outside tutorial mode, the blocker collider is disabled after 2.5 seconds. The PLevels timer
	/// starts only once NewTest, including its 0.15 second delay, has finished.
	/// </summary>
	IEnumerator Start () {
		//====== 获取需要的实例 ======
		lang = (GameObject.Find("InArabic"))? "Ar" : "Eng";
		subject = GameObject.Find("Subject_"+lang+"/Subject").GetComponent(typeof(TextMesh)) as TextMesh;
		mathArithProg_dock = GameObject.Find("Dock").transform.Find("DockTxt_9").GetComponent(typeof(MathArithProg_Dock)) as MathArithProg_Dock;
		dockBGEff = GameObject.Find("DockBG_Eff").transform;
		playingBlocker = GameObject.Find("PlayingBlocker").GetComponent<Collider2D>();
		
		for( i = 0; i < answerDegreesTime.Length; i++){
			answerDegreesTime_default.Push(answerDegreesTime[i]);
		}
		if(!tutorialMode){
			yield return new WaitForSeconds(2.5f);
			playingBlocker.enabled = false;
		}
		yield return StartCoroutine(NewTest());
		(GameObject.Find("pLevels").GetComponent(typeof(PLevels)) as PLevels).SetTimer();
	}
	//生成新的测试界面
	public IEnumerator  NewTest () {
		pDocks.Clear();
		nums.Clear();
		// Restoring the defaults keeps the multiplication by pCount from compounding: a default of
		// 3 with pCount 4 gives 12 on every test, not 12 and then 48.
		for( i = 0; i < answerDegreesTime.Length; i++){
			answerDegreesTime[i] = (float)answerDegreesTime_default[i];
		}
		
		route = Random.Range(-9, 10);//算术进数，得到正或负
		while( route == 0 ){		
			route = Random.Range(-9, 10);
		}
		
		// Steps after the start, from 2 to 5. The walk below can lower this.
		pCount = Random.Range(2,6);
		
		startNum = Random.Range(1, 95);
		if( route > 0 ){
			subject.text = ((lang == "Ar")? "احسب المسلك +" : 
			"Calculate the route +")+route;
			// Redraws until the last value is at most 99. With route 9 and pCount 5, startNum must
			// be at most 54.
			while(startNum + route * pCount > 99){
				startNum = Random.Range(1, 95);
			}
		}else{
			subject.text = ((lang == "Ar")? "احسب المسلك ":
			 "Calculate the route ")+route;
			// Keeps a falling chain's last value at least 1. With route -9 and pCount 5, startNum
			// must be at least 46.
			while(startNum + route * pCount < 1){
				startNum = Random.Range(6, 95);
			}
		}
		
		//=========== 随机选择一个文本框为起始 ===========
		start = docks[Random.Range(0, docks.Length)];
		(start.GetComponent(typeof(TextMesh)) as TextMesh).text = startNum+"";
		//===== 起始位置的背景图更换为被点击状态 =====
		(start.root.GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = clicked;
		start.GetComponent<Collider2D>().enabled = false;
		//===== 移动光效 =====
		var target_posX = start.root.position.x;
		// Copies the start root's x and y onto the highlight effect and keeps the effect's own z.
		var target_pos  = dockBGEff.position;
		target_pos.x = target_posX;
		dockBGEff.position = target_pos;
		var target_posY = start.root.position.y;
		target_pos  = dockBGEff.position;
		target_pos.y = target_posY;
		dockBGEff.position = target_pos;
		//=== 将 起始方块  和 起始数字 加入栈里 =====
		pDocks.Push(start);
		nums.Push(startNum);
		num = startNum;
		
		//获取start的周围方块
		SetCloserDocks( start.name );
		
		// Each pass steps to a random unvisited neighbor of the last dock. When none is left,
		// pCount is cut to the steps already placed, which only shortens the chain and keeps it
		// within 1 to 99.
		for(i = 0; i < pCount; i++){	
			emptyExists = false;
			//判断closerDocks里是否有未被点击过的方格
			for(j = 0; j < closerDocks.length; j++){
				if( !((IList)pDocks).Contains(closerDocks[j]) ){
					emptyExists = true;
					break;
				}
			}
			if( emptyExists ){
				num = num + route;
				dock = closerDocks[Random.Range(0, closerDocks.length)]as Transform;
				//判断pDocks栈内是否存在该下一个方格
				while( ((IList)pDocks).Contains(dock) ){
					dock = closerDocks[Random.Range(0, closerDocks.length)]as Transform;
				}
				(dock.GetComponent(typeof(TextMesh)) as TextMesh).text = num+"";
				pDocks.Push(dock);
				nums.Push(num);
				SetCloserDocks(dock.name);
			}else{
				pCount = i;
				break;
			}
		}
		
		//======随机得到另外的数字======
		for(i = 0; i < docks.Length; i++){
			if(!((IList)pDocks).Contains( docks[i] )){
				// Distractors run from 1 to 98 and are redrawn while they match any chain value.
				var rnd = Random.Range(1, 99);
				while(((IList)nums).Contains( rnd )){
					rnd = Random.Range(1, 99);
				}
				(docks[i].GetComponent(typeof(TextMesh)) as TextMesh).text = rnd+"";
			}
		}
		
		for( i = 0; i < answerDegreesTime.Length; i++){
			answerDegreesTime[i] = answerDegreesTime[i] * pCount;
		}
		// num is the first value after the start, maxNum the last. pDocks lists the docks in chain
		// order.
		MathArithProg_Dock.route= route;
		MathArithProg_Dock.num = startNum + route;
		MathArithProg_Dock.maxNum = num;
		yield return new WaitForSeconds(.15f);
		test_StartTime = Time.time;
		(Camera.main.GetComponent<AudioSource>()).PlayOneShot( (GameObject.Find("GameCompleted").GetComponent(typeof(GameCompleted))as GameCompleted).trainingClick );
		if(tutorialMode) DockMouseDown();
	}
	
	//测试tutorial
	public void DockMouseDown () {
		// Simulates a press on pDocks[1], the first dock after the start, so the chain needs at
		// least one step.
		StartCoroutine( ((pDocks[1] as Transform)
		.GetComponent(typeof(MathArithProg_Dock)) as MathArithProg_Dock)
		.OnMouseDown_( pDocks, 1) );
	}
	
	
	//获取当前Dock的相邻Dock
	public void SetCloserDocks ( string dockName ) {
		// Treats docks as a 3x3 row-order grid with DockTxt_k at docks[k-1] and lists orthogonal
		// neighbors; for the center DockTxt_5 these are indices 1, 3, 5 and 7. An unknown name
		// leaves the set empty, which ends the walk with pCount 0.
		closerDocks.Clear();
		switch ( dockName ){
			case "DockTxt_1":
				closerDocks.Push( docks[1] );
				closerDocks.Push( docks[3] );
				break;
			case "DockTxt_2":
				closerDocks.Push( docks[0] );
				closerDocks.Push( docks[2] );
				closerDocks.Push( docks[4] );
				break;
			case "DockTxt_3":
				closerDocks.Push( docks[1] );
				closerDocks.Push( docks[5] );
				break;
			case "DockTxt_4":
				closerDocks.Push( docks[0] );
				closerDocks.Push( docks[4] );
				closerDocks.Push( docks[6] );
				break;
			case "DockTxt_5":
				closerDocks.Push( docks[1] );
				closerDocks.Push( docks[3] );
				closerDocks.Push( docks[5] );
				closerDocks.Push( docks[7] );
				break;
			case "DockTxt_6":
				closerDocks.Push( docks[2] );
				closerDocks.Push( docks[4] );
				closerDocks.Push( docks[8] );
				break;
			case "DockTxt_7":
				closerDocks.Push( docks[3] );
				closerDocks.Push( docks[7] );
				break;
			case "DockTxt_8":
				closerDocks.Push( docks[4] );
				closerDocks.Push( docks[6] );
				closerDocks.Push( docks[8] );
				break;
			case "DockTxt_9":
				closerDocks.Push( docks[5] );
				closerDocks.Push( docks[7] );
				break;
		}//switch end		
	}
}//class end
