/*
 * Shows a list of characters one at a time: each one's sprite, name, element icon, HP, attack and
 * rarity stars, switched by a per-frame counter. SetDefault builds the list from a comma-separated
 * ID string through TableCharacterParameter and restarts the cycle. Update raises EffectTime once
 * per frame and, every DISP_INTERVAL frames, moves DispIndex on and redraws through ChangeChara.
 * SetDispAlpha then reads the same counter, so the scale-in and the fades stay in step with each
 * switch. Enemy atlases loaded for the shown sprite are released on each switch and on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MenuCapsuleToysDispCharaManager : MonoBehaviour
{
    /// <summary>
    /// Holds the six table columns one entry needs; ChangeChara reads only these, never the table.
    /// </summary>
    private struct CharaDispParam
    {
        public string GraphicName;
        public string CharaName;
        public int HP;
        public int Atk;
        public int Element;
        public int RareRank;
    }

    /// <summary>
    /// All timings count frames, because EffectTime rises by one per Update. A cycle lasts 120
    /// frames, and the fade-out fills the last 15 (frames 105 to 119). The status block waits 25
    /// frames, then fades in over 15.
    /// </summary>
    private const int DISP_INTERVAL = 120;
    private const int DISP_ALPHA_INTERVAL = 15;
    private const int DISP_SIZE_INTERVAL = 7;
    private const int DISP_SIZE_ADD_INTERVAL = 10;
    private const int DISP_DELAY_STATUS = 25;

    /// <summary>
    /// Entries in display order. SetDefault and OnEnable reset DispIndex to 0, and SetDispIndex
    /// wraps it by the count, so it stays a valid index while the list is non-empty.
    /// </summary>
    private List<CharaDispParam> CharaParam = null;
    private int EffectTime = 0;

    private int DispIndex = 0;

    #region インスペクタ設定項目
    public UISprite DispCharaSprite;
    public UISprite DispElement;
    public UILabel DispCharaName;
    public UILabel DispHPTitle;
    public UILabel DispAtkTitle;
    public UILabel DispHP;
    public UILabel DispAtk;
    public UISprite[] DispStar;
    public UISprite DispBase;
    public GameObject StatusObjects;
    #endregion

    // Use this for initialization
    void Awake()
    {
        // The list must exist before SetDefault clears it. An empty string parses to no IDs, so
        // the sprite and status start hidden.
        this.CharaParam = new List<CharaDispParam>();

        this.SetDefault(string.Empty);

        this.DispHPTitle.text = Localization.Localize("MonsterDetailInfo_Hp");
        this.DispAtkTitle.text = Localization.Localize("MonsterDetailInfo_Atk");
    }

    // Update is called once per frame
    void Update()
    {
        // Incrementing before the test means SetDispAlpha sees 1 to 119 during a cycle. It sees 0
        // only on the frame the character changes, and SetAlphaChara draws that frame at scale 0.
        this.EffectTime++;
        if (this.EffectTime >= DISP_INTERVAL)
        {
            this.EffectTime = 0;

            // The index moves first so that ChangeChara draws the new entry.
            this.SetDispIndex();

            this.ChangeChara();
        }

        this.SetDispAlpha();
    }

    void OnEnable()
    {
        // Restarts from the first entry on each enable. The next Update raises EffectTime to 1, so
        // the scale-in plays from its start.
        this.DispIndex = 0;
        this.EffectTime = 0;

        this.ShuffleDispCharacter();
        this.ChangeChara();
    }

    void OnDisable()
    {
        // The atlas singleton is checked for null before the enemy atlases are released.
        if (FieldAndBattle.AtlasData.Single != null)
        {
            FieldAndBattle.AtlasData.Single.UnLoadAllEnemy();
        }
    }

    /// <summary>
    /// Split on an empty string yields one empty piece, and TryParse rejects it and any other
    /// non-numeric piece. For example "101,abc,102" gives two entries. Duplicate IDs give duplicate
    /// entries. Both indexes are reset before the new list is shown.
    /// </summary>
    public void SetDefault(string newStr)
    {
        this.DispIndex = 0;
        this.EffectTime = 0;

        // The character table is generated on first use if it does not exist yet.
        if (TableCharacterParameter.single == null)
        {
            TableGenerator.single.GenerateTable<TableCharacterParameter>();
        }

        this.CharaParam.Clear();

        string[] idStr = newStr.Split(',');
        bool isValid = false;
        for (int i = 0; i < idStr.Length; i++)
        {
            int id = 0;
            if (int.TryParse(idStr[i], out id) == true)
            {
                var data = new CharaDispParam();

                string graphicName = TableCharacterParameter.single.GetStringValue("GraphicName", id, ref isValid);
                string charaName = TableCharacterParameter.single.GetStringValue("Name", id, ref isValid);
                int hp = TableCharacterParameter.single.GetIntValue("FinishHP", id, ref isValid);
                int atk = TableCharacterParameter.single.GetIntValue("FinishAtk", id, ref isValid);
                int element = TableCharacterParameter.single.GetIntValue("Type", id, ref isValid);
                int rareRank = TableCharacterParameter.single.GetIntValue("Rarity", id, ref isValid);

                data.GraphicName = graphicName;
                data.CharaName = charaName;
                data.HP = hp;
                data.Atk = atk;
                data.Element = element;
                data.RareRank = rareRank;

                this.CharaParam.Add(data);
            }
        }

        this.ShuffleDispCharacter();
        this.ChangeChara();
    }

    private void ChangeChara()
    {
        if (this.CharaParam.Count > 0)
        {
            // Both objects are re-enabled because the empty-list branch below hides them.
            this.DispCharaSprite.gameObject.SetActive(true);
            this.StatusObjects.SetActive(true);

            string name = this.CharaParam[this.DispIndex].GraphicName;
            // The atlas is looked up by graphic name. The sprite is then sized to that atlas
            // sprite's own width and height.
            this.DispCharaSprite.atlas = FieldAndBattle.AtlasData.Single.GetEnemyAtlas(name);
            this.DispCharaSprite.spriteName = name;

            int width = this.DispCharaSprite.atlas.GetSprite(name).width;
            int height = this.DispCharaSprite.atlas.GetSprite(name).height;

            this.DispCharaSprite.width = width;
            this.DispCharaSprite.height = height;

            this.DispCharaName.text = this.CharaParam[this.DispIndex].CharaName;
            // The icon name is built by appending the element number; Element 2 gives
            // "iconzokusei_m_2".
            this.DispElement.spriteName = "iconzokusei_m_" + this.CharaParam[this.DispIndex].Element;
            this.DispHP.text = this.CharaParam[this.DispIndex].HP.ToString();
            this.DispAtk.text = this.CharaParam[this.DispIndex].Atk.ToString();

            // Seven stars are driven, so DispStar needs at least seven elements. The test is >= i
            // from i = 0, so RareRank 3 lights stars 0 to 3 (four stars) and a negative rank
            // lights none.
            for (int i = 0; i < 7; i++)
            {
                if (this.CharaParam[this.DispIndex].RareRank >= i)
                {
                   this.DispStar[i].gameObject.SetActive(true);
                }
                else
                {
                    this.DispStar[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            this.DispCharaSprite.gameObject.SetActive(false);
            this.StatusObjects.SetActive(false);
        }
    }

    private void ShuffleDispCharacter()
    {
    }

    private void SetDispIndex()
    {
        // Atlases are unloaded before the move so ChangeChara loads only the next one. With three
        // entries, index 2 becomes 3 and then wraps to 0. An empty list changes nothing.
        int count = this.CharaParam.Count;
        if (count > 0)
        {
            FieldAndBattle.AtlasData.Single.UnLoadAllEnemy();
            this.DispIndex ++;
            this.DispIndex %= count;
        }
    }

    private void SetDispAlpha()
    {
        this.SetAlphaChara();
        this.SetAlphaStatus();
    }

    private void SetAlphaStatus()
    {
        // Status alpha over one cycle: 0 for frames 0 to 24, then a quarter sine over frames 25 to
        // 39 (frame 32 gives sin 48° ≈ 0.74). It stays 1 until frame 104, and the fade branch
        // takes frames 105 onward.
        float alpha = 1.0f;

        if (this.EffectTime < DISP_DELAY_STATUS)
        {
            alpha = 0f;
        }
        else if (this.EffectTime < (DISP_DELAY_STATUS + DISP_ALPHA_INTERVAL))
        {
            int time = (this.EffectTime - DISP_DELAY_STATUS);
            float status = Mathf.Sin((90f * (float)(time) / (float)DISP_ALPHA_INTERVAL) / 180f * Mathf.PI);
            alpha = status;
        }
        else if(this.EffectTime >= (DISP_INTERVAL - DISP_ALPHA_INTERVAL))
        {
            int time = this.EffectTime - (DISP_INTERVAL - DISP_ALPHA_INTERVAL);
            float a = Mathf.Sin(90f + 90f * ((float)(time) / (float)DISP_ALPHA_INTERVAL) / 180f * Mathf.PI);
            alpha = a;
        }

        this.DispElement.alpha = alpha;
        this.DispCharaName.alpha = alpha;
        this.DispHPTitle.alpha = alpha;
        this.DispAtkTitle.alpha = alpha;
        this.DispHP.alpha = alpha;
        this.DispAtk.alpha = alpha;
        this.DispBase.alpha = alpha;

        // Alpha is set on all seven stars, including those hidden by ChangeChara.
        for (int i = 0; i < 7; i++)
        {
            this.DispStar[i].alpha = alpha;
        }
    }

    private void SetAlphaChara()
    {
        // Sprite alpha is 1 except in the last 15 frames, which use the same fade expression as
        // the status block.
        float alpha = 1.0f;

        if (this.EffectTime >= (DISP_INTERVAL - DISP_ALPHA_INTERVAL))
        {
            int time = this.EffectTime - (DISP_INTERVAL - DISP_ALPHA_INTERVAL);
            float a = Mathf.Sin(90f + 90f * ((float)(time) / (float)DISP_ALPHA_INTERVAL) / 180f * Mathf.PI);
            alpha = a;
        }

        this.DispCharaSprite.alpha = alpha;

        // Scale is 0 on frame 0, then a quarter sine over frames 1 to 6, plus an overshoot of half
        // of 0.8 × sin(18t°) over frames 1 to 9. Frame 5: sin 64.3° ≈ 0.90 plus 0.5 × 0.8 × 1 =
        // 0.40, about 1.30. Frame 7: 1 + 0.5 × 0.8 × sin 126° ≈ 1.32. From frame 10 the scale is
        // exactly 1.
        float ratio = 1f;
        float ratioAdd = 0;
        if (this.EffectTime == 0)
        {
            ratio = 0f;
        }
        else if (this.EffectTime < DISP_SIZE_INTERVAL)
        {
            int time = this.EffectTime;
            float size = Mathf.Sin((90f * (float)time / (float)DISP_SIZE_INTERVAL) / 180f * Mathf.PI);
            ratio = size;
        }

        if (this.EffectTime == 0)
        {
            ratioAdd = 0;
        }
        else if (this.EffectTime < DISP_SIZE_ADD_INTERVAL)
        {
            int time = this.EffectTime;
            float sizeAdd = (Mathf.Sin((180f * (float)time / (float)DISP_SIZE_ADD_INTERVAL) / 180f * Mathf.PI)) * 0.8f;
            ratioAdd = sizeAdd;
        }

        ratio += ratioAdd * 0.5f;

        // Only x and y animate; z stays 1.
        this.DispCharaSprite.transform.localScale = new Vector3(ratio, ratio, 1f);
    }
}
