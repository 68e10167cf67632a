/*
 * Draws the 6x6 grid of warning and attack tiles and works out, once per frame, which cells are
 * under attack, which carry a cut value and which attacks have a direction. Start builds one Image
 * per cell under effectRect. Each Update clears every tile and flag, then walks the registered
 * AttackPos objects, pushes the shared timer into each, and blends their current color onto the
 * cells they report. InstantiateAP creates and wires new AttackPos objects, and RemoveAttackPos
 * drops and destroys them. Bomb actors in bombList darken their whole row and column.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class AttackManager : MonoBehaviour {

    public GameObject gameManager;
    List<AttackPos> attackPosList = new List<AttackPos>();
    /// <summary>
    /// One flag per cell, indexed (x-1)+(y-1)*6 with x and y from 1 to 6, so cell (3,2) maps to
    /// 2+6=8; rebuilt from scratch every Update.
    /// </summary>
    bool[] attackingFlag = new bool[6*6];
    List<Actor> bombList;
    public RectTransform effectRect;
    public GameObject effect;
    public List<GameObject> attackPosPrefavs;
    /// <summary>
    /// Each entry holds an attack cell's x and y, with the attack's DIR cast to float in z; the
    /// list is replaced, not cleared, every Update.
    /// </summary>
    List<Vector3> attackingDir = new List<Vector3>();
    float timer;
    // Use this for initialization
    void Awake() {


    }
    void Start () {
        // Cell i sits at column i%6+1 and row i/6+1, so i=7 becomes (2,2); the same index formula
        // is used everywhere below to find a cell's tile.
        for (int i = 0; i < 36; i++)
        {
            GameObject t = Instantiate(tile);
            t.transform.SetParent(effectRect.transform);
            t.GetComponent<RectTransform>().anchoredPosition3D = ConvertPosition(new Vector2(Mathf.Floor(i % 6) + 1, Mathf.Floor(i / 6) + 1));
            t.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            tiles[i] = t.GetComponent<Image>();
        }
    }

    // Update is called once per frame
    void Update () {
        // Tiles start each frame fully transparent so overlayColor only blends this frame's
        // attacks.
        for (int i = 0; i < 36; i++)
        {
            tiles[i].color = new Color(0, 0, 0, 0);
        }
        for (int i = 0; i < attackingFlag.Length; i++)
        {
            attackingFlag[i] = false;
            cutFlg[i] = 0;
        }
        // A new list is made rather than cleared, so a list a caller got earlier from
        // GetAttackingDir keeps the previous frame's entries.
        attackingDir = new List<Vector3>();
        foreach(AttackPos ap in attackPosList) {
            List<Vector2> warningPos = new List<Vector2>();
            // This is whatever color the AttackPos last stored in SetTileColor, chosen by its
            // status.
            var color = ap.GetColor();
            ap.SetTimer(timer);
            warningPos = ap.GetWarningPos();
            foreach(Vector2 pos in warningPos) {
                // Cells outside 1..6 on either axis are skipped. Warning cells are painted only
                // when getOveFlg is set for a non-SAGE enemy, or always on the TutorialC level.
                if((int)((pos.x - 1) + (pos.y - 1) * 6) >= 0 && (int)((pos.x - 1) + (pos.y - 1) * 6) < 36 && pos.x >= 1 && pos.x <= 6 && pos.y >= 1 && pos.y <= 6) {
                    if ((SystemManagerSingleton.getOveFlg && ap.GetEnemyType() != ACTORTYPE.SAGE) || Application.loadedLevelName == "TutorialC")
                    {
                        overlayColor(tiles[(int)((pos.x - 1) + (pos.y - 1) * 6)], color);
                    }
                }
            }
            List<Vector2> attackPos = new List<Vector2>();
            attackPos = ap.GetAttackPos();
            foreach (Vector2 pos in attackPos)
            {
                if (pos.x >= 1 && pos.x <= 6 && pos.y >= 1 && pos.y <= 6)
                {
                    attackingFlag[(int)(pos.x - 1) + (int)(pos.y - 1) * 6] = true;
                    // Attack cells are painted for stage 0, id 0 in easy, non-hard play, and
                    // separately whenever isAtkTileOn is set.
                    if (SystemManagerSingleton.stageNo == 0 && SystemManagerSingleton.stageId==0 && !SystemManagerSingleton.hardFlg && (int)(SystemManagerSingleton.gameMode) == (int)GAMEMODE.EASY)
                    {
                        overlayColor(tiles[(int)((pos.x - 1) + (pos.y - 1) * 6)], color);
                    }
                    if (isAtkTileOn)
                    {
                        overlayColor(tiles[(int)((pos.x - 1) + (pos.y - 1) * 6)], color);
                    }
                }
                // The direction entry is added for every attack position the attack reports,
                // including ones outside the grid, whenever the attack has a direction.
                if ((int)ap.GetAttackDir() != (int)DIR.NONE)
                {
                    attackingDir.Add(new Vector4(pos.x, pos.y, (int)ap.GetAttackDir()));
                }
            }
            List<Vector3> cutPos = new List<Vector3>();
            cutPos = ap.GetCutPos();
            foreach(Vector3 pos in cutPos) {
                if(pos.x >= 1 && pos.x <= 6 && pos.y >= 1 && pos.y <= 6) {
                    // A later AttackPos overwrites an earlier one's cut value in the same cell; z
                    // is truncated to int.
                    cutFlg[(int)(pos.x - 1) + (int)(pos.y - 1) * 6] = (int)pos.z;
                }
            }
        }
        if(bombList != null) {
            foreach (Actor ac in bombList)
            {
                if (SystemManagerSingleton.getOveFlg)
                {
                    // The bomb's position is rounded to the nearest cell, e.g. (2.6, 4.4) becomes
                    // column 3, row 4.
                    Vector3 pos = ac.GetNowUvPos();
                    int x = (int)Mathf.Round(pos.x);
                    int y = (int)Mathf.Round(pos.y);
                    if (x >= 1 && x <= 6 && y >= 1 && y <= 6)
                    {
                        // Each pass darkens one cell of the bomb's column and one of its row, so
                        // the bomb's own cell is blended twice and ends darker.
                        for (int i = 1; i <= 6; i++)
                        {
                            overlayColor(tiles[x - 1 + (i - 1) * 6], new Color(0f, 0f, 0f, 0.5f));
                            overlayColor(tiles[i - 1 + (y - 1) * 6], new Color(0f, 0f, 0f, 0.5f));
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns the live array, not a copy; its contents are reset at the start of the next Update.
    /// </summary>
    public bool[] GetAttackingFlag()
    {
        return attackingFlag;
    }
    int[] cutFlg = new int[6 * 6];
    public int[] GetCutFlg(){
        return cutFlg;
    }
    public void AddAttackPos(AttackPos ap)
    {
        attackPosList.Add(ap);
    }
    public List<AttackPos> GetAttackPosList() {
        return attackPosList;
    }
    public List<Vector3> GetAttackingDir() {
        return attackingDir;
    }
    /// <summary>
    /// Removes the first matching entry and destroys the AttackPos's GameObject.
    /// </summary>
    public void RemoveAttackPos(AttackPos ap)
    {
        attackPosList.Remove(ap);
        Destroy(ap.gameObject);
    }
    public void SetTimer(float timer) {
        this.timer = timer;
    }
    /// <summary>
    /// The prefab is picked by (int)aType-2, so attackPosPrefavs must be ordered to match ACTORTYPE
    /// from its third value on. Charge duration is waitDuration plus flashDuration, and the new
    /// object takes the current timer and the player's destination cell. PALADIN gets a second,
    /// reversed copy at the same cell, which is not given the player cell.
    /// </summary>
    public void InstantiateAP(ACTORTYPE aType, DIR dir, int uv, int waitDuration, int flashDuration, List<GimickBase> gimickList) {
        attackPosList.Add(Instantiate(attackPosPrefavs[(int)aType-2]).GetComponent<AttackPos>());
        attackPosList[attackPosList.Count - 1].transform.SetParent(effect.transform);
        attackPosList[attackPosList.Count - 1].SetEffect(effectRect);
        attackPosList[attackPosList.Count - 1].SetAttackManager(this);
        attackPosList[attackPosList.Count - 1].SetUVPos(uv, dir);
        attackPosList[attackPosList.Count - 1].SetChargeDuration(waitDuration + flashDuration);
        attackPosList[attackPosList.Count - 1].SetTimer(timer);
        attackPosList[attackPosList.Count - 1].SetReverse(false);
        attackPosList[attackPosList.Count - 1].SetGimickList(gimickList);
        attackPosList[attackPosList.Count - 1].SetPlayerUV(player.GetDestUvPos());
        if (aType == ACTORTYPE.PALADIN) {
            attackPosList.Add(Instantiate(attackPosPrefavs[(int)aType - 2]).GetComponent<AttackPos>());
            attackPosList[attackPosList.Count - 1].transform.SetParent(effect.transform);
            attackPosList[attackPosList.Count - 1].SetEffect(effectRect);
            attackPosList[attackPosList.Count - 1].SetAttackManager(this);
            attackPosList[attackPosList.Count - 1].SetUVPos(uv, dir);
            attackPosList[attackPosList.Count - 1].SetChargeDuration(waitDuration + flashDuration);
            attackPosList[attackPosList.Count - 1].SetTimer(timer);
            attackPosList[attackPosList.Count - 1].SetReverse(true);
            attackPosList[attackPosList.Count - 1].SetGimickList(gimickList);
        }
    }
    /// <summary>
    /// Same setup for an attack anchored at an x,y cell instead of a single uv index; no player
    /// cell is passed.
    /// </summary>
    public void InstantiateAP(ACTORTYPE aType, DIR dir, Vector2 nowUV, int waitDuration, int flashDuration, List<GimickBase> gimickList)
    {
        attackPosList.Add(Instantiate(attackPosPrefavs[(int)aType - 2]).GetComponent<AttackPos>());
        attackPosList[attackPosList.Count - 1].transform.SetParent(effect.transform);
        attackPosList[attackPosList.Count - 1].SetEffect(effectRect);
        attackPosList[attackPosList.Count - 1].SetAttackManager(this);
        attackPosList[attackPosList.Count - 1].SetUVPos((int)nowUV.x, (int)nowUV.y, dir);
        attackPosList[attackPosList.Count - 1].SetChargeDuration(waitDuration + flashDuration);
        attackPosList[attackPosList.Count - 1].SetTimer(timer);
        attackPosList[attackPosList.Count - 1].SetReverse(false);
        attackPosList[attackPosList.Count - 1].SetGimickList(gimickList);
    }

    /// <summary>
    /// Maps a 1-based cell to its center, measured from the middle of effectRect. For a width of
    /// 600, column 1 gives 600*0.5/6-300=-250 and column 6 gives 550-300=250.
    /// </summary>
    protected Vector2 ConvertPosition(Vector2 uvPos) {
        return new Vector2(effectRect.sizeDelta.x * ((uvPos.x-0.5f) / 6) - effectRect.sizeDelta.x / 2, effectRect.sizeDelta.y * ((uvPos.y - 0.5f) / 6) - effectRect.sizeDelta.y / 2);
    }

    public GameObject tile;
    public A_Player player;
    Image[] tiles = new Image[36];
    bool isAtkTileOn;
    /// <summary>
    /// Blends src over the tile's current color with the standard over operator. Over a transparent
    /// tile, (1,0,0,0.5) yields red at alpha 0.5. Black at 0.5 on top of that gives alpha
    /// 0.5+0.5*0.5=0.75 and red (1*0.5*0.5)/0.75≈0.33.
    /// </summary>
    void overlayColor(Image tile, Color src)
    {
        Color dst = new Color(tile.color.r, tile.color.g, tile.color.b, tile.color.a);
        Color ret = new Color(0, 0, 0, 0);
        ret.a = src.a + dst.a * (1 - src.a);
        ret.r = (src.r * src.a + dst.r * dst.a * (1 - src.a)) / ret.a;
        ret.g = (src.g * src.a + dst.g * dst.a * (1 - src.a)) / ret.a;
        ret.b = (src.b * src.a + dst.b * dst.a * (1 - src.a)) / ret.a;
        // When both colors are transparent the divisions above are by zero, so the result is
        // replaced with transparent.
        if (ret.a < Mathf.Epsilon)
        {
            ret = new Color(0, 0, 0, 0);
        }

        tile.color = ret;
    }
    /// <summary>
    /// Stores the caller's list reference, so later changes to that list show up in the next
    /// Update.
    /// </summary>
    public void SetBombList(List<Actor> list) {
        bombList = list;
    }
}
