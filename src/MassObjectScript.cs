/*
 * Drives one board square: SetParameter picks its danger, frame and icon sprites from a Mass
 * record, OpenMass flips it face up over 15 frames, and UseMass runs 20 frames that end by
 * switching the icon to its "_glay" variant, spawning a GetPanelItemEffect pickup for gold, HP and
 * SP squares. EffectUpdate runs every frame, counting EffectTime down for whichever animation
 * EffectType names, and separately steps a lock animation whose two halves wipe in or out by
 * LockEffectDirection. A square opened with Continuously set to 1 goes straight into UseMass when
 * the flip ends.
 */
using UnityEngine;
using FieldAndBattle;

public class MassObjectScript : MonoBehaviour
{
    GameObject DangerSpriteObject;
    GameObject CloseSpriteObject;
    GameObject TypeSpriteObject;
    GameObject MassFrameSpriteObject;
    GameObject MassBaseSpriteObject;

    GameObject MassOpenParticleObject;
    ParticleSystem MassOpenParticleSystemScript;
    /// <summary>
    /// Particle prefab passed on to each pickup effect this square spawns.
    /// </summary>
    GameObject GetItemParticlePrefab;

    /// <summary>
    /// Atlas the type icon had when loaded; SetParameter restores it because enemy squares swap in
    /// an enemy icon atlas and a square can be set up again with another Mass.
    /// </summary>
    UIAtlas TypeSpritePastAtlas;
    UISprite LockRightSprite;
    UISprite LockLeftSprite;

    [HideInInspector]
    public int EffectTime;
    /// <summary>
    /// 0 for the open flip, 1 for the use animation, -1 before either has started.
    /// </summary>
    int EffectType = -1;

    int MassType;
    int MassTypeLevel;
    int Value;
    int ContinuouslyUse;

    /// <summary>
    /// 1 steps LockEffectTime up towards 16 (locking), 0 steps it down towards 0; starting at 1
    /// means a new square plays the lock wipe unless SetParameter sets 0 first.
    /// </summary>
    int LockEffectDirection = 1;
    int LockEffectTime;
    const int LOCK_EFFECT_TIME_MAX = 16;

    const int MASS_TYPE_ITEM_GOLD = 1;
    const int MASS_TYPE_ITEM_HPHEAL = 2;
    const int MASS_TYPE_ITEM_SPHEAL = 3;
    const int MASS_TYPE_ENEMY_RANDOM = 4;
    const int MASS_TYPE_DROP_ENEMY = 5;
    const int MASS_TYPE_ITEM_KEY = 6;

    LoadedData m_LoadedData;

    GameObject GetItemPrefab;

    void Awake()
    {
        m_LoadedData = GameObject.Find("_LoadedData").GetComponent<LoadedData>();
        DangerSpriteObject = transform.FindChild("DangerSprite").gameObject;
        CloseSpriteObject = transform.FindChild("CloseSprite").gameObject;
        TypeSpriteObject = transform.FindChild("TypeSprite").gameObject;
        LockRightSprite = transform.FindChild("LockRightSprite").gameObject.GetComponent<UISprite>();
        LockLeftSprite = transform.FindChild("LockLeftSprite").gameObject.GetComponent<UISprite>();

        LockRightSprite.depth = 3001;
        LockLeftSprite.depth = 3002;

        MassFrameSpriteObject = transform.FindChild("MassFrameSprite").gameObject;
        MassBaseSpriteObject = transform.FindChild("BaseSprite").gameObject;

        EffectTime = 0;

        // Read before any SetParameter call can replace the atlas.
        TypeSpritePastAtlas = TypeSpriteObject.GetComponent<UISprite>().atlas;

        GetItemPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/GetPanelItemEffect") as GameObject;
    }

    void Update()
    {
        EffectUpdate();
    }

    void EffectUpdate()
    {
        if (EffectTime > 0)
        {
            EffectTime--;
            if (EffectTime == 0)
            {
                // Last animation frame: every rotated part is squared back to zero, keeping the
                // lock sprites' z spin.
                DangerSpriteObject.transform.localEulerAngles = Vector3.zero;
                CloseSpriteObject.transform.localEulerAngles = Vector3.zero;
                MassBaseSpriteObject.transform.localEulerAngles = Vector3.zero;
                TypeSpriteObject.transform.localEulerAngles = Vector3.zero;

                LockLeftSprite.transform.localEulerAngles = new Vector3(0, 0, LockLeftSprite.transform.localEulerAngles.z);
                LockRightSprite.transform.localEulerAngles = new Vector3(0, 0, LockRightSprite.transform.localEulerAngles.z);
                MassFrameSpriteObject.transform.localEulerAngles = Vector3.zero;

                if (EffectType == 0)
                {
                    // Chaining here starts the 20-frame use animation at once and, for gold, HP
                    // and SP, spawns the pickup.
                    if (ContinuouslyUse == 1)
                        UseMass();

                    // Gold squares also spawn a pickup as soon as the flip ends.
                    if (MassType == MASS_TYPE_ITEM_GOLD)
                    {
                        SummonGetEffect();
                    }
                }
                else if (EffectType == 1)
                {
                    // When the use animation ends the icon switches to its "_glay" sprite; enemy
                    // icons keep theirs.
                    if (MassType != MASS_TYPE_ENEMY_RANDOM)
                    {
                        string Name = TypeSpriteObject.GetComponent<UISprite>().spriteName;
                        TypeSpriteObject.GetComponent<UISprite>().spriteName = Name + "_glay";
                    }
                }
            }
            else
            {
                if (EffectType == 0)
                {
                    // The angle runs 12, 24 ... up to 168 degrees as EffectTime counts 14 down to
                    // 1.
                    float angle = ((15 - EffectTime) / 15f) * 180;

                    // Past 90 degrees the cover is edge-on, so cover and danger sprites are hidden
                    // and the face appears, turned by angle - 180 (from -84 back to -12) so it
                    // ends square to the viewer; EffectTime 7 gives 96, i.e. -84.
                    if (angle >= 90f)
                    {
                        angle -= 180f;
                        DangerSpriteObject.SetActive(false);
                        CloseSpriteObject.SetActive(false);
                        MassBaseSpriteObject.SetActive(true);
                        DangerSpriteObject.transform.localEulerAngles = Vector3.zero;
                        CloseSpriteObject.transform.localEulerAngles = Vector3.zero;
                        MassBaseSpriteObject.transform.localEulerAngles = new Vector3(0, angle, 0);

                        // During the flip, type 0 shows neither icon nor frame, and enemy squares
                        // show only the icon.
                        if (MassType != 0)
                        {
                            if (MassType != MASS_TYPE_ENEMY_RANDOM)
                            {
                                MassFrameSpriteObject.SetActive(true);
                                MassFrameSpriteObject.transform.localEulerAngles = new Vector3(0, angle, 0);
                            }

                            TypeSpriteObject.SetActive(true);
                            TypeSpriteObject.transform.localEulerAngles = new Vector3(0, angle, 0);
                        }
                    }
                    else
                    {
                        DangerSpriteObject.transform.localEulerAngles = new Vector3(0, angle, 0);
                        CloseSpriteObject.transform.localEulerAngles = new Vector3(0, angle, 0);
                    }

                    LockRightSprite.transform.localEulerAngles = new Vector3(0, angle, LockRightSprite.transform.localEulerAngles.z);
                    LockLeftSprite.transform.localEulerAngles = new Vector3(0, angle, LockLeftSprite.transform.localEulerAngles.z);

                    // The open particle turns on in the last three frames of the flip.
                    if (EffectTime <= 3 && MassOpenParticleObject != null)
                    {
                        MassOpenParticleObject.SetActive(true);
                    }
                }
            }
        }

        // Hides the particle object once its system has stopped playing.
        if (MassOpenParticleSystemScript != null && MassOpenParticleSystemScript.isPlaying == false)
        {
            MassOpenParticleObject.SetActive(false);
        }

        // LockEffectTime moves one step per frame within 0 to 16 toward the end chosen by
        // LockEffectDirection and rests at that end.
        if (0 < LockEffectTime && LockEffectTime < LOCK_EFFECT_TIME_MAX)
        {
            if (LockEffectDirection == 1)
                LockEffectTime++;
            else
                LockEffectTime--;
        }
        else if (LockEffectTime == 0)
        {
            if (LockEffectDirection == 1)
                LockEffectTime++;
        }
        else if (LockEffectTime == LOCK_EFFECT_TIME_MAX)
        {
            if (LockEffectDirection == 0)
                LockEffectTime--;
        }

        // The left lock fills over 0 to 8 and the right over 8 to 16, so locking wipes left then
        // right and unlocking reverses it. At 12 the left is full and the right is (12 - 8) / 8 =
        // 0.5.
        if (LockEffectTime < 8)
        {
            LockRightSprite.fillAmount = 0;
            LockRightSprite.gameObject.SetActive(false);
        }
        else
        {
            LockRightSprite.gameObject.SetActive(true);
            if (LockEffectTime >= LOCK_EFFECT_TIME_MAX)
            {
                LockRightSprite.fillAmount = 1;
            }
            else
            {
                LockRightSprite.fillAmount = (LockEffectTime - 8) / 8f;
            }
        }

        if (LockEffectTime <= 0)
        {
            LockLeftSprite.fillAmount = 0;
            LockLeftSprite.gameObject.SetActive(false);
        }
        else
        {
            LockLeftSprite.gameObject.SetActive(true);
            if (LockEffectTime > 8)
            {
                LockLeftSprite.fillAmount = 1;
            }
            else
            {
                LockLeftSprite.fillAmount = LockEffectTime / 8f;
            }
        }
    }

    /// <summary>
    /// Can be called again on the same square: the previous open particle is destroyed before a new
    /// one is made.
    /// </summary>
    public void SetParameter(Mass newMass, GameObject MassOpenParticlePrefab, GameObject selfGetItemParticlePrefab)
    {
        if (MassOpenParticleObject != null)
        {
            Destroy(MassOpenParticleObject);
        }

        if (MassOpenParticlePrefab != null)
        {
            MassOpenParticleObject = Instantiate(MassOpenParticlePrefab) as GameObject;
            MassOpenParticleObject.transform.parent = transform;
            // Same (47, -47) offset that SummonGetEffect uses for the pickup.
            MassOpenParticleObject.transform.localPosition = new Vector3(47, -47, -1);
            MassOpenParticleObject.SetActive(false);

            MassOpenParticleSystemScript = MassOpenParticleObject.GetComponent<ParticleSystem>();
        }

        GetItemParticlePrefab = selfGetItemParticlePrefab;

        // Every listed danger level leaves the danger sprite hidden; levels 1 and 2 still set
        // which risk sprite it holds.
        switch (newMass.m_Danger)
        {
            case 0:
                DangerSpriteObject.SetActive(false);

                break;

            case 1:
                DangerSpriteObject.SetActive(false);
                DangerSpriteObject.GetComponent<UISprite>().spriteName = "risk_lv1";

                break;

            case 2:
                DangerSpriteObject.SetActive(false);
                DangerSpriteObject.GetComponent<UISprite>().spriteName = "risk_lv2";

                break;
        }

        MassType = newMass.m_Type;
        Value = newMass.m_Value;

        UISprite MassTypeSprite = TypeSpriteObject.GetComponent<UISprite>();

        switch (MassType)
        {
            case MASS_TYPE_ITEM_GOLD:
                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "gold_frame";

                // Gold icons follow danger: levels 0, 1 and 2 pick coin_lv1, coin_lv2 and
                // coin_lv3.
                switch (newMass.m_Danger)
                {
                    case 0:
                        MassTypeSprite.spriteName = "coin_lv1";
                        break;

                    case 1:
                        MassTypeSprite.spriteName = "coin_lv2";
                        break;

                    case 2:
                        MassTypeSprite.spriteName = "coin_lv3";
                        break;
                }

                break;

            case MASS_TYPE_ITEM_HPHEAL:

                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "silver_frame";
                MassTypeSprite.spriteName = "hp_recovery";

                break;

            case MASS_TYPE_ITEM_SPHEAL:

                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "silver_frame";
                MassTypeSprite.spriteName = "sp_recovery";

                break;

            case MASS_TYPE_ENEMY_RANDOM:

                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "enemy_frame";

                UISprite enemyIconSprite = TypeSpriteObject.GetComponent<UISprite>();
                // For enemy squares m_Value is the key into LoadedData's enemy groups, and
                // DispIcon names both the atlas and the sprite.
                string enemyGroupDispIcon = m_LoadedData.GetEnemyGroup(newMass.m_Value).DispIcon;

                enemyIconSprite.atlas = AtlasData.Single.GetEnemyIconAtlas(enemyGroupDispIcon);
                enemyIconSprite.spriteName = enemyGroupDispIcon;
                break;

            case MASS_TYPE_ITEM_KEY:

                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "gold_frame";
                MassTypeSprite.spriteName = "key";
                break;

            case MASS_TYPE_DROP_ENEMY:

                MassFrameSpriteObject.GetComponent<UISprite>().spriteName = "gold_frame";
                // For drop squares m_Value is looked up as a drop enemy, and its RareRank picks
                // the egg sprite.
                CharacterData characterData = m_LoadedData.GetDropEnemy(newMass.m_Value);
                MassTypeSprite.spriteName = "egg_panel_lv" + CalcClass.GetEggGraphicNumber(characterData.RareRank);
                break;
        }

        // Restores the original atlas for every non-enemy type, undoing an enemy atlas left from
        // an earlier setup.
        if(newMass.m_Type != MASS_TYPE_ENEMY_RANDOM)
            MassTypeSprite.atlas = TypeSpritePastAtlas;

        // m_Opened 2 shows the closed cover; any other value shows the face with icon and frame.
        if (newMass.m_Opened == 2)
        {
            CloseSpriteObject.SetActive(true);
            MassBaseSpriteObject.SetActive(false);
            TypeSpriteObject.SetActive(false);
            MassFrameSpriteObject.SetActive(false);
        }
        else
        {
            CloseSpriteObject.SetActive(false);
            MassBaseSpriteObject.SetActive(true);
            TypeSpriteObject.SetActive(true);
            MassFrameSpriteObject.SetActive(true);
        }

        // Only lock counts 0 and 1 set a direction; other values keep the current lock state.
        if (newMass.m_LockCount == 0)
        {
            LockEffectDirection = 0;
        }
        else if (newMass.m_LockCount == 1)
        {
            LockEffectDirection = 1;
        }
    }

    /// <summary>
    /// Starts the 15-frame flip; pass 1 to go on into UseMass when it ends.
    /// </summary>
    public void OpenMass(int Continuously)
    {
        EffectType = 0;
        EffectTime = 15;
        ContinuouslyUse = Continuously;
    }

    /// <summary>
    /// Sets EffectTime to 20, replacing any flip still in progress.
    /// </summary>
    public void UseMass()
    {
        EffectType = 1;
        EffectTime = 20;
        if (MassType == MASS_TYPE_ITEM_HPHEAL ||
           MassType == MASS_TYPE_ITEM_SPHEAL ||
           MassType == MASS_TYPE_ITEM_GOLD)
        {
            SummonGetEffect();
        }
    }

    void SummonGetEffect()
    {
        // Parented under the scene object named "AllObject" rather than this square, so it is not
        // moved or destroyed with the square.
        GameObject getItemObject = Instantiate(GetItemPrefab) as GameObject;
        getItemObject.transform.parent = GameObject.Find("AllObject").transform;
        getItemObject.transform.localScale = Vector3.one;
        // This square's local position is used as the pickup's local position under AllObject,
        // offset by (47, -47).
        getItemObject.transform.localPosition = new Vector3(transform.localPosition.x + 47, transform.localPosition.y - 47, transform.localPosition.z);

        GetPanelItemEffectScript getScript = getItemObject.GetComponent<GetPanelItemEffectScript>();
        // Maps square types onto GetPanelItemEffectScript's Type: HP heal 0, SP heal 1, gold 2.
        if (MassType == MASS_TYPE_ITEM_HPHEAL)
            getScript.SetParam(0, Value, GetItemParticlePrefab);
        else if (MassType == MASS_TYPE_ITEM_SPHEAL)
            getScript.SetParam(1, Value, GetItemParticlePrefab);
        else if (MassType == MASS_TYPE_ITEM_GOLD)
            getScript.SetParam(2, Value, GetItemParticlePrefab);
    }

    public void LockMass()
    {
        LockEffectDirection = 1;
    }

    public void UnLockMass()
    {
        LockEffectDirection = 0;
    }

    public void DeleteKeyObject()
    {
        // Only key squares are affected: their icon and frame are hidden.
        if (MassType == MASS_TYPE_ITEM_KEY)
        {
            TypeSpriteObject.SetActive(false);
            MassFrameSpriteObject.SetActive(false);
        }
    }
    public void DeleteTypeSpriteObjectEnemy()
    {
        // Hides the icon on enemy squares only; the frame is left as is.
        if (MassType == MASS_TYPE_ENEMY_RANDOM)
        {
            TypeSpriteObject.SetActive(false);
        }
    }

}
