// ゲーム全体で使う列挙型 (CSV の数値をキャストするので値は固定)

public enum DIR { NONE = 0, UP = 1, DOWN = 2, LEFT = 3, RIGHT = 4, RANDOM = 5 }

/// <summary>
/// Value 1 is unused, so a CSV value of 1 casts to an unnamed ACTORTYPE.
/// </summary>
public enum ACTORTYPE { PLAYER = 0, KNIGHT = 2, WITCH = 3, ARCHER = 4, CLOWN = 5, PALADIN = 6, NINJA = 7, BOMBER = 8, SAGE = 9, SATAN = 10, BOMB = 11 }

/// <summary>
/// Starts at 1, and the rest follow in order: SAND = 2 through WOOD = 9.
/// </summary>
public enum GIMICKTYPE { SLIP = 1, SAND, IVY, MOVEPANEL, POLE, PLANT, LAVA, OVE, WOOD }

public enum GAMESTATUS { STAY, START, GAMECLEAR, GAMEOVER, END }

public enum GAMEMODE { NORMAL, ENDLESS, CLASSIC, EASY }

public enum MOVESTATUS { STAY, INWORK, WAIT, MOVE, EXITWORK }

public enum DEADSTATUS { NONE, ATTACK, LAVA, SAND, POISON }

public enum ATTACKSTATUS { NONE = 0, CHARGEWAIT, CHARGE, FLASH, ATTACK }

public enum NORMALSTATUS { NONE = 0, IVY, SAND, POISON, DEAD }

// InputManager のスワイプ方向 (0〜3) と合わせる。tap は DIR.RIGHT と重ならない値
public enum moveDir { up = 0, down, left, right, tap = 9 }
