/*
 * Declares delegate signatures and enumerations in the global namespace, with no executable code.
 * Enumerations without explicit numbers count up from zero in declaration order, so inserting or
 * reordering members there shifts their values, while hand-numbered ones keep theirs. Several
 * delegates take ref parameters, letting a handler change the caller's value in place.
 */
using UnityEngine;
using System;
using System.Collections;

public delegate ActiveSkill ActiveSkillDelegate();
/// <summary>
/// Members are 0 to 5 in order, so destroyGO is what an unset field of this type holds.
/// </summary>
public enum AniEndAction {
  destroyGO,
  destroyScript,
  disableGO,
  disableScript,
  disableR,
  doNothing
}
public enum AnimateType {
  Translate,
  Scale,
  Rotation
}
public delegate bool BoolDelegate();
public delegate bool BoolDelegateT(Transform t);
public enum CurveMode {
  vertical,
  linear,
  normalCurve,
  smoothDampY,
  pulse
}
/// <summary>
/// A default instance has a null label and action, false flags and a CD of 0. Copies are
/// independent, so editing a copied button leaves the original unchanged.
/// </summary>
public struct DialogBuilderButton {
  public string label;
  public Action action;
  public bool isLighten;
  public bool shouldHide;
  public float CD;
  public bool replaceBackAction;
}
/// <summary>
/// Numbers start at 1, so 0 names no member, yet 0 is what an unset field of this type holds.
/// </summary>
public enum DisplaySize {
  size1010 = 1,
  size1020 = 2,
  size1515 = 3,
  size1520 = 4,
  size1525 = 5,
  size1530 = 6,
  size2020 = 7,
  size2025 = 8,
  size2030 = 9,
  size2040 = 10,
  size2520 = 11,
  size2525 = 12,
  size2530 = 13,
  size2540 = 14,
  size3030 = 15,
  size3535 = 16,
  size3040 = 17,
  size4040 = 18,
  size4545 = 19,
  size5040 = 20,
  size6040 = 21,
  size1030 = 22,
  size3035 = 23
}
public delegate EnemyAttribute EnemyAttributeDelegate();
public delegate float FloatDelegateFloat(float a);
/// <summary>
/// Numbers are set by hand, not in declaration order, and several names share one. fakePuzzleGem,
/// inactiveMask and fakeStaticHUD are all 11, nonBatched and enemyHPBar are both -9, and the
/// rpgIconBorder members repeat -7 to -5. Such names compare equal, and turning a shared value back
/// into a name may give any of them.
/// </summary>
public enum GUIDepthLayer {
  droppedCard = -14,
  background2 = -13,
  monsterFace = -12,
  monsterFaceEffect = -10,
  nonBatched = -9,
  worldAreaMask = -8,
  playerFace = -7,
  playerFaceEffect1 = -6,
  playerFaceEffect2 = -5,
  playerFaceEffect3 = -4,
  background = -3,
  logonTarget = -2,
  textLayer = -1,
  scaledTextLayer = 0,
  puzzleGemBottom = 1,
  puzzleGem = 2,
  fakePuzzleGem = 11,
  puzzleGemMask = 3,
  currentGem = 5,
  timeBar = 6,
  projectile = 7,
  dialogBlockControlMask = 10,
  inactiveMask = 11,
  tutorialPic = 10,
  onScreenKeyBoard = 10,
  dialogBoxLayer = 27,
  blackBorder = 12,
  fakeStaticHUD = 11,
  rpgIconBorderDown = -7,
  rpgIconBorderMiddle = -6,
  rpgIconBorderUp = -5,
  enemyHPBar = -9
}
public delegate IEnumerator IEnumeratorDelegate();
/// <summary>
/// Has the same signature as BoolDelegate, as IntDelegateT does with BoolDelegateT, but C# treats
/// each as its own type, so one can't be assigned to the other without wrapping.
/// </summary>
public delegate bool IntDelegate();
public delegate bool IntDelegateT(Transform t);
public delegate void OnWaveClearEvent();
public delegate PartySkill PartySkillDelegate();
public delegate PassiveSkill2 PassiveSkillDelegate();
public enum SortCardsFor {
  NONE,
  INVENTORY,
  SET_TEAM,
  SET_HELPER,
  SELL,
  LEVEL_UP
}
/// <summary>
/// Values 0 to 18 follow declaration order, with NONE set apart at 99, so an unset field of this
/// type means IN_USED, not NONE.
/// </summary>
public enum SortType {
  IN_USED = 0,
  NEW_GET = 1,
  ATTRIBUTE = 2,
  ATTACK = 3,
  HP = 4,
  RECOVER = 5,
  PLUS = 6,
  FAVOUR = 7,
  RARITY = 8,
  LEVEL = 9,
  LAST_ONLINE = 10,
  ANONYMOUS = 11,
  MONSTERID = 12,
  CARDID = 13,
  CANUPGRADE = 14,
  CANEVOLVE = 15,
  SELL_COIN = 16,
  MERGE_EXP = 17,
  USED_TIME = 18,
  NONE = 99
}
/// <summary>
/// saveArrayCounter is passed by ref, so a change the callee makes to it is seen by the caller
/// after the call.
/// </summary>
public delegate Status StatusDelegate(int[] saveArray, ref int saveArrayCounter);
public delegate string StringDelegateFloat(float inVal);
/// <summary>
/// Groups share number ranges, such as 10001 to 10007 for WORLDMAP and 30001 to 30013 for
/// PREFERENCES. NA is an alias of None, so both are 0 and compare equal.
/// </summary>
public enum ViewIndex {
  LANDING_START = 5001,
  WORLDMAP_WORLD_MAP = 10001,
  WORLDMAP_STAGE = 10002,
  WORLDMAP_FLOOR = 10003,
  WORLDMAP_HELPER_SELECTION = 10004,
  WORLDMAP_PLAY_CONFIRM = 10005,
  WORLDMAP_GAME_PLAY = 10006,
  WORLDMAP_GAME_PLAY_RESULT = 10007,
  PREFERENCES_MAINMENU = 30001,
  PREFERENCES_SETTING = 30002,
  PREFERENCES_GALLERY = 30003,
  PREFERENCES_CHANGE_NAME = 30004,
  PREFERENCES_GAME_MANUAL = 30005,
  PREFERENCES_CREDITS = 30006,
  PREFERENCES_PRIVACY_POLICY = 30007,
  PREFERENCES_GAME_MANUAL_CONTENT = 30008,
  PREFERENCES_GAME_MANUAL_SUB = 30009,
  PREFERENCES_GAMECENTER = 30010,
  PREFERENCES_SOCIAL_BINDING = 30011,
  PREFERENCES_CONTACT = 30012,
  PREFERENCES_CONTACT_CONTENT = 30013,
  SHOP_MENU = 50000,
  SHOP_EXTEND_MENU = 50009,
  SHOP_GACHA_MENU = 50010,
  SHOP_DIAMOND_MENU = 50011,
  DRAWCARD_FRIEND_DRAW = 160001,
  INVENTORY_TAB_LIST = 100001,
  INVENTORY_UPGRADE = 100003,
  INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW = 100004,
  INVENTORY_UPGRADE_SELECTION_MULTI_VIEW = 100005,
  INVENTORY_EVOLVE = 100006,
  INVENTORY_HELPERSELECTION = 100007,
  INVENTORY_UPGRADE_ANIM = 100009,
  INVENTORY_EVOLVE_ANIM = 100010,
  INVENTORY_UPGRADE_RESULT = 100011,
  INVENTORY_SELL = 100012,
  REGISTER_TYPESELECTION = 110001,
  REGISTER_PARTNERSELECTION = 110002,
  REGISTER_NAMEINPUT = 110003,
  REGISTER_PARTNERCONFIRM = 110004,
  TEAM_TAB_TEAM = 120001,
  TEAM_SELECTION_SINGLE = 120002,
  TEAM_SELECTION_MULTI = 120004,
  TEAM_SELECTION_LEADER = 120005,
  SOCIAL_ID = 130001,
  SOCIAL_FRIENDLIST = 130002,
  SOCIAL_FRIENDCONFIRM = 130004,
  SOCIAL_MENU = 130005,
  SOCIAL_CHAT = 130006,
  SOCIAL_REWARD = 130008,
  EMPTY_VIEW = 140001,
  ANNOUNCEMENT_VIEW = 140002,
  MESSAGE_VIEW = 140003,
  OVERLAY_CARD_INFO = 150001,
  OVERLAY_CARD_OPTIONS = 150002,
  OVERLAY_GAMEPLAY_MAINMENU = 150010,
  OVERLAY_GAMEPLAY_REWARDS = 150011,
  OVERLAY_GAMEPLAY_SETTING = 150013,
  OVERLAY_GAMEPLAY_DIAMOND_MENU = 150014,
  OVERLAY_GAMEPLAY_TEAM_INFO = 150015,
  GENERAL_BOXFULL = 170001,
  GENERAL_DOWNLOADCONTENT = 170002,
  None = 0,
  NA = None
}
public delegate void VoidDelegate();
public delegate void VoidDelegateActiveSkill(ActiveSkill activeSkill);
public delegate void VoidDelegateEIBoolRefFloat(EnemyInstance enemyInstance, ref bool performAttack, ref float a);
public delegate void VoidDelegateEIFI(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType);
public delegate void VoidDelegateEII(EnemyInstance ei, int element);
public delegate void VoidDelegateF(float a);
public delegate void VoidDelegateFF(float a, float b);
public delegate void VoidDelegateIntInt(int a, int b);
public delegate void VoidDelegateIntIntV3(int a, int b, Vector3 c);
public delegate void VoidDelegateRefBool(ref bool b);
public delegate void VoidDelegateRefFloat(ref float a);
public delegate void VoidDelegateRefFloatEI(ref float a, EnemyInstance enemyInstance);
/// <summary>
/// On a multicast instance the same ref variable goes to each handler in turn, so every handler
/// sees the damage left by the one before it.
/// </summary>
public delegate void VoidDelegateRefFloatMB(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack);
public delegate void VoidDelegateRefFloatS(PlayerMonsterInstance attacker, ref float damage, int elemet, EnemyInstance enemyInstance, bool isTesting, int attackType);
public delegate void VoidDelegateRefFloatSS(PlayerMonsterInstance attacker, ref float damage, ref float oDamage, int elemet, EnemyInstance enemyInstance, bool isTesting, int attackType);
public delegate void VoidDelegateRefInt(ref int a);
public delegate void VoidDelegateT(Transform t);
