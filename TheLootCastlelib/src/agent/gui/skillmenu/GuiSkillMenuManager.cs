/*
 * Runs the skill windows for five rooms, and the window index also serves as the room index. The
 * constructor builds the windows and the per-slot action tables, then calls setInputs to register
 * every click, drag and hover zone with the input system. Each frame, update moves the windows and
 * refreshes the two money zones, and doDraw paints the windows by sublayer. handleInputs reads the
 * active actions for the window shown last and calls helpers that move skills between lottery,
 * inventory, tree and sell slot. Those helpers use the dragged-skill state held by the GUI
 * manager, so a pickup in one frame must come before a drop in a later one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using TheLootCastle.lib.agent.gui;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.gui;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using static TheLootCastle.lib.managers.InputManagerImpl;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;


namespace TheLootCastle.lib.agent.gui.skillmenu {
public class GuiSkillMenuManager : InterfaceElement {
	
	/// <summary>
	/// Worked example: with a virtual height of 768 and a real height of 600, this gives
	/// -0.5*(768-600) = -84, which shifts every zone up by 84. When the virtual height is 768 and
	/// the real height is also 768, the shift is 0. Because the virtual height is capped at 768, a
	/// real height above 768 gives a positive shift. The value is static and is only recomputed by
	/// resetResolutionDependentSettings.
	/// </summary>
	public static int AdditionalOffset=(int)(-0.5f*(Math.Min(768,Manager.ScreenManager.VirtualScreenSize.Y)-Manager.ScreenManager.RealScreenSize.Y));
		//center the window on smaller screen heights		
	
    
	private bool clickedSomewhere ;
	
	public bool ClickedSomewhere{get{
		return this.clickedSomewhere;
	}}
	
	/// <summary>
	/// True while at least one window reports IsFullyShown. handleInputs uses this as its gate, so
	/// no skill actions are processed while windows are still animating in.
	/// </summary>
	public bool IsOneMenuInteractive{get{
		foreach(GuiSkillMenu menu in skillMenus){
			if(menu.IsFullyShown){
				return true;
			}
		}
		return false;
	}}
	
	public bool IsOneMenuVisible{get{
		foreach(GuiSkillMenu menu in skillMenus){
			if(menu.IsVisible){
				return true;
			}
		}
		return false;
	}}
	
	public int LastShownMenuIndex{get{
		return this.lastShownMenuIndex;
	}}
	
	/// <summary>
	/// Uses lastShownMenuIndex directly as the room index, so window i always works on Rooms[i].
	/// </summary>
	public RoomState CurrentRoomState{get{
		return Manager.GameStateManager.CurrentGameState.Rooms[this.lastShownMenuIndex];
	}}
	
	/// <summary>
	/// Parallel tables of action names, indexed by slot number. setInputs registers one input per
	/// entry, and handleInputs loops over the same tables. The lottery tables hold 3 slots, the
	/// inventory tables 10 and the tree tables 15, and these counts must match the loop bounds in
	/// setInputs and the origin tables of GuiSkillMenu.
	/// </summary>
	private ActionName[] somewhereClickNames;
	private ActionName[] lotteryDoubleClickNames;
	private ActionName[] lotteryDragNames;
	private ActionName[] lotteryHoverNames;
	private ActionName[] inventoryDragStartNames;
	private ActionName[] inventoryDragEndNames;
	private ActionName[] inventoryHoverNames;
	private ActionName[] skilltreeClickNames;
	private ActionName[] skilltreeDragEndNames;
	private ActionName[] skilltreeHoverNames;
	
	/// <summary>
	/// Index of the window opened last. It stays set after all windows close, so CurrentRoomState
	/// and CurrentSkillMenu keep pointing at that room.
	/// </summary>
	private int lastShownMenuIndex;
	private GuiSkillMenu[] skillMenus;
	private int maxWindowCount;
	
	
	private GuiSkillMenu CurrentSkillMenu{get{
		return skillMenus[lastShownMenuIndex];
	}}
	
	/// <summary>
	/// The five windows are created with the same value for both constructor arguments. setInputs
	/// must run after the action tables are filled, because it reads them by index.
	/// </summary>
	public GuiSkillMenuManager() : base("skill_menu_manager", null, new BodilyInterface(0f, 0f, 0, 0), null) {
		this.maxWindowCount=5;
		this.skillMenus=new GuiSkillMenu[maxWindowCount];
		for(int i=0;i<skillMenus.Length;i++){
			skillMenus[i]=new GuiSkillMenu(i,i);
		}
		this.lastShownMenuIndex=0;
		this.clickedSomewhere=false;
		somewhereClickNames = new ActionName[]{
		ActionName.SkillMenu_Somewhere_Main_Click,
		ActionName.SkillMenu_Somewhere_Level_0_Click,
		ActionName.SkillMenu_Somewhere_Level_1_Click,
		ActionName.SkillMenu_Somewhere_Level_2_Click,
		ActionName.SkillMenu_Somewhere_Level_3_Click,
		ActionName.SkillMenu_Somewhere_Level_4_Click,
		ActionName.SkillMenu_Somewhere_Head_Click,
		ActionName.SkillMenu_Somewhere_Title_Click,
		ActionName.SkillMenu_Somewhere_Unlock_Money_Click,
		ActionName.SkillMenu_Somewhere_Lottery_Money_Click,
		ActionName.SkillMenu_Somewhere_WaveModifier_Click
		};
		lotteryDoubleClickNames = new ActionName[]{
		ActionName.SkillMenu_Lottery_0_DoubleClick,
		ActionName.SkillMenu_Lottery_1_DoubleClick,
		ActionName.SkillMenu_Lottery_2_DoubleClick
		};
		lotteryDragNames = new ActionName[]{
		ActionName.SkillMenu_Lottery_0_DragStart,
		ActionName.SkillMenu_Lottery_1_DragStart,
		ActionName.SkillMenu_Lottery_2_DragStart
		};
		lotteryHoverNames = new ActionName[]{
		ActionName.SkillMenu_Lottery_0_Hover,
		ActionName.SkillMenu_Lottery_1_Hover,
		ActionName.SkillMenu_Lottery_2_Hover
		};
		inventoryDragStartNames = new ActionName[]{
		ActionName.SkillMenu_Inventory_0_DragStart,
		ActionName.SkillMenu_Inventory_1_DragStart,
		ActionName.SkillMenu_Inventory_2_DragStart,
		ActionName.SkillMenu_Inventory_3_DragStart,
		ActionName.SkillMenu_Inventory_4_DragStart,
		ActionName.SkillMenu_Inventory_5_DragStart,
		ActionName.SkillMenu_Inventory_6_DragStart,
		ActionName.SkillMenu_Inventory_7_DragStart,
		ActionName.SkillMenu_Inventory_8_DragStart,
		ActionName.SkillMenu_Inventory_9_DragStart
		};
		inventoryDragEndNames = new ActionName[]{
		ActionName.SkillMenu_Inventory_0_DragEnd,
		ActionName.SkillMenu_Inventory_1_DragEnd,
		ActionName.SkillMenu_Inventory_2_DragEnd,
		ActionName.SkillMenu_Inventory_3_DragEnd,
		ActionName.SkillMenu_Inventory_4_DragEnd,
		ActionName.SkillMenu_Inventory_5_DragEnd,
		ActionName.SkillMenu_Inventory_6_DragEnd,
		ActionName.SkillMenu_Inventory_7_DragEnd,
		ActionName.SkillMenu_Inventory_8_DragEnd,
		ActionName.SkillMenu_Inventory_9_DragEnd
		};
		skilltreeClickNames = new ActionName[]{
		ActionName.SkillMenu_Tree_0_Click,
		ActionName.SkillMenu_Tree_1_Click,
		ActionName.SkillMenu_Tree_2_Click,
		ActionName.SkillMenu_Tree_3_Click,
		ActionName.SkillMenu_Tree_4_Click,
		ActionName.SkillMenu_Tree_5_Click,
		ActionName.SkillMenu_Tree_6_Click,
		ActionName.SkillMenu_Tree_7_Click,
		ActionName.SkillMenu_Tree_8_Click,
		ActionName.SkillMenu_Tree_9_Click,
		ActionName.SkillMenu_Tree_10_Click,
		ActionName.SkillMenu_Tree_11_Click,
		ActionName.SkillMenu_Tree_12_Click,
		ActionName.SkillMenu_Tree_13_Click,
		ActionName.SkillMenu_Tree_14_Click
		};
		skilltreeDragEndNames = new ActionName[]{
		ActionName.SkillMenu_Tree_0_DragEnd,
		ActionName.SkillMenu_Tree_1_DragEnd,
		ActionName.SkillMenu_Tree_2_DragEnd,
		ActionName.SkillMenu_Tree_3_DragEnd,
		ActionName.SkillMenu_Tree_4_DragEnd,
		ActionName.SkillMenu_Tree_5_DragEnd,
		ActionName.SkillMenu_Tree_6_DragEnd,
		ActionName.SkillMenu_Tree_7_DragEnd,
		ActionName.SkillMenu_Tree_8_DragEnd,
		ActionName.SkillMenu_Tree_9_DragEnd,
		ActionName.SkillMenu_Tree_10_DragEnd,
		ActionName.SkillMenu_Tree_11_DragEnd,
		ActionName.SkillMenu_Tree_12_DragEnd,
		ActionName.SkillMenu_Tree_13_DragEnd,
		ActionName.SkillMenu_Tree_14_DragEnd
		};
		inventoryHoverNames = new ActionName[]{
		ActionName.SkillMenu_Inventory_0_Hover,
		ActionName.SkillMenu_Inventory_1_Hover,
		ActionName.SkillMenu_Inventory_2_Hover,
		ActionName.SkillMenu_Inventory_3_Hover,
		ActionName.SkillMenu_Inventory_4_Hover,
		ActionName.SkillMenu_Inventory_5_Hover,
		ActionName.SkillMenu_Inventory_6_Hover,
		ActionName.SkillMenu_Inventory_7_Hover,
		ActionName.SkillMenu_Inventory_8_Hover,
		ActionName.SkillMenu_Inventory_9_Hover
		};
		skilltreeHoverNames = new ActionName[]{
		ActionName.SkillMenu_Tree_0_Hover,
		ActionName.SkillMenu_Tree_1_Hover,
		ActionName.SkillMenu_Tree_2_Hover,
		ActionName.SkillMenu_Tree_3_Hover,
		ActionName.SkillMenu_Tree_4_Hover,
		ActionName.SkillMenu_Tree_5_Hover,
		ActionName.SkillMenu_Tree_6_Hover,
		ActionName.SkillMenu_Tree_7_Hover,
		ActionName.SkillMenu_Tree_8_Hover,
		ActionName.SkillMenu_Tree_9_Hover,
		ActionName.SkillMenu_Tree_10_Hover,
		ActionName.SkillMenu_Tree_11_Hover,
		ActionName.SkillMenu_Tree_12_Hover,
		ActionName.SkillMenu_Tree_13_Hover,
		ActionName.SkillMenu_Tree_14_Hover
		};
		setInputs();
	}
	
	/// <summary>
	/// Recomputes the vertical shift for the current screen sizes and rebuilds all input zones,
	/// because each zone's Y position was fixed when setInputs built it.
	/// </summary>
	public void resetResolutionDependentSettings(){		
		AdditionalOffset=(int)(-0.5f*(Math.Min(768,Manager.ScreenManager.VirtualScreenSize.Y)-Manager.ScreenManager.RealScreenSize.Y));
		setInputs();
	}
	
	/// <summary>
	/// The two money click zones are registered with no region in setInputs. Here their regions are
	/// set every frame from the current source rectangles of window 0's visual layer, so they
	/// follow whatever that layer shows.
	/// </summary>
	public override void update(Microsoft.Xna.Framework.GameTime gameTime){
		base.update(gameTime);
		foreach(GuiSkillMenu menu in skillMenus){
			menu.update(gameTime);
		}
		Manager.InputManager.updateAreaDataOfMouseInput(
			ActionName.SkillMenu_Somewhere_Lottery_Money_Click,
			RegionBox.rectangleToRegion(
				(skillMenus[0].VisualPart as VisualSkillMenu) .CurrentLotteryMoneyLayerSource
			)
		);
		Manager.InputManager.updateAreaDataOfMouseInput(
			ActionName.SkillMenu_Somewhere_Unlock_Money_Click,
			RegionBox.rectangleToRegion(
				(skillMenus[0].VisualPart as VisualSkillMenu) .CurrentUnlockMoneyLayerSource
			)
		);
	}
	
	/// <summary>
	/// Draws by sublayer from 0 to 4, so a window with a higher sublayer is painted over the lower
	/// ones. For each sublayer only the first window that has it is drawn, because of the break.
	/// The bound 5 equals maxWindowCount.
	/// </summary>
	public override void doDraw(Microsoft.Xna.Framework.GameTime gameTime){
		for(int i=0;i<5;i++){
			foreach(GuiSkillMenu menu in skillMenus){
				if(menu.SubLayer==i){
					menu.doDraw(gameTime);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing while another menu or dialog is open. If the window is visible and still
	/// opening, a second call closes it again, with hide receiving 5 and 4. In every other case it
	/// becomes the only shown window. Any dragged skill is reset before either branch runs.
	/// </summary>
	public void showMenu(int index){			
		if(!Manager.GuiManager.MenuOrDialogVisible){
			bool showAllowed=true;
			// Quest rank checks: rank 0 blocks window 4, rank 1 blocks windows 3 and 4, rank 2
			// allows only window 0, and any higher rank allows all. For example, at rank 1 a call
			// with index 3 sets showAllowed to false and nothing happens. A negative rank skips
			// the switch.
			if(QuestManager.activeRank(18)>=0){
				switch(QuestManager.activeRank(18)){
					case 0:
						showAllowed=index!=4;
						break;
					case 1:
						showAllowed=index!=3&&index!=4;
						break;
					case 2:
						showAllowed=index==0;
						break;
					default:
						break;
				}
			}
			// While the tutorial forces the skill tree, no window can be toggled from here.
			if(showAllowed && !Manager.GuiManager.Tutorial.forceSkillTree()){
				Manager.GuiManager.resetDraggedSkill();		
				if(skillMenus[index].IsVisible){
					if(skillMenus[index].IsOpening){
						skillMenus[index].hide(
							maxWindowCount,
							maxWindowCount-1
						);
					}
					else{
						closeOthersButThis(index);
					}
				}
				else{
					closeOthersButThis(index);
				}
			}
		}
	}
	/// <summary>
	/// Makes the given window current, shows it and hides all the others. Opening window 0 also
	/// notifies the tutorial.
	/// </summary>
	private void closeOthersButThis(int index){
		if(index==0){
			Manager.GuiManager.Tutorial.notifySkillMenuOpening();
		}
		
		this.lastShownMenuIndex=index;		
		// The sublayer is read before show is called, so each other window is hidden with the
		// sublayer the chosen window had before it was shown.
		int targetSublayer=skillMenus[index].SubLayer;
		skillMenus[index].show(maxWindowCount);
		for(int i=0;i<skillMenus.Length;i++){
			if(i!=index){
				skillMenus[i].hide(maxWindowCount,targetSublayer);
			}
		}
	}
	/// <summary>
	/// Ignored while the tutorial forces the skill tree or while a menu or dialog is open, so
	/// closing cannot break those flows. Unlike showMenu, this calls the one-argument hide on every
	/// window.
	/// </summary>
	public void hideAllMenus(){
		if(!Manager.GuiManager.Tutorial.forceSkillTree()
			&& !Manager.GuiManager.MenuOrDialogVisible
		){
			foreach(var menu in skillMenus){
				menu.hide(maxWindowCount);
			}
		}
	}
	
	public override void reset(){
		base.reset();
		foreach(GuiSkillMenu menu in skillMenus){
			menu.reset();
		}
	}
	
	/// <summary>
	/// Only the visual of the current window shakes; the rank itself is not changed here.
	/// </summary>
	public void increaseRank(){
		((CurrentSkillMenu as Agent).VisualPart as VisualSkillMenu)
				.shakeMenu();
	}

	/// <summary>
	/// All zones are fixed screen rectangles with AdditionalOffset added to Y, and all of them
	/// respond only when focused. Press-locked inputs (UsePressLock.Yes) are used for clicks, drags
	/// and releases, while hover inputs are unlocked so they stay active every frame the mouse
	/// rests there. The lottery rotation also fires on the E key.
	/// </summary>
	protected override void setInputs(){
		bool onlyWhenFocused =true;
		inputs=new List<PlayerInput>{	
			new PlayerInput(0, ActionName.RoomAreaEnter, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(740, 180+AdditionalOffset, 88, 368),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseIn
				)
			),
			new PlayerInput(0, ActionName.RoomAreaLeave, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(680, 180+AdditionalOffset, 88, 368),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOut
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_LotteryRotate_Click, 
				new InputKeyboard(
					PlayerInput.UsePressLock.Yes,
					new Microsoft.Xna.Framework.Input.Keys[]{
						Microsoft.Xna.Framework.Input.Keys.E
					}
				),
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(460,495+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_LotteryRotate_Hover, 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox(460,495+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_Unlock_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(18+232,
					              321+93+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_Unlock_Hover, 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox(18+232,
					              321+93+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_AccumulatedInfo_Hover, 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox(254,
						305 + AdditionalOffset,51,73),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_PropertyExplanation_Hover, 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox(262,
						288 + AdditionalOffset,25,25),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			),
			new PlayerInput(0, ActionName.SkillMenu_Sell_DragEnd, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(545,580+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseRelease
				)
			),
		new PlayerInput(0, ActionName.SkillMenu_Sell_Hover, 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox(545,580+AdditionalOffset,43,43),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			)
		};
		// Lottery zones are 36x36 boxes starting 3 pixels up and left of each slot origin plus
		// TargetPosition. For example, a slot at (100,200) gives the box (97,197,36,36). Each
		// lottery slot gets a double-click, a drag and a hover input over the same box.
		for(int i=0;i<3;i++){
			Vector2 tmpPos=GuiSkillMenu.SkillOriginsLottery[i]+GuiSkillMenu.TargetPosition;			
			inputs.Add(new PlayerInput(0, lotteryDoubleClickNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(
					              (int)tmpPos.X-3,(int)tmpPos.Y-3,
					              36,36
					),
					onlyWhenFocused,
					InputMouse.MouseEvent.DoubleClicked
				)
			));
			inputs.Add(new PlayerInput(0, lotteryDragNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox((int)tmpPos.X-3,(int)tmpPos.Y-3,36,36),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDrag
				)
			));
			inputs.Add(new PlayerInput(0, lotteryHoverNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox((int)tmpPos.X-3,(int)tmpPos.Y-3,36,36),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			));
		}
		// Inventory zones are 48x48 boxes starting 9 pixels up and left of the slot origin, so the
		// drag-start, release and hover inputs of a slot share one area.
		for(int i=0;i<10;i++){
			Vector2 tmpPos=GuiSkillMenu.SkillOriginsInventory[i]+GuiSkillMenu.TargetPosition;			
			inputs.Add(new PlayerInput(0, inventoryDragStartNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDrag
				)
			));
			inputs.Add(new PlayerInput(0, inventoryDragEndNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseRelease
				)
			));
			inputs.Add(new PlayerInput(0, inventoryHoverNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			));
		}
		// Tree slots use the same 48x48 box as the inventory, with a press, a release and a hover
		// input for each slot.
		for(int i=0;i<15;i++){
			Vector2 tmpPos=GuiSkillMenu.SkillOriginsTree[i]+GuiSkillMenu.TargetPosition;
			inputs.Add(new PlayerInput(0, skilltreeClickNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			));
			inputs.Add(new PlayerInput(0, skilltreeDragEndNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseRelease
				)
			));
			inputs.Add(new PlayerInput(0, skilltreeHoverNames[i], 
				new InputMouse(
					PlayerInput.UsePressLock.No,
					new RegionBox((int)tmpPos.X-9,(int)tmpPos.Y-9,48,48),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseOver
				)
			));
		}
		// The main body and the side, head, title and wave areas only feed clickedSomewhere. The
		// five level zones share X 529 and are spaced 75 pixels apart in Y, from 118 to 418.
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Main_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(232, 93+AdditionalOffset, 297, 571),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Level_0_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(529, 118+AdditionalOffset, 42, 21),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Level_1_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(529, 193+AdditionalOffset, 42, 21),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Level_2_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(529, 268+AdditionalOffset, 42, 21),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Level_3_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(529, 343+AdditionalOffset, 42, 21),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Level_4_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(529, 418+AdditionalOffset, 42, 21),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Head_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(136, 145+AdditionalOffset, 97, 79),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Title_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(117, 261+AdditionalOffset, 116, 19),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		// The region is null here because update sets it every frame from the visual layer.
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Unlock_Money_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					null,
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_Lottery_Money_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					null,
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
		inputs.Add(new PlayerInput(0, ActionName.SkillMenu_Somewhere_WaveModifier_Click, 
				new InputMouse(
					PlayerInput.UsePressLock.Yes,
					new RegionBox(87, 11+AdditionalOffset, 181, 55),
					onlyWhenFocused,
					InputMouse.MouseEvent.MouseDown
				)
			)
		);
	}

	/// <summary>
	/// Hover flags on every window are cleared first, so a window that is no longer current does
	/// not keep a highlighted button. Everything else acts only on the current window and room, and
	/// only while a window is fully shown and no other dialog is open.
	/// </summary>
	public override void handleInputs (GameTime gameTime)
	{			
		foreach(var tmpMenu in skillMenus){
			((tmpMenu.VisualPart as VisualSkillMenu)).resetHover();
		}
		if(IsOneMenuInteractive && !Manager.GuiManager.MenuOrDialogVisible){
			if(Manager.InputManager.isActive(ActionName.SkillMenu_LotteryRotate_Click)){
				CurrentRoomState.Lottery.rotateSkills();
			}
			// A double-click on an offering buys it straight into the first free inventory slot,
			// without dragging.
			for(int i=0;i<lotteryDoubleClickNames.Length;i++){
				if(Manager.InputManager.isActive(lotteryDoubleClickNames[i])){
					moveSkillFromLotteryToInventory(i);
				}
			}
			if(Manager.InputManager.isActive(ActionName.SkillMenu_Unlock_Click)){
				CurrentRoomState.SkillTree.unlockNextLevel(gameTime);
			}
			((CurrentSkillMenu.VisualPart as VisualSkillMenu)).IsHoverSkillRotation=
				Manager.InputManager.isActive(ActionName.SkillMenu_LotteryRotate_Hover);
			((CurrentSkillMenu.VisualPart as VisualSkillMenu)).IsHoverUnlock=
				Manager.InputManager.isActive(ActionName.SkillMenu_Unlock_Hover);
			((CurrentSkillMenu.VisualPart as VisualSkillMenu)).IsHoverSell=
				Manager.InputManager.isActive(ActionName.SkillMenu_Sell_Hover);
			((CurrentSkillMenu.VisualPart as VisualSkillMenu)).IsHoverAccumulatedInfo=
				Manager.InputManager.isActive(ActionName.SkillMenu_AccumulatedInfo_Hover);
			((CurrentSkillMenu.VisualPart as VisualSkillMenu)).IsHoverPropertyExplanation=
				Manager.InputManager.isActive(ActionName.SkillMenu_PropertyExplanation_Hover);
			// Tooltips and highlights appear only for slots that hold something. The highlight is
			// drawn at the window's current body position plus the slot origin, lowered by 2
			// pixels.
			for(int i=0;i<lotteryHoverNames.Length;i++){
				if(CurrentRoomState.Lottery.hasOffering(i)
					&& Manager.InputManager.isActive(lotteryHoverNames[i])
				){	
					Manager.GuiManager.Tooltips.showSkillTooltip(
						CurrentRoomState.Lottery.getOffering(i),
						MouseHandler.MousePosition+TooltipManager.TooltipOffset
					);
					Manager.GuiManager.startSkillIconHighlight(
						CurrentSkillMenu.BodilyPart.Position
						+GuiSkillMenu.SkillOriginsLottery[i]
						+new Vector2(0,2)
					);
				}
			}
			for(int i=0;i<inventoryHoverNames.Length;i++){
				if(CurrentRoomState.Inventory.hasSlotContent(i)
					&& Manager.InputManager.isActive(inventoryHoverNames[i])){
					Manager.GuiManager.Tooltips.showSkillTooltip(
						CurrentRoomState.Inventory.getSlotContent(i),
						MouseHandler.MousePosition+TooltipManager.TooltipOffset
					);
					Manager.GuiManager.startSkillIconHighlight(
						CurrentSkillMenu.BodilyPart.Position
						+GuiSkillMenu.SkillOriginsInventory[i]
						+new Vector2(0,2)
					);
				}
			}
			// A tree tooltip also gets the slot rank. The blue highlight appears only when the
			// slot is available and its rank is below 5, so slots at rank 5 or more only show a
			// tooltip.
			for(int i=0;i<skilltreeHoverNames.Length;i++){
				if(CurrentRoomState.SkillTree.hasSlotContent(i)
					&& Manager.InputManager.isActive(skilltreeHoverNames[i])){
					Manager.GuiManager.Tooltips.showSkillTooltip(
						CurrentRoomState.SkillTree.getSlotContent(i),
						MouseHandler.MousePosition+TooltipManager.TooltipOffset,
						false,
						CurrentRoomState.SkillTree.getSlotRank(i),
						false
					);
					if(CurrentRoomState.SkillTree.isAvailable(i) && CurrentRoomState.SkillTree.getSlotRank(i)<5){
						Manager.GuiManager.startSkillIconHighlight(
							CurrentSkillMenu.BodilyPart.Position
							+GuiSkillMenu.SkillOriginsTree[i]
							+new Vector2(0,2)
							,new Color(0,0,255)
						);
					}
				}
			}
			for(int i=0;i<skilltreeClickNames.Length;i++){
				if(Manager.InputManager.isActive(skilltreeClickNames[i])){
					rankUpSkill(i,gameTime);
				}
			}
			// While a skill is being dragged, only drop actions are checked. Otherwise only
			// pickups are checked, so a pickup and a drop never happen in the same frame. The
			// inventory and tree loops stop at the first active slot.
			if(Manager.GuiManager.IsDraggingSkill){
				for(int i=0;i<inventoryDragEndNames.Length;i++){
					if(Manager.InputManager.isActive(inventoryDragEndNames[i])){
						moveSkillToInventory(i);
						break;
					}
				}
				// Skills taken from the lottery cannot be dropped on the sell slot; only the
				// inventory and the tree accept them.
				if(!Manager.GuiManager.DraggedReferenceWasLottery
					&& Manager.InputManager.isActive(ActionName.SkillMenu_Sell_DragEnd)){
					moveSkillToSell();
				}
				for(int i=0;i<skilltreeDragEndNames.Length;i++){
					if(Manager.InputManager.isActive(skilltreeDragEndNames[i])){
						moveSkillToTree(i);
						break;
					}
				}
			}else{
				for(int i=0;i<lotteryDragNames.Length;i++){
					if(Manager.InputManager.isActive(lotteryDragNames[i])){
						pickupLotterySkill(i);
					}
				}
				for(int i=0;i<inventoryDragStartNames.Length;i++){
					if(Manager.InputManager.isActive(inventoryDragStartNames[i])){
						pickupInventorySkill(i);
					}
				}
			}
			clickedSomewhere=false;
			for(int i=0;i<somewhereClickNames.Length;i++){
				if(Manager.InputManager.isActive(somewhereClickNames[i])){
					clickedSomewhere=true;
				}
			}
		}			
	}
	/// <summary>
	/// Passes the click straight to the current room's skill tree, which decides whether the rank
	/// can rise.
	/// </summary>
	private void rankUpSkill(int slotId, GameTime gameTime){
		CurrentRoomState.SkillTree.rankUp(slotId,gameTime);
	}
	/// <summary>
	/// The inventory must have room, and the offering must exist and be affordable. When the buy
	/// fails for any other reason, no feedback is shown; the buy-failed effect only appears when
	/// the offering cannot be bought. The effect is placed at the lottery slot origin shifted by
	/// (15,15), which is roughly the middle of the icon.
	/// </summary>
	private void moveSkillFromLotteryToInventory(int lotterySlotId){
		if(!CurrentRoomState.Inventory.IsFull
			&& CurrentRoomState.Lottery.hasOffering(lotterySlotId)
			&& CurrentRoomState.Lottery.canBuyOffering(lotterySlotId)
		){
			Skill boughtSkill=CurrentRoomState.Lottery.buy(lotterySlotId);
			if(boughtSkill!=null){
				CurrentRoomState.Inventory.addSlotContent(boughtSkill);
			}
		}
		else if(!CurrentRoomState.Lottery.canBuyOffering(lotterySlotId)){
			Manager.GuiManager.buyFailed(GuiSkillMenu.TargetPosition+new Vector2(0,AdditionalOffset)+GuiSkillMenu.SkillOriginsLottery[lotterySlotId]+new Vector2(15,15));
		}
	}
	/// <summary>
	/// Same as the overload above, but it targets one inventory slot, which must be empty, instead
	/// of the first free slot.
	/// </summary>
	private void moveSkillFromLotteryToInventory(int lotterySlotId, int targetSlot){
		if(!CurrentRoomState.Inventory.hasSlotContent(targetSlot)
			&& CurrentRoomState.Lottery.hasOffering(lotterySlotId)
			&& CurrentRoomState.Lottery.canBuyOffering(lotterySlotId)){
			Skill boughtSkill=CurrentRoomState.Lottery.buy(lotterySlotId);
			if(boughtSkill!=null){
				CurrentRoomState.Inventory.addSlotcontent(targetSlot,boughtSkill);
			}
		}
		else if(!CurrentRoomState.Lottery.canBuyOffering(lotterySlotId)){
			Manager.GuiManager.buyFailed(GuiSkillMenu.TargetPosition+new Vector2(0,AdditionalOffset)+GuiSkillMenu.SkillOriginsLottery[lotterySlotId]+new Vector2(15,15));
		}
	}
	/// <summary>
	/// A lottery skill is reset out of the drag state before the buy, and it is bought only if
	/// hasOffering reports the source slot filled at that point. An inventory skill is placed only
	/// on an empty slot of the room it was picked up from. If that fails, the drag state stays as
	/// it was.
	/// </summary>
	private void moveSkillToInventory(int slotId){	
		if(Manager.GuiManager.DraggedReferenceWasLottery){
			int sourceSlot=Manager.GuiManager.DraggedReferenceSlotId;
			Manager.GuiManager.resetDraggedSkill();
			moveSkillFromLotteryToInventory(sourceSlot,slotId);
		}else{		
			if(!CurrentRoomState.Inventory.hasSlotContent(slotId)
				&& lastShownMenuIndex==Manager.GuiManager.DraggedSkill.SlotRoomId){
				CurrentRoomState.Inventory.addSlotcontent(slotId, Manager.GuiManager.DraggedSkill);
				Manager.GuiManager.clearDraggedSkill();
			}
		}
	}
	
	/// <summary>
	/// Sells only when the dragged skill belongs to the room whose window is current, then clears
	/// the drag.
	/// </summary>
	private void moveSkillToSell(){
		if(lastShownMenuIndex==Manager.GuiManager.DraggedSkill.SlotRoomId){
			CurrentRoomState.Inventory.sell(Manager.GuiManager.DraggedSkill);
			Manager.GuiManager.clearDraggedSkill();
		}
	}
	
	/// <summary>
	/// While the tutorial is active, only tree slot 0 accepts drops. The slot must be empty, must
	/// allow the dragged skill's level, and the skill must come from the current room. A lottery
	/// skill is bought on drop, and the PlaceSkill quest is notified with 1 before the skill is
	/// placed.
	/// </summary>
	private void moveSkillToTree(int slotId){
		if(!Manager.GuiManager.Tutorial.Active
			|| (Manager.GuiManager.Tutorial.Active && slotId==0)
		){			
			if(!CurrentRoomState.SkillTree.hasSlotContent(slotId)
				&& CurrentRoomState.SkillTree.skillLevelAllowedInSlot(Manager.GuiManager.DraggedSkill.Level,slotId)
				&& lastShownMenuIndex==Manager.GuiManager.DraggedSkill.SlotRoomId){
				if(Manager.GuiManager.DraggedReferenceWasLottery){
					int sourceSlot=Manager.GuiManager.DraggedReferenceSlotId;
					Manager.GuiManager.resetDraggedSkill();
					if(CurrentRoomState.Lottery.hasOffering(sourceSlot)
						&& CurrentRoomState.Lottery.canBuyOffering(sourceSlot)
					){
						Skill boughtSkill=CurrentRoomState.Lottery.buy(sourceSlot);
						if(boughtSkill!=null){
							Manager.GameStateManager.Quests.notify(CurrentRoomState.RoomId,QuestManager.QuestType.PlaceSkill,1);
							CurrentRoomState.SkillTree.addSlotContent(slotId,boughtSkill);
						}
					}
					else if(!CurrentRoomState.Lottery.canBuyOffering(sourceSlot)){
						Manager.GuiManager.buyFailed(GuiSkillMenu.TargetPosition+new Vector2(0,AdditionalOffset)+GuiSkillMenu.SkillOriginsLottery[sourceSlot]+new Vector2(15,15));
					}
				}
				else{
					CurrentRoomState.SkillTree.addSlotContent(slotId, Manager.GuiManager.DraggedSkill);
					Manager.GuiManager.clearDraggedSkill();
				}
			
			}
		}
	}
	
	/// <summary>
	/// Starts a drag from the lottery: the offering is handed to the GUI manager as a lottery
	/// reference with its slot and room, then removed from the lottery display. It is paid for only
	/// when it is dropped.
	/// </summary>
	private void pickupLotterySkill(int slotId){
		if(CurrentRoomState.Lottery.hasOffering(slotId)){
			Manager.GuiManager.setDraggedSkill(CurrentRoomState.Lottery.getOffering(slotId),true,slotId,lastShownMenuIndex);
			CurrentRoomState.Lottery.clearOffering(slotId);
		}
	}
	
	/// <summary>
	/// Starts a drag from the inventory: the skill is handed over as a non-lottery reference and
	/// its slot is emptied. A later drop places the same skill object elsewhere.
	/// </summary>
	private void pickupInventorySkill(int slotId){
		if(CurrentRoomState.Inventory.hasSlotContent(slotId)){
			Manager.GuiManager.setDraggedSkill(CurrentRoomState.Inventory.getSlotContent(slotId),false,slotId,lastShownMenuIndex);
			CurrentRoomState.Inventory.clearSlotContent(slotId);
		}
	}

}
}
