/*
 * Drives one falling column of blocks from spawn to landing. startMove must run first: it looks up
 * the bottom slot of curColumn and sets bottomPos, or starts the game-over animation if that slot
 * is null. Update reads touch and keyboard input, lowers the group by spdY per second until it
 * reaches bottomPos, then schedules a delayed freeze. Sideways moves change column and reset that
 * landing state. moveComplete, reached from the delayed freeze or from the fast-drop tween, hands
 * the blocks to Slots (or, for a universe block, picks up matching blocks) and then destroys the
 * group.
 */
using UnityEngine;

public class BlockGroup : MonoBehaviour {
	public Block[] blocks;
	public Block bb;
	/// <summary>
	/// Starting column; moveToLeft and moveToRight keep it between 0 and Slots.instance.column-1.
	/// </summary>
	int curColumn = 4;
	public bool isMoving;
	
	/// <summary>
	/// Landing slot for curColumn, and bottomPos is its pos.y. Both are refreshed in startMove and
	/// on every column change.
	/// </summary>
	Slot bottomSlot;
	float bottomPos;
	
	//for control
	float spdY = 50f;
	/// <summary>
	/// Set by fastDrop and never cleared, so once a fast drop starts, sideways moves, swaps and
	/// further drops are ignored.
	/// </summary>
	bool isFastMoving;
	/// <summary>
	/// True once the group has landed, so the landing branch in Update runs only once. A sideways
	/// move clears it so the group can fall again in the new column.
	/// </summary>
	bool isReach;
	Vector3 prePt;
	/// <summary>
	/// Throttles the on-screen joystick. A held touch sets it, and cancelStick clears it first
	/// after 0.25 s and then every 0.1 s, so a held arrow moves one column at once and then about
	/// ten per second.
	/// </summary>
	bool isStick;
	/// <summary>
	/// When set, landing does not fill slots; it picks up same-type blocks and the object is
	/// destroyed 1 s later.
	/// </summary>
	public bool isUniverseBlock;

	/// <summary>
	/// Seconds the group rests at bottomPos before it locks, which leaves time for a last sideways
	/// move.
	/// </summary>
	float delayFreezeTime = 1f;
	// Use this for initialization
	void Start () {
		// The block types depend on Slots.instance.getLevel(), so Slots must exist before this
		// Start runs.
		randomType();
	}
	
	// Update is called once per frame
	void Update () {
		// Touch input is handled before the keyboard; both do nothing unless isMoving is set.
		joystickControl();
		
		if(isMoving){
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				moveToLeft();
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow)){
				moveToRight(); 
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow)){
				fastDrop(); 
			}
			else if(Input.GetKeyDown(KeyCode.UpArrow)){ 
				SoundMgr.instance.playSingleEft("psvXBtnDown", "default");  
				switchBlock();
			}

			// Falls at spdY units per second. At 60 fps that is about 0.83 units per frame, so the
			// last step can pass below bottomPos.
			if(transform.localPosition.y > bottomPos){
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y-spdY*Time.deltaTime,transform.localPosition.z);
			}
			else {
				if(!isReach){//控制只进入一次
					isReach = true;
					// Schedules moveComplete after delayFreezeTime. If a call is already pending,
					// it is cancelled instead.
					if(! IsInvoking("delayFreeze")){
						Invoke("delayFreeze", delayFreezeTime);
					}
					else{
						CancelInvoke("delayFreeze");	
					}
					
					// Snaps to bottomPos to undo the overshoot of the last fall step.
					transform.localPosition = new Vector3(transform.localPosition.x,bottomPos,transform.localPosition.z);
				}
			}
		}
	}
	
	void moveToLeft(){
		if(isFastMoving){
			return;	
		}
		
		if(curColumn > 0){
			if(Slots.instance.getBottomSlot(curColumn-1)==null){
				return;	
			}
			// The move is allowed only when the neighbouring column's landing height is at or
			// below the current y, so the group cannot slide into a taller stack.
			if(Slots.instance.getBottomSlot(curColumn-1).pos.y <= transform.localPosition.y){
				// Clearing isReach and any pending freeze lets a group that has already landed
				// fall again in the new column.
				isReach = false;
				
				if(IsInvoking("delayFreeze")){
					CancelInvoke("delayFreeze");
				}
				
				curColumn --;
				bottomSlot = Slots.instance.getBottomSlot(curColumn);
				
				bottomPos = bottomSlot.pos.y;
				transform.localPosition = new Vector3(Slots.instance.getPosXByColumn(curColumn),transform.localPosition.y, transform.localPosition.z);
				
				SoundMgr.instance.playEft("move",false,.7f,1.2f);
			}
		}
	}
	
	void moveToRight(){
		if(isFastMoving){
			return;	
		}
		
		if(curColumn < Slots.instance.column-1){
			if(Slots.instance.getBottomSlot(curColumn+1)==null){
				return;	
			}
			
			if(Slots.instance.getBottomSlot(curColumn+1).pos.y <= transform.localPosition.y){
			
				isReach	= false;
				
				if(IsInvoking("delayFreeze")){
					CancelInvoke("delayFreeze");
				}
				
				curColumn ++;
				bottomSlot = Slots.instance.getBottomSlot(curColumn);
				
						
				bottomPos = bottomSlot.pos.y;
				transform.localPosition = new Vector3(Slots.instance.getPosXByColumn(curColumn),transform.localPosition.y,transform.localPosition.z);
				
				SoundMgr.instance.playEft("move",false,0.7f,1.2f);
			}
		}
	}
	
	void fastDrop(){
		if(isFastMoving){
			return;	
		}
		// Set before the tween starts, so repeated presses during the drop return early.
		isFastMoving = true;
		
		SoundMgr.instance.playEft("move",false,1f,1.8f);
		
		// Tweens the local y to bottomPos at speed 1500 and calls moveComplete on this object when
		// it arrives.
		iTween.MoveTo(this.gameObject,iTween.Hash("y",bottomPos,"speed",1500,"easeType",iTween.EaseType.linear, "isLocal",true,"oncomplete","moveComplete", "oncompletetarget",this.gameObject));
	}
	
	void delayFreeze(){
		moveComplete();
	}
	
	void cancelStick(){
		isStick = false;
	}
	
	void joystickControl(){
		
		if(isMoving){
			
			foreach(Touch touch in Input.touches){
				
				if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
					//raycast
					Ray touchRay = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit ht;
	 
					if(Physics.Raycast(touchRay, out ht, 100f)){
						// Button actions fire only on Began, so holding btnJ or btnK swaps or
						// drops once.
						if(touch.phase == TouchPhase.Began){
							if(ht.transform.name == "btnJ"){
								switchBlock();
								SoundMgr.instance.playSingleEft("psvXBtnDown", "btnJ");
							}
							
							if(ht.transform.name == "btnK"){
								fastDrop();
								SoundMgr.instance.playSingleEft("psvXBtnDown", "btnK");
							}
							
							if(ht.transform.name == "JoystickLeft"){
								SoundMgr.instance.playSingleEft("psvArrowBtnDown", "JoystickLeft");
							}
							
							if(ht.transform.name == "JoystickRight"){
								SoundMgr.instance.playSingleEft("psvArrowBtnDown", "JoystickRight");
							}
						}
						
						
						if(isStick){
							continue;	
						}
						// Any raycast hit on a held touch sets the throttle, not only a joystick
						// hit.
						isStick = true;
						
						if(!IsInvoking("cancelStick")){
							InvokeRepeating("cancelStick",0.25f,0.1f); 
						}
						
						if(ht.transform.name == "JoystickLeft"){
							moveToLeft();
						}
						else if(ht.transform.name == "JoystickRight"){
							moveToRight();
						}
					}
				}
				else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
					
					// Lifting a finger clears the throttle, so the next joystick press moves at
					// once.
					isStick = false;
					
					if(IsInvoking("cancelStick")){
						CancelInvoke("cancelStick");
					}
					
					Ray touchRay = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit ht;
	 
					if(Physics.Raycast(touchRay, out ht, 100f)){
						if(ht.transform.name == "JoystickLeft"){
							SoundMgr.instance.playSingleEft("psvArrowBtnUp", "JoystickLeft");
						}
						
						if(ht.transform.name == "JoystickRight"){
							SoundMgr.instance.playSingleEft("psvArrowBtnUp", "JoystickRight");
						}
						
						if(ht.transform.name == "btnJ"){
							SoundMgr.instance.playSingleEft("psvXBtnUp", "btnJ");
						}
						
						if(ht.transform.name == "btnK"){
							SoundMgr.instance.playSingleEft("psvXBtnUp", "btnK");
						}
					}
				}
			}
		}
	}

	public void startMove(){
		
		isMoving = true;
		
		bottomSlot = Slots.instance.getBottomSlot(curColumn);
		
		if(bottomSlot != null){
			bottomPos = bottomSlot.pos.y;
		}
		else{
			isMoving = false;
			
			//game over
			StartCoroutine(Slots.instance.gameOverAnima());
			Debug.LogError("Fail");	
		}
	}
	
	void moveComplete(){
		
		// moveComplete can be reached from both the tween callback and delayFreeze; this guard
		// lets only the first call act.
		if(!isMoving){
			return;	
		}
		
		isMoving = false;
		
		//announce
		if(! isUniverseBlock){
			Slots.instance.fillBlock(blocks, bottomSlot.index);
			//sound
			if(bottomSlot.index.y == 0){
				SoundMgr.instance.playEft("snd_drop_box",false,1f,1f);
			}
			else{
				SoundMgr.instance.playEft("snd_drop",false,1f,1f);
			}
		}else{//万能方块
			// A universe block takes its type from the block in the slot below. With no slot
			// below, it passes type A with the flag set to true.
			Slot downSlot = Slots.instance.getDownSlot(bottomSlot);
			
			if(downSlot != null){
        		Slots.instance.pickupSameTypeBlock(downSlot.block.type, false);
			}else{
				Slots.instance.pickupSameTypeBlock(Block.eType.A, true);
			}

		}
		
		blocks = null;
		bb = null;
		bottomSlot = null;
		
		if(!isUniverseBlock){
			Destroy(this.gameObject);
		}
		else{
			// A universe block stays visible for 1 s before it is destroyed.
			Invoke("delayDestroy",1f);	
		}
	}
	
	void delayDestroy(){
		Destroy(this.gameObject);	
	}
	
	void switchBlock(){
		if(isFastMoving){
			return;	
		}
		
		// Rotates the three blocks, so [X,Y,Z] becomes [Y,Z,X]. They are then restacked at y 0, 26
		// and 52 (multiples of Slot.HEIGHT), each 0.1 further back in z.
		Block temp = blocks[0];
		blocks[0] = blocks[1];
		blocks[1] = blocks[2];
		blocks[2] = temp;
		
		blocks[0].transform.localPosition = new Vector3(0,0,0);
		blocks[1].transform.localPosition = new Vector3(0,Slot.HEIGHT,-0.1f);
		blocks[2].transform.localPosition = new Vector3(0,Slot.HEIGHT*2,-0.2f);
		
		bb = blocks[0];
		
		SoundMgr.instance.playEft("snd_swapColors",false,1f,1f);
	}
	
	void randomType(){
		for(int i=0;i<blocks.Length;i++){
			Block b = blocks[i];
			int max = 6;
			int level = Slots.instance.getLevel();
			if(level > 10 && level <= 30){
				max = 7;
			}else if(level > 30){
				max = 8;
			}
			// The integer Random.Range excludes max. So levels up to 10 draw 1–5 (types A–E),
			// levels 11–30 draw 1–6 (A–F), and higher levels draw 1–7 (A–G).
			int ran = Random.Range(1,max);
			switch(ran){
				case 1:
					b.type = Block.eType.A;
					break;
				case 2:
					b.type = Block.eType.B;
					break;
				case 3:
					b.type = Block.eType.C;
					break;
				case 4:
					b.type = Block.eType.D;
					break;
				case 5:
					b.type = Block.eType.E;
					break;
				case 6:
					b.type = Block.eType.F;
					break;
				case 7:
					b.type = Block.eType.G;
					break;
				default:
					Debug.LogError("type error");
					break;
			}
		}
	} 
}
