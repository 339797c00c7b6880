/*
 * Shows a stack of up to eleven queued skill blocks, 22 units apart, with newly changed blocks
 * dropping in from above. AddInfo inserts an entry into NowSkillBlockInfo at its ordered place,
 * UsedSkill removes slot 0, and ChangeSkillBlock redraws sprites from the data, so it must follow
 * AddInfo before changes show. SetDefault saves the current list into BeforeSkillBlockInfo before
 * clearing it, and AddInfo compares with that saved list so only slots whose element or target
 * changed replay the drop.
 */
using UnityEngine;
using FieldAndBattle;

public class SkillBlockObject : MonoBehaviour
{
    /// <summary>
    /// UseMember value marking an empty slot.
    /// </summary>
    const int NONE_MEMBER_SELECT = -1;
    const int ALL_ELEMENT = 6;
    const int SKILL_TARGET_ALL = 1;

    PositionData m_PositionData;

    /// <summary>
    /// Block i rests at (0, 22 * i), so slot 0 sits at y 0.
    /// </summary>
    GameObject[] SkillBlocks;
    UISprite[] SkillBlocksSprite;

    SkillBlockInfo[] BeforeSkillBlockInfo;
    SkillBlockInfo[] NowSkillBlockInfo;

    int BlockInfoNum;
    /// <summary>
    /// Frames left of each slot's drop animation, counting down from 6.
    /// </summary>
    int[] EffectTime;
    float EffectDistance;

    void Awake()
    {
        GameObject GameManagerChildObject = GameObject.Find("_PositionData");
        m_PositionData = GameManagerChildObject.GetComponent<PositionData>();

        BlockInfoNum = 11;

        SkillBlocks = new GameObject[BlockInfoNum];
        SkillBlocksSprite = new UISprite[BlockInfoNum];

        BeforeSkillBlockInfo = new SkillBlockInfo[BlockInfoNum];
        NowSkillBlockInfo = new SkillBlockInfo[BlockInfoNum];
        EffectTime = new int[BlockInfoNum];

        // How far above its resting place a block starts its drop: 370 plus PositionData's height
        // correction.
        EffectDistance = 370 + m_PositionData.DirrectionCorrectionHeight;

        GameObject SkillBlockObject = Resources.Load("Prefab/FieldAndBattle/EffectObject/BattleOnly/SkillBlockSprite") as GameObject;

        SkillBlocks = new GameObject[BlockInfoNum];

        for (int i = 0; i < BlockInfoNum; i++)
        {
            // Created unparented; SetDefault, reached through SetDefaultWithBofore below, attaches
            // them to this object.
            SkillBlocks[i] = Instantiate(SkillBlockObject) as GameObject;
            SkillBlocksSprite[i] = SkillBlocks[i].GetComponent<UISprite>();
            SkillBlocksSprite[i].depth = 5000;
            SkillBlocks[i].transform.localScale = Vector3.one;
            BeforeSkillBlockInfo[i] = new SkillBlockInfo();
            NowSkillBlockInfo[i] = new SkillBlockInfo();
            EffectTime[i] = 0;
        }
        SetDefaultWithBofore();
    }

    void Update()
    {
        for (int i = 0; i < BlockInfoNum; i++)
        {
            if (EffectTime[i] > 0)
            {
                EffectTime[i]--;
                if (EffectTime[i] == 0)
                    SkillBlocks[i].transform.localPosition = new Vector3(0, (0 + 22 * i));
                else
                {
                    // Offset sin(15 * EffectTime degrees) * EffectDistance: 0.97, 0.87, 0.71, 0.5
                    // and 0.26 of the distance for EffectTime 5 to 1, so the block speeds up as it
                    // lands.
                    float setY = Mathf.Sin((90 * (EffectTime[i] / 6.0f)) / 180 * Mathf.PI) * EffectDistance;
                    SkillBlocks[i].transform.localPosition = new Vector3(0, (0 + 22 * i) + setY);
                }
            }
        }
    }

    public void SetDefault()
    {
        for (int i = 0; i < BlockInfoNum; i++)
        {
            // The copy must happen before Now is cleared; AddInfo's comparison with Before keeps
            // unchanged slots from replaying the drop after a rebuild.
            BeforeSkillBlockInfo[i].SetCopySkillBlockInfo(NowSkillBlockInfo[i]);
            NowSkillBlockInfo[i].SetDefault();
        }

        for (int i = 0; i < BlockInfoNum; i++)
        {
            SkillBlocks[i].transform.parent = transform;
            SkillBlocks[i].transform.localPosition = new Vector3(0, (0 + 22 * i));
            SkillBlocks[i].SetActive(false);
        }
    }

    public void SetDefaultWithBofore()
    {
        SetDefault();

        // Also forgets the saved list, so blocks added afterwards are compared against defaults.
        for (int i = 0; i < BlockInfoNum; i++)
            BeforeSkillBlockInfo[i].SetDefault();
    }

    public void UsedSkill()
    {
        // Shifts every entry down one slot, dropping slot 0 and emptying slot 10, then redraws;
        // EffectTime values stay with their slots.
        for (int i = 0; i < BlockInfoNum; i++)
        {
            if (i < BlockInfoNum - 1)
            {
                NowSkillBlockInfo[i].SetCopySkillBlockInfo(NowSkillBlockInfo[i + 1]);
            }
            else
            {
                NowSkillBlockInfo[i].SetDefault();
            }
        }
        ChangeSkillBlock();
    }

    public void ChangeSkillBlock()
    {
        for (int i = 0; i < BlockInfoNum; i++)
        {
            if (NowSkillBlockInfo[i].UseMember != NONE_MEMBER_SELECT)
            {
                SkillBlocks[i].SetActive(true);
                // All-element entries share one sprite; others pick the all-target or
                // single-target sprite by element, e.g. element 2 with target 1 gives
                // "stock_all_2".
                if (NowSkillBlockInfo[i].Element == ALL_ELEMENT)
                {
                    SkillBlocksSprite[i].spriteName = "stock_6";
                }
                else if (NowSkillBlockInfo[i].Target == SKILL_TARGET_ALL)
                {
                    SkillBlocksSprite[i].spriteName = "stock_all_" + NowSkillBlockInfo[i].Element;
                }
                else
                {
                    SkillBlocksSprite[i].spriteName = "stock_single_" + NowSkillBlockInfo[i].Element;
                }
            }
            else
            {
                SkillBlocks[i].SetActive(false);
            }
        }
    }

    public void AddInfo(int newMemberIndex, int newElement, int newTarget, int newType, int newPosessID, int newNeedElementNum)
    {
        // Walking down from slot 10, it finds an empty slot above an occupied one and either
        // places the new entry there or moves the occupied entry up one and keeps walking, so
        // entries stay packed from slot 0 and ordered by the rules below. If every slot is full
        // nothing is stored.
        for (int i = BlockInfoNum - 1; i > 0; i--)
        {
            if (NowSkillBlockInfo[i].UseMember == NONE_MEMBER_SELECT)
            {
                if (NowSkillBlockInfo[i - 1].UseMember != NONE_MEMBER_SELECT)
                {
                    // The new entry goes after its lower neighbour when that neighbour is
                    // all-element, has a target at least as high, has a lower member index, or is
                    // the same member with a higher NeedElementNum or a PossessID at least as
                    // high.
                    if (NowSkillBlockInfo[i - 1].Element == ALL_ELEMENT)
                    {
                        NowSkillBlockInfo[i].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                        // The drop replays only if this slot held a different element or target
                        // before the last SetDefault.
                        if (newElement != BeforeSkillBlockInfo[i].Element || newTarget != BeforeSkillBlockInfo[i].Target)
                            EffectTime[i] = 6;

                        return;
                    }
                    else if (NowSkillBlockInfo[i - 1].Target >= newTarget)
                    {
                        NowSkillBlockInfo[i].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                        if (newElement != BeforeSkillBlockInfo[i].Element || newTarget != BeforeSkillBlockInfo[i].Target)
                            EffectTime[i] = 6;

                        return;
                    }
                    else if (NowSkillBlockInfo[i - 1].UseMember < newMemberIndex)
                    {
                        NowSkillBlockInfo[i].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                        if (newElement != BeforeSkillBlockInfo[i].Element || newTarget != BeforeSkillBlockInfo[i].Target)
                            EffectTime[i] = 6;

                        return;
                    }
                    else if (NowSkillBlockInfo[i - 1].UseMember == newMemberIndex)
                    {
                        if (NowSkillBlockInfo[i - 1].NeedElementNum > newNeedElementNum)
                        {
                            NowSkillBlockInfo[i].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                            if (newElement != BeforeSkillBlockInfo[i].Element || newTarget != BeforeSkillBlockInfo[i].Target)
                                EffectTime[i] = 6;

                            return;
                        }
                        else if (NowSkillBlockInfo[i - 1].PossessID >= newPosessID)
                        {
                            NowSkillBlockInfo[i].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                            if (newElement != BeforeSkillBlockInfo[i].Element || newTarget != BeforeSkillBlockInfo[i].Target)
                                EffectTime[i] = 6;

                            return;
                        }
                    }
                    // Otherwise the neighbour moves up into slot i and snaps to its resting place
                    // with no drop, and the walk continues one slot lower to compare the new entry
                    // with the next neighbour.
                    NowSkillBlockInfo[i].SetCopySkillBlockInfo(NowSkillBlockInfo[i - 1]);
                    EffectTime[i] = EffectTime[i - 1];

                    NowSkillBlockInfo[i - 1].SetDefault();
                    EffectTime[i] = 0;

                    SkillBlocks[i].transform.localPosition = new Vector3(0, (0 + 22 * i));
                }
                else if ((i - 1) == 0)
                {
                    // Reached when slots 1 and 0 are both empty, which with packed entries means
                    // the list is empty, as on the first AddInfo after SetDefault; the entry
                    // becomes slot 0.
                    NowSkillBlockInfo[i - 1].SetParam(newMemberIndex, newElement, newTarget, newType, newPosessID, newNeedElementNum);
                    if (newElement != BeforeSkillBlockInfo[i - 1].Element || newTarget != BeforeSkillBlockInfo[i - 1].Target)
                        EffectTime[i - 1] = 6;

                    return;
                }
            }
        }
    }
}
