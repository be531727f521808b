/*
 * Runs a falling-block match-three board: a column-by-row grid of Slot objects in a Hashtable
 * keyed "x_y", with row 0 at the bottom. createBlockG brings the waiting group into play;
 * fillBlock seats its three blocks, finds lines of three and starts their flash, and each finished
 * flash calls clear1Slot, which drops the blocks above through columnDropHandler. dropdownCom
 * waits for every drop, scores, and either chains a combo through staticCheck or spawns the next
 * group. The shared counters clearCount, clearAmount, dropCount and dropAmount tie these callbacks
 * together; save and load persist the board through SaveData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Slots : MonoBehaviour {
	
	public GameObject slotPrb;
	public GameObject blockGPrb;
	public GameObject blockGUniversePrb;
	public Transform poolPos;
	/// <summary>
	/// Base clear target for a level; updateTargetLvClear adds 10 per level step on top of it.
	/// </summary>
	private const int LV_VALUE = 60;
	public static Slots instance;
	
	public	int column;
	public int row;
	
	/// <summary>
	/// Every Slot of the board, keyed column then row as "x_y". A missing key yields null, so
	/// neighbour lookups past an edge come back as null.
	/// </summary>
	private Hashtable slotsHash;

	private BlockGroup curBlockG;
	
	/// <summary>
	/// Blocks moved by the current drop, or restored by init; staticCheck rescans only these for
	/// follow-up lines and then empties the list.
	/// </summary>
	private ArrayList needMoveBlock;
	
	/// <summary>
	/// dropCount counts finished drop tweens against dropAmount, the number started; dropdownCom
	/// acts when they meet.
	/// </summary>
	private int dropCount = 0;
	private int dropAmount = 0;
	
	/// <summary>
	/// clearCount counts blocks that have finished flashing and been destroyed; clearAmount is the
	/// size of the clear in progress.
	/// </summary>
	private int clearCount = 0;
	private int clearAmount = 0;
	
	private int blockScore = 1;
	/// <summary>
	/// 1 for a clear made by a placed group; each chained clear found by staticCheck raises it, and
	/// createBlockG resets it.
	/// </summary>
	private int comboCount = 1;
	
	private int totalScore = 0;
	
	/// <summary>
	/// targetLvClear is how many blocks must be cleared to finish the level; curLvClear is the
	/// running count toward it.
	/// </summary>
	private int targetLvClear;
	private int curLvClear = 0;
	private int curLvScore = 0;
	
	private int level = 1;
	
	private bool isLevelUp = false;
	private int curLvMaxCombo = 1;
	
	/// <summary>
	/// The next group, waiting at poolPos at 0.8 scale until createBlockG moves it into play.
	/// </summary>
	private GameObject poolBlockGroup;
	
	//save
	private Hashtable saveData;
	/// <summary>
	/// Publishes the singleton before SaveData or the HUD panel are used. With no saved board it
	/// starts at once; otherwise ContinuePanel decides whether load runs before init.
	/// </summary>
	void Start () {
		GData.isGameOver = false;
		GData.isReady = false;
		Application.targetFrameRate = 30;
		instance = this;
		SaveData.init();
		saveData = new Hashtable();
		if(SaveData.getHash("slots") == null){
			load();
			init();
		}else{
			HUD.instance.loadPanel("ContinuePanel", new Vector3(0, 0, 3));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public int getLevel(){
		return level;
	}
	
	/// <summary>
	/// Passed by name to the HowToPlay panel in init, so a first-time player's first group spawns
	/// only after the tutorial closes.
	/// </summary>
	private void onCloseTutorial(){
		GameObject obj = GameObject.Find("howToPlay(Clone)");
		if(obj != null) GameObject.Destroy(obj);
		createBlockG();
	}
	
	private void createPoolBlock(){
		GameObject obj = Instantiate(blockGPrb) as GameObject;
		obj.transform.position = poolPos.position;
		obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		poolBlockGroup = obj;
	}
	
	/// <summary>
	/// Ends the current chain: keeps the chain length as the level's best combo, and in save data
	/// when it beats the stored best, then either levels up or brings the waiting group into play.
	/// </summary>
	public void createBlockG(){
		if(comboCount > curLvMaxCombo){
			curLvMaxCombo = comboCount;
			Debug.LogError("curLvMaxCombo-->"+curLvMaxCombo);
			if(curLvMaxCombo > SaveData.getInt("maxCombo")){
				AchievementMgr.instance.maxCombo(curLvMaxCombo);
				SaveData.setInt("maxCombo", curLvMaxCombo);
			}
		}
		comboCount = 1;
		
		// Reaching the target levels up instead of spawning, so this branch leaves no group
		// falling.
		if(curLvClear >= targetLvClear){
			HUD.instance.showLvClear(curLvScore, curLvMaxCombo);
			TrackData.instance.lvCom(level+"");
			levelUp();
			AchievementMgr.instance.maxLv(level);
		}else{
			// The pool group becomes the active one and a new pool group is made before it moves,
			// so a next piece stays on show.
			GameObject obj = poolBlockGroup;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			createPoolBlock();
			
			obj.transform.parent = transform;
			
			// Reads slot "4_(row-1)", so the board needs more than four columns.
			Slot tempSlot = slotsHash["4_"+(row-1)]as Slot;
			// Spawns above column 4 of the top row: one slot width and 100 of extra clearance above
			// the grid.
			obj.transform.localPosition = new Vector3(tempSlot.pos.x, tempSlot.pos.y + Slot.SIZE + 100, -5.3f);
			curBlockG = obj.GetComponent<BlockGroup>();
			
			curBlockG.startMove();
		}
	}
	
	/// <summary>
	/// Same spawn position as createBlockG, but builds a group from blockGUniversePrb and leaves
	/// the pool group, combo and level checks untouched.
	/// </summary>
	public void createUniverseBlock(){
		GameObject obj = Instantiate(blockGUniversePrb) as GameObject;
		
		obj.transform.parent = transform;
		
		Slot tempSlot = slotsHash["4_"+(row-1)]as Slot;
		obj.transform.localPosition = new Vector3(tempSlot.pos.x, tempSlot.pos.y + Slot.SIZE + 100, -5.3f);
		curBlockG = obj.GetComponent<BlockGroup>();
		
		curBlockG.startMove();
	}
	
	/// <summary>
	/// Reads row 1, so the board needs at least two rows.
	/// </summary>
	public float getPosXByColumn(int columnIndex){
		Slot tempSlot = slotsHash[columnIndex+"_1"] as Slot;
		return tempSlot.pos.x;
	}
	
	/// <summary>
	/// Scans the column upward from row 0 and returns the lowest empty slot, or null when the
	/// column is full.
	/// </summary>
	public Slot getBottomSlot(int columnIndex){
		for (int i = 0; i < row; i++)
		{
			Slot tempSlot = slotsHash[columnIndex+"_"+i] as Slot;
			if(tempSlot.block == null){
				return tempSlot;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Null on the bottom row, where nothing lies below.
	/// </summary>
	public Slot getDownSlot(Slot slot){
		if(slot.index.y > 0){
			return slotsHash[slot.index.x+"_"+(slot.index.y-1)] as Slot;
		}else{
			return null;
		}
	}

	/// <summary>
	/// Reports the abandoned level as failed before the reset.
	/// </summary>
	public void onRestart(){
		TrackData.instance.lvFail(level+"", "restart");
		restart();
	}
	/// <summary>
	/// Tears down both groups and every placed block, returns score and level progress to level 1,
	/// resets the HUD, then spawns a new pool group and active group.
	/// </summary>
	public void restart(){
		GData.isGameOver = false;
		Destroy(poolBlockGroup);
		if(curBlockG != null) Destroy(curBlockG.gameObject);
		clearAllSlot();
		totalScore = 0;
		level = 1;
		updateTargetLvClear();
		curLvClear = 0;
		curLvScore = 0;
		curLvMaxCombo = 1;
		HUD.instance.updateLvNum(level, true);
		HUD.instance.updateClearNum(curLvClear, targetLvClear);
		HUD.instance.hideGameOverObj();
		HUD.instance.hidePauseObj();
		HUD.instance.showScore(totalScore, true);
		createPoolBlock();
		createBlockG();
		TrackData.instance.lvBegin(level, level+"");
	}
	
	
	/// <summary>
	/// Builds the grid and puts back saved blocks, then starts play. Reads saveData, so load (or an
	/// empty saveData) must come first; restored blocks go into needMoveBlock so staticCheck can
	/// clear lines they already form.
	/// </summary>
	public void init(){
		needMoveBlock= new ArrayList();
		detectedColumn = new Hashtable();
		
		slotsHash = new Hashtable();
		HUD.instance.showScore(totalScore, false);
		for (int i = 0; i < column; i++)	
		{
			
			for (int j = 0; j < row; j++)
			{
				// Slot i, j sits at (SIZE·i, HEIGHT·j) in local space, so j = 0 is the bottom row.
				Slot slot = new Slot(new Vector2(Slot.SIZE*i, Slot.HEIGHT*j), new Vector2(i, j));
				slotsHash[i+"_"+j] = slot;
				if(saveData.Contains(i+"_"+j)){
					GameObject prb = Resources.Load<GameObject>("SingleBlock");
					GameObject obj = Instantiate(prb) as GameObject;
					obj.transform.parent = transform;
					
						// Depth falls as rows rise: a block at y 300 gets z -4.
						obj.transform.localPosition = new Vector3(slot.pos.x, slot.pos.y, -1 - slot.pos.y/100);
						Block block = obj.GetComponent<Block>();
						// Saved values are the integer form of Block.eType written by save.
						block.type = (Block.eType)int.Parse(saveData[i+"_"+j].ToString());
						fillToSlot(i, j, block);
						needMoveBlock.Add(block);
				}
			}
		}
		
		updateTargetLvClear();
		
		HUD.instance.updateLvNum(level, false);
		HUD.instance.updateClearNum(curLvClear, targetLvClear);
		
		TrackData.instance.lvBegin(level, level+"");
		createPoolBlock();
		// A first-time player gets the tutorial and the first group waits for onCloseTutorial;
		// otherwise a restored board is checked for lines, and a group spawns only when none
		// clear.
		if(SaveData.getInt("isNewUser") == 0){
			GameObject tempObj = HUD.instance.loadPanel("HowToPlay", new Vector3(0, 0, 3));
			HowToPlay tempPanel = tempObj.GetComponent<HowToPlay>();
			tempPanel.setBtnMsg(gameObject, "onCloseTutorial");
			SaveData.setInt("isNewUser", 1);
		}else{
			if(!staticCheck(true)){
				createBlockG();
			}
		}
		
		GData.isReady = true;
	}
	
	/// <summary>
	/// Callback from each flashing block. The first call for a column drops that whole column,
	/// since every matched block was marked isNeedClear before any flash began; later calls for the
	/// same column are skipped through detectedColumn.
	/// </summary>
	public void clear1Slot(Block block){

		columnDropHandler((int)block.slot.index.x);
			
		clearCount++;
		block.slot = null;
		Destroy(block.gameObject);

		// With nothing to drop, the last cleared block scores and spawns the next group; otherwise
		// dropdownCom does this after the last drop lands. Example: 3 cleared in one row with
		// nothing above, clearCount reaches 3 while dropAmount is 0.
		if(clearCount == clearAmount && dropAmount == 0) {
			updateScore();
			clearCount = 0;
			createBlockG();
		}
	}
	
	/// <summary>
	/// iTween completion for one falling block. Once every started drop has landed it scores,
	/// resets the counters and rescans the moved blocks: a new line raises comboCount and starts
	/// another clear, otherwise the next group spawns.
	/// </summary>
	private void dropdownCom(GameObject tempObj){
		dropCount ++;
		if(dropCount == dropAmount){
			updateScore();

			dropCount = 0;
			clearCount = 0;
			dropAmount = 0;
			if(!staticCheck()){
				createBlockG();
			}else{
				comboCount ++;
			}
		}
		// Runs for each landed block, deriving depth from its new row.
		tempObj.transform.localPosition = new Vector3(tempObj.transform.localPosition.x, tempObj.transform.localPosition.y, -1 - tempObj.transform.localPosition.y/100);
	}
	
	/// <summary>
	/// Raises the stored best score and reports it to achievements only when the run total beats
	/// it.
	/// </summary>
	private void updateScore(){
		int addScore = calScore();
		totalScore += addScore;
		
		HUD.instance.showScore(totalScore, false);
		int maxScore = SaveData.getInt("maxScore");
		if(totalScore > maxScore){
			SaveData.setInt("maxScore", totalScore);
			AchievementMgr.instance.maxScore(totalScore);
		}
	}
	
	/// <summary>
	/// Resets per-level progress, sets the new level's target and raises the stored best level when
	/// it is passed.
	/// </summary>
	private void levelUp(){
		curLvClear = 0;
		curLvScore = 0;
		curLvMaxCombo = 1;
		level ++;
		
		updateTargetLvClear();
		
		HUD.instance.updateLvNum(level, false);
		HUD.instance.updateClearNum(curLvClear, targetLvClear);
		isLevelUp = true;
		int maxLv = SaveData.getInt("maxLv");
		if(level > maxLv){
			SaveData.setInt("maxLv", level);
		}
	}
	
	/// <summary>
	/// Target is 60 plus 10 per step, the step restarting at levels 11 and 31: level 1 needs 60,
	/// level 10 needs 150, level 11 needs 70, level 30 needs 260, level 31 needs 70.
	/// </summary>
	private void updateTargetLvClear(){
		if(level <= 10){
			targetLvClear = LV_VALUE + ((level-1)* 10);	
		}else if(level > 10 && level <= 30){
			targetLvClear = LV_VALUE + ((level-10)* 10);	
		}else{
			targetLvClear = LV_VALUE + ((level-30)* 10);	
		}
	}
	
	/// <summary>
	/// Adds the cleared count to level progress and returns the points. A chained clear scores
	/// blockScore × cleared × (2·combo − 2): 3 blocks at combo 2 give 6, at combo 3 give 12; a
	/// first clear scores one point per block.
	/// </summary>
	private int calScore(){
		curLvClear += clearAmount;
		HUD.instance.updateClearNum(curLvClear, targetLvClear);
		if(comboCount >= 2){
			int tempScore =  blockScore * clearAmount * (2 * comboCount - 2);
			curLvScore += tempScore;
			return tempScore;		
		}else{
			comboCount = 1; 
			int tempScore = blockScore * clearAmount;
			curLvScore += tempScore;
			return tempScore;
		}
	}
	
	/// <summary>
	/// At the top row the key "x_row" is absent, so the Hashtable yields null there too.
	/// </summary>
	private Slot getUpSlot(Slot slot){
		if(slot.index.y < row){
			return slotsHash[slot.index.x+"_"+(slot.index.y+1)] as Slot;
		}else{
			return null;
		}
	}
	
	/// <summary>
	/// Places one slotPrb at each slot's position.
	/// </summary>
	private void drawSlot(){
		foreach (Slot slot in slotsHash.Values)	
		{
			GameObject obj = Instantiate(slotPrb) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localPosition = slot.pos;
		}
	}
	/// <summary>
	/// Seats a landed three-block group: blocks[0] goes to slot bottomVc2 and the other two stack
	/// upward. A block left with no slot above the top row is destroyed and the game ends;
	/// otherwise lines through the three new blocks are cleared, or the next group spawns.
	/// </summary>
	public void fillBlock(Block[] blocks, Vector2 bottomVc2){
		curBlockG = null;
		
		Slot tempSlot = slotsHash[bottomVc2.x+"_"+bottomVc2.y]as Slot;
			
			blocks[0].slot = tempSlot;
			 tempSlot.block = blocks[0];
			tempSlot = getUpSlot(tempSlot);
			
			if(tempSlot != null){
				blocks[1].slot = tempSlot;
				tempSlot.block = blocks[1];
				tempSlot = getUpSlot(tempSlot);
				if(tempSlot != null){
					blocks[2].slot = tempSlot;
					tempSlot.block = blocks[2];
				}
			}
			
			blocks[0].transform.parent = transform;
			blocks[1].transform.parent = transform;
			blocks[2].transform.parent = transform;
			
			// Each block's depth is set from its row as in init.
			Vector3 tempVec3 = blocks[0].transform.localPosition;
			blocks[0].transform.localPosition = new Vector3(tempVec3.x, tempVec3.y, -1-tempVec3.y/100);
			
			tempVec3 = blocks[1].transform.localPosition;
			blocks[1].transform.localPosition = new Vector3(tempVec3.x, tempVec3.y, -1-tempVec3.y/100);
			
			tempVec3 = blocks[2].transform.localPosition;
			blocks[2].transform.localPosition = new Vector3(tempVec3.x, tempVec3.y, -1-tempVec3.y/100);
		
		if(blocks[0].slot == null || blocks[1].slot == null || blocks[2].slot == null ){
			if(blocks[0].slot == null)Destroy(blocks[0].gameObject);
			if(blocks[1].slot == null)Destroy(blocks[1].gameObject);
			if(blocks[2].slot == null)Destroy(blocks[2].gameObject);
			
			StartCoroutine(gameOverAnima());
		}else{
			ArrayList ary = matchCheck(blocks);
			
			// Any match holds at least three slots, the block plus two partners, so this holds
			// whenever matchCheck found a line.
			if(ary.Count >= 3){
				// onceNum keeps the largest single clear made.
				if(ary.Count > SaveData.getInt("onceNum")){
					SaveData.setInt("onceNum", ary.Count);
				}
				
				clearAmount = ary.Count;
				// All matched blocks are marked before any flash starts, so the columnDropHandler
				// run by a column's first clear1Slot already sees every block to remove in it.
				foreach (Slot slot in ary)
				{
					slot.block.isNeedClear = true;
				}
				foreach (Slot slot in ary)
				{
					slot.block.flash(clear1Slot);
					
				}
				
				SoundMgr.instance.playEft("clearsfx", false, 0.6f, 1f);
				GData.totalCount += ary.Count;
				SaveData.setInt("totalCount", GData.totalCount);
				AchievementMgr.instance.clearCountReport(ary.Count);
			}else{
				clearCount = 0;
				clearAmount = 0;
				
				dropCount = 0;
				createBlockG();
			}
			// Drop bookkeeping restarts from zero for this clear; clear1Slot rebuilds it through
			// columnDropHandler.
			dropAmount = 0;
			detectedColumn.Clear();
		}
	}
	/// <summary>
	/// Rescans needMoveBlock for lines, empties the list either way, and when a line is found
	/// starts its clear and returns true. isInit hides the combo banner for a board restored at
	/// startup.
	/// </summary>
	private bool staticCheck(bool isInit=false){
		ArrayList ary = matchCheck(needMoveBlock);
		detectedColumn.Clear();
		if(ary.Count >= 3){
			
			if(ary.Count > SaveData.getInt("onceNum")){
				SaveData.setInt("onceNum", ary.Count);
			}
			
			clearAmount = ary.Count;
			foreach (Slot slot in ary)
			{
				slot.block.isNeedClear = true;
			}
			foreach (Slot slot in ary)
			{
				slot.block.flash(clear1Slot);
			}
			// Pitch rises with the chain: combo 2 plays at 1.2.
			float pitch = 1 + (float)comboCount/10;
			SoundMgr.instance.playEft("clearsfx", false,0.6f, pitch);
			// Shows comboCount+1 because dropdownCom raises comboCount only after this returns
			// true.
			if(!isInit) HUD.instance.showCombo(comboCount+1);
			needMoveBlock.Clear();
			GData.totalCount += ary.Count;
			SaveData.setInt("totalCount", GData.totalCount);
			AchievementMgr.instance.clearCountReport(ary.Count);
			return true;
		}else{
			needMoveBlock.Clear();
			return false;
		}
	}
	
	public void breakAnima(GameObject obj, string method = null){
		
	}
	
	/// <summary>
	/// Copies the list into an array; each element must be a Block that has a slot.
	/// </summary>
	public ArrayList matchCheck(ArrayList ary){
		Block[] blocks = new Block[ary.Count];
		for(int i=0;i<blocks.Length;i++){
			blocks[i] = ary[i] as Block;
		}
		return matchCheck(blocks);
	}
	
	/// <summary>
	/// For each block, tests twelve three-cell patterns that include it: two cells beyond it, or
	/// one on each side, along the row, the column and both diagonals. Matching slots, the block's
	/// own included, are collected without duplicates; only cells within two steps of a given block
	/// are found, so a longer run is cleared only as far as those cells reach.
	/// </summary>
	public ArrayList matchCheck(Block[] blocks){
		ArrayList sameBlock = new ArrayList();
		for(int j=0;j<blocks.Length;j++){
			bool isMatched = false;
			Block block = blocks[j];
			Block.eType blockType = block.type;
			Slot s1 = block.slot;
			
			
							
				
			// Cells off the board have no key and come back null, which every test below checks.
			// S5/S51 lie left, S6/S61 right, S7/S71 up, S8/S81 down.
			Slot aroundS5 = slotsHash[(s1.index.x-1)+"_"+(s1.index.y)]as Slot;
			Slot aroundS51 = slotsHash[(s1.index.x-2)+"_"+(s1.index.y)]as Slot;
			Slot aroundS6 = slotsHash[(s1.index.x+1)+"_"+(s1.index.y)]as Slot;
			Slot aroundS61 = slotsHash[(s1.index.x+2)+"_"+(s1.index.y)]as Slot;
			Slot aroundS7 = slotsHash[(s1.index.x)+"_"+(s1.index.y+1)]as Slot;
			Slot aroundS71 = slotsHash[(s1.index.x)+"_"+(s1.index.y+2)]as Slot;
			Slot aroundS8 = slotsHash[(s1.index.x)+"_"+(s1.index.y-1)]as Slot;
			Slot aroundS81 = slotsHash[(s1.index.x)+"_"+(s1.index.y-2)]as Slot;

			// Diagonals: S9/S10 up-left, S11/S12 up-right, S13/S14 down-left, S15/S16 down-right.
			Slot aroundS9 = slotsHash[(s1.index.x-1)+"_"+(s1.index.y+1)]as Slot;
			Slot aroundS10 = slotsHash[(s1.index.x-2)+"_"+(s1.index.y+2)]as Slot;
			Slot aroundS11 = slotsHash[(s1.index.x+1)+"_"+(s1.index.y+1)]as Slot;
			Slot aroundS12 = slotsHash[(s1.index.x+2)+"_"+(s1.index.y+2)]as Slot;
			Slot aroundS13 = slotsHash[(s1.index.x-1)+"_"+(s1.index.y-1)]as Slot;
			Slot aroundS14 = slotsHash[(s1.index.x-2)+"_"+(s1.index.y-2)]as Slot;
			Slot aroundS15 = slotsHash[(s1.index.x+1)+"_"+(s1.index.y-1)]as Slot;
			Slot aroundS16 = slotsHash[(s1.index.x+2)+"_"+(s1.index.y-2)]as Slot;

				if(aroundS5 != null && aroundS51 != null && aroundS5.block != null && aroundS51.block != null && aroundS5.block.type == blockType && aroundS51.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS5)){						
						sameBlock.Add(aroundS5);
					}					
					if(!sameBlock.Contains(aroundS51)){						
						sameBlock.Add(aroundS51);
					}
				}
				
				if(aroundS6 != null && aroundS61 != null && aroundS6.block != null && aroundS61.block != null && aroundS6.block.type == blockType && aroundS61.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS6)){						
						sameBlock.Add(aroundS6);
					}					
					if(!sameBlock.Contains(aroundS61)){						
						sameBlock.Add(aroundS61);
					}
				}
				
				
				if(aroundS7 != null && aroundS71 != null && aroundS7.block != null && aroundS71.block != null && aroundS7.block.type == blockType && aroundS71.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS7)){						
						sameBlock.Add(aroundS7);
					}
					if(!sameBlock.Contains(aroundS71)){						
						sameBlock.Add(aroundS71);
					}
				}
				
				if(aroundS8 != null && aroundS81 != null && aroundS8.block != null && aroundS81.block != null && aroundS8.block.type == blockType && aroundS81.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS8)){						
						sameBlock.Add(aroundS8);
					}
					if(!sameBlock.Contains(aroundS81)){						
						sameBlock.Add(aroundS81);
					}
				}
				
				// Block in the middle of a horizontal three; the next test is the vertical one.
				if(aroundS5 != null && aroundS6 != null && aroundS5.block != null && aroundS6.block != null && aroundS5.block.type == blockType && aroundS6.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS5)){						
						sameBlock.Add(aroundS5);
					}					
					if(!sameBlock.Contains(aroundS6)){						
						sameBlock.Add(aroundS6);
					}
				}
				
				if(aroundS7 != null && aroundS8 != null && aroundS7.block != null && aroundS8.block != null && aroundS7.block.type == blockType && aroundS8.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS7)){						
						sameBlock.Add(aroundS7);
					}					
					if(!sameBlock.Contains(aroundS8)){						
						sameBlock.Add(aroundS8);
					}
				}
				if(aroundS9 != null && aroundS10 != null && aroundS9.block != null && aroundS10.block != null && aroundS9.block.type == blockType && aroundS10.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS9)){						
						sameBlock.Add(aroundS9);
					}
					if(!sameBlock.Contains(aroundS10)){						
						sameBlock.Add(aroundS10);
					}
				}
				if(aroundS11 != null && aroundS12 != null && aroundS11.block != null && aroundS12.block != null && aroundS11.block.type == blockType && aroundS12.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS11)){						
						sameBlock.Add(aroundS11);
					}
					if(!sameBlock.Contains(aroundS12)){						
						sameBlock.Add(aroundS12);
					}
				}
				if(aroundS13 != null && aroundS14 != null && aroundS13.block != null && aroundS14.block != null && aroundS13.block.type == blockType && aroundS14.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS13)){						
						sameBlock.Add(aroundS13);
					}
					if(!sameBlock.Contains(aroundS14)){						
						sameBlock.Add(aroundS14);
					}
				}
				if(aroundS15 != null && aroundS16 != null && aroundS15.block != null && aroundS16.block != null && aroundS15.block.type == blockType && aroundS16.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS15)){						
						sameBlock.Add(aroundS15);
					}
					if(!sameBlock.Contains(aroundS16)){						
						sameBlock.Add(aroundS16);
					}
				}
				// Block in the middle of a diagonal three running up-left to down-right; the next
				// test covers the other diagonal.
				if(aroundS9 != null && aroundS15 != null && aroundS9.block != null && aroundS15.block != null && aroundS9.block.type == blockType && aroundS15.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS9)){						
						sameBlock.Add(aroundS9);
					}
					if(!sameBlock.Contains(aroundS15)){						
						sameBlock.Add(aroundS15);
					}
				}
				if(aroundS11 != null && aroundS13 != null && aroundS11.block != null && aroundS13.block != null && aroundS11.block.type == blockType && aroundS13.block.type == blockType){
					isMatched = true;
					if(!sameBlock.Contains(aroundS11)){						
						sameBlock.Add(aroundS11);
					}
					if(!sameBlock.Contains(aroundS13)){						
						sameBlock.Add(aroundS13);
					}
				}
				// The block's own slot joins only when a pattern matched, so an unmatched block
				// adds nothing.
				if(isMatched && !sameBlock.Contains(block.slot)){
					sameBlock.Add(block.slot);
				}
		}
		return sameBlock;
	}
	/// <summary>
	/// Columns already dropped in the current clear, keyed "c"+index; fillBlock, staticCheck and
	/// pickupSameTypeBlock reset it.
	/// </summary>
	private Hashtable detectedColumn; // to avoid detect a clear line many times
	/// <summary>
	/// Walks the column up from row 0, stopping at the first empty slot. Marked blocks are removed
	/// and counted; each kept block above moves down by that count and starts a tween. Example:
	/// rows 0–4 filled, rows 1 and 2 marked: row 3 moves to 1, row 4 to 2, and dropAmount grows by
	/// 2.
	/// </summary>
	private void columnDropHandler(int index){
		// only one column will be detected one time
		if(detectedColumn.ContainsKey("c"+index)) {
			return;
		}
		
		int emptyBlockCount = 0;
		for (int i = 0; i < row; i++)
		{
			Slot tempSlot = slotsHash[index+"_"+i]as Slot;
			if(tempSlot.block == null) {
				break;
			}
			if(tempSlot.block.isNeedClear){
				emptyBlockCount ++;
				tempSlot.block = null;
			}else{
				if(emptyBlockCount > 0)//need move down
				{
					// A block is counted and queued for rescanning only once per clear.
					if(!needMoveBlock.Contains(tempSlot.block)){
						dropAmount++;
						needMoveBlock.Add(tempSlot.block);
					}
					
					Slot newSlot = fillToSlot(index, (int)tempSlot.index.y - emptyBlockCount, tempSlot.block, tempSlot);
					
					// Linear move to the new slot's y at speed 500; dropdownCom receives the
					// block's object on arrival.
					iTween.MoveTo(newSlot.block.gameObject, iTween.Hash("y",newSlot.block.slot.pos.y, "speed", 500, "isLocal", true, "easeType", iTween.EaseType.linear, "oncomplete", "dropdownCom", "oncompletetarget", gameObject, "oncompleteparams", newSlot.block.gameObject));
				}
			}
		}
		detectedColumn["c"+index] = true;
	}
	/// <summary>
	/// Links block and target slot both ways and empties the slot the block left, if given. An
	/// index outside the board logs an error and returns null, yet still empties the old slot.
	/// </summary>
	private Slot fillToSlot(int x, int y, Block block, Slot originalSlot = null){
		Slot newSlot = slotsHash[x+"_"+y] as Slot;
		if(newSlot != null){
			block.slot = newSlot;
			newSlot.block= block;
		}else{
			Debug.LogError("no slot at index " + x + " "+ y);
		}
		if(originalSlot != null) originalSlot.block = null;
		return newSlot;
	}
	/// <summary>
	/// Logs each filled slot of one column from the bottom up, with a colour name for its type.
	/// </summary>
	private void dumpColumn(int index){
		Debug.Log("-------");
		for (int i = 0; i < row; i++)
		{
			Slot tempSlot = slotsHash[index+"_"+i]as Slot;
			if(tempSlot.block != null) {
				string type = string.Empty;
				switch (tempSlot.block.type)
				{
					case Block.eType.A:
					type = "Red";
					break;
					case Block.eType.B:
					type = "Yellow";
					break;
					case Block.eType.C:
					type = "Green";
					break;
					case Block.eType.D:
					type = "Blue";
					break;
					case Block.eType.E:
					type = "Purple";
					break;
				}
				Debug.Log(i + "-" + tempSlot.block + "->" + type);
			}
		}
		Debug.Log("-------");
	}
	
	
	/// <summary>
	/// Marks the game over, reports score and level, and deletes the saved board and progress so
	/// Start offers no continue. Then it blackens the blocks row by row from the bottom, 0.05 s
	/// apart, before showing the game-over UI.
	/// </summary>
	public IEnumerator gameOverAnima(){
		GData.isGameOver = true;
		SoundMgr.instance.playEft("lose", false, 1f, 1f);
		AchievementMgr.instance.reportScore(totalScore);
		AchievementMgr.instance.reportLv(level);
		SaveData.removeKey("slots");
		SaveData.removeKey("lv");
		SaveData.removeKey("curClearNum");
		SaveData.removeKey("curLvScore");
		SaveData.removeKey("curLvMaxCombo");
		
		SaveData.setInt("score", 0);
		for (int i = 0; i < row; i++)
		{
			yield return new WaitForSeconds(0.05f);
			for (int j = 0; j < column; j++)
			{
				Slot tempSlot = slotsHash[j+"_"+i]as Slot;
				if(tempSlot.block != null) tempSlot.block.toBlackColor();
			}
		}
		HUD.instance.showGameOverObj();
		
		TrackData.instance.lvFail(level+"", "gameOver");
	}

	/// <summary>
	/// Destroys every placed block and unlinks it from its slot in both directions.
	/// </summary>
	private void clearAllSlot(){
		foreach (Slot slot in slotsHash.Values)	
		{
			if(slot.block != null)
			{
				slot.block.slot = null;
				Destroy(slot.block.gameObject);
				slot.block = null;
			}
		}
	}
	/// <summary>
	/// Mirrors the board into saveData, writing each occupied slot's type and dropping keys of
	/// slots now empty, then stores it with score and level progress and flushes SaveData.
	/// </summary>
	public void save(){
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < column; j++)
			{
				
				
				string index = j+"_"+i;
				Slot tempSlot = slotsHash[index]as Slot;
				if(tempSlot.block != null) {
					saveData[index] = (int)tempSlot.block.type;
				}else{
					if(saveData.Contains(j+"_"+i)){
						saveData.Remove(index);
					}
				}
			}
		}
		SaveData.setHash("slots", saveData);
		SaveData.setInt("score", totalScore);
		SaveData.setInt("lv", level);
		SaveData.setInt("curClearNum", curLvClear);
		SaveData.setInt("curLvScore", curLvScore);
		SaveData.setInt("curLvMaxCombo", curLvMaxCombo);
		SaveData.save();
	}
	
	/// <summary>
	/// Reads the stored board and progress into fields for init, a level of 0 counting as 1, then
	/// deletes those entries so a later Start finds none unless save runs again.
	/// </summary>
	public void load(){
		saveData = SaveData.getHash("slots");
		if(saveData == null) saveData = new Hashtable();
		totalScore = SaveData.getInt("score");
		level = SaveData.getInt("lv");
		if(level == 0) level = 1;
		curLvClear = SaveData.getInt("curClearNum");
		curLvScore = SaveData.getInt("curLvScore");
		curLvMaxCombo = SaveData.getInt("curLvMaxCombo");
		
		//delete
		SaveData.removeKey("slots");
		SaveData.setInt("score", 0);
		SaveData.removeKey("lv");
		SaveData.removeKey("curClearNum");
		SaveData.removeKey("curLvScore");
		SaveData.removeKey("curLvMaxCombo");
	}
	
	/// <summary>
	/// With noMatch, the default, it only ends the turn like fillBlock's no-match branch. Otherwise
	/// every block of the given type is marked and flashed, feeding the same clear1Slot and drop
	/// path as a line; finding none spawns the next group.
	/// </summary>
	public void pickupSameTypeBlock(Block.eType type = Block.eType.A, bool noMatch = true){
		if(noMatch){
			clearCount = 0;
			clearAmount = 0;
			
			dropCount = 0;
			createBlockG();
			
			dropAmount = 0;
			detectedColumn.Clear();
			return;
		}
		ArrayList ary = new ArrayList();
		for (int i = 0; i < row; i++)
		{
			for (int j = 0; j < column; j++)
			{
				string index = j+"_"+i;
				Slot tempSlot = slotsHash[index]as Slot;
				if(tempSlot.block != null && tempSlot.block.type == type) {
					ary.Add(tempSlot);
				}
			}
		}
		
		if(ary.Count > 0){
			clearAmount = ary.Count;
			foreach (Slot slot in ary)
			{
				slot.block.isNeedClear = true;
			}
			foreach (Slot slot in ary)
			{
				slot.block.flash(clear1Slot);
				
			}

			SoundMgr.instance.playEft("clearsfx", false, 0.6f, 1f);
		}else{
			clearCount = 0;
			clearAmount = 0;
			
			dropCount = 0;
			createBlockG();
		}
		
		dropAmount = 0;
		detectedColumn.Clear();
	}
	
	/// <summary>
	/// Fills every slot with a block from a random prefab "block1" to "block5", since
	/// Random.Range's int upper bound is exclusive, one unit in front of the slot.
	/// </summary>
	private void fillBlock(){
		foreach (Slot slot in slotsHash.Values)	
		{
			int blockType = Random.Range(1, 6);
			Object prb = Resources.Load("block"+blockType);
			GameObject obj = Instantiate(prb) as GameObject;
			Block block = obj.GetComponent<Block>();
			block.slot = slot;
			
			obj.transform.parent = transform;
			obj.transform.localPosition = slot.pos;
			obj.transform.localPosition += new Vector3(0, 0, -1);
			slot.block = block;
		}
	}
}
