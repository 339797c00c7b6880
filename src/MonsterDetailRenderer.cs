/*
 * Registers a single MonsterDetailRenderer instance and forwards SetMonster to a serialized
 * MonsterDetailInfo, always without the share button; Start and OnPostRender only defer to
 * RenderingManager. Duplicates destroy their GameObject.
 */
using UnityEngine;

public class MonsterDetailRenderer : RenderingManager
{
    [SerializeField]
    private MonsterDetailInfo monsterDetailInfo;

    public static MonsterDetailRenderer instance { get; private set; }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnPostRender()
    {
        base.OnPostRender();
    }

    public void SetMonster( CharacterParameter param )
    {
        monsterDetailInfo.SetMonsterParam( ref param, false );
    }
}
