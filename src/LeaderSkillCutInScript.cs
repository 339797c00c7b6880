/*
 * Plays a leader-skill cut-in: it instantiates the shared cut-in prefab as a child, slides it in,
 * holds, slides it out and destroys itself on frame 21. SetParam supplies position and content
 * once after creation.
 */
using UnityEngine;

public class LeaderSkillCutInScript : MonoBehaviour
{
    int EffectTime;

    float DefaultY;

    SkillCutInObjectScript CutInScript;

    void Awake()
    {
        GameObject skillCutInObject = Resources.Load("Prefab/FieldAndBattle/EffectObject/SkillCutInObjects") as GameObject;

        if (skillCutInObject == null)
        {
            Debug.Log("SkillCutInObjects is null");
        }
        GameObject allCutInObject = Instantiate(skillCutInObject) as GameObject;
        allCutInObject.name = "LeaderSkillCutInObjects";
        allCutInObject.transform.parent = transform;
        allCutInObject.transform.localScale = Vector3.one;
        allCutInObject.transform.localPosition = Vector3.zero;

        CutInScript = allCutInObject.GetComponent<SkillCutInObjectScript>();
    }

    void Update()
    {
        // Frames 0 to 5 ease x from 480 down to 0 by cos(t*18 degrees)*480, e.g. t=3 gives about
        // 282; this replaces the x given to SetParam.
        if (EffectTime <= 5)
        {
            this.transform.localPosition = new Vector3(
                Mathf.Cos(EffectTime * 18 / 180f * Mathf.PI) * 480,
                this.transform.localPosition.y,
                this.transform.localPosition.z);
        }
        else if (15 <= EffectTime && EffectTime < 20)
        {
            // Frames 15 to 19 move left 128 per frame, 640 in all; frames 6 to 14 hold still.
            this.transform.localPosition = new Vector3(
                this.transform.localPosition.x - 128,
                this.transform.localPosition.y,
                this.transform.localPosition.z);
        }
        else if (EffectTime > 20)
        {
            Destroy(this.gameObject);
        }

        EffectTime++;
    }

    public void SetParam(float newPosX, float newPosY, string newName, int newElement, string IconName)
    {
        DefaultY = newPosY;
        this.transform.localPosition = new Vector3(newPosX, newPosY, 0);
        CutInScript.SetParam(newName, newElement, IconName);
    }
}
