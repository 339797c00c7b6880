/*
 * Fills one skill cut-in panel, choosing the frame sprite from the element, the label from the
 * skill name and the character icon's atlas and sprite from the cut-in name, after Awake has fixed
 * their draw depths.
 */
using UnityEngine;
using FieldAndBattle;

public class SkillCutInObjectScript : MonoBehaviour
{
    UISprite CharacterIcon;
    UISprite BaseSprite;
    UILabel SkillNameLabel;

    void Awake()
    {
        CharacterIcon = transform.FindChild("CharacterIcon").gameObject.GetComponent<UISprite>();
        CharacterIcon.depth = 5003;

        BaseSprite = transform.FindChild("BaseSprite").gameObject.GetComponent<UISprite>();
        BaseSprite.depth = 5000;

        SkillNameLabel = transform.FindChild("SkillNameLabel").gameObject.GetComponent<UILabel>();
        SkillNameLabel.depth = 5502;
    }

    public void SetParam(string newName, int newElement, string cutinName)
    {
        BaseSprite.spriteName = "skill_frame_" + newElement;
        SkillNameLabel.text = newName;

        CharacterIcon.atlas = AtlasData.Single.GetCharaCutInAtlas(cutinName);
        CharacterIcon.spriteName = cutinName;

    }
}
