/*
 * Draws a five-slot hand panel whose element pieces fill in one at a time, with overlays for a
 * full panel, a reach highlight and a boost marker. SetDefault must run before AddElement, because
 * a slot counts as free only when its element is -1 and the array starts at 0.
 */
using UnityEngine;

public class HandCardPlaceObjectScript : MonoBehaviour
{
    GameObject PanelFullSpriteObject;
    GameObject PanelBoostSpriteObject;

    GameObject ReachEffectObject;
    UISprite ReachEffectSprite;
    GameObject[] PeaceObject = new GameObject[5];
    /// <summary>
    /// Element per slot, -1 meaning empty; "Panel_" plus this value names the piece sprite.
    /// </summary>
    int[] m_Element = new int[5];
    UISprite[] ObjectSprite = new UISprite[5];

    void Awake()
    {
        // Depths stack base 3003, boost 3004, pieces 3005, last piece 3006, full overlay 3007 and
        // reach glow 3008, so each later layer draws on top.
        GameObject PanelBaseSpriteObject = transform.FindChild("BaseSprite").gameObject;
        PanelBaseSpriteObject.GetComponent<UISprite>().depth = 3003;

        for (int i = 0; i < PeaceObject.Length; i++)
        {
            PeaceObject[i] = transform.FindChild("PeaceSprite" + (i + 1)).gameObject;
            ObjectSprite[i] = PeaceObject[i].GetComponent<UISprite>();
            if (i == PeaceObject.Length - 1)
                ObjectSprite[i].depth = 3006;
            else
                ObjectSprite[i].depth = 3005;
        }

        PanelFullSpriteObject = transform.FindChild("PanelFullSprite").gameObject;
        PanelFullSpriteObject.GetComponent<UISprite>().depth = 3007;
        PanelFullSpriteObject.SetActive(false);

        ReachEffectObject = transform.FindChild("ReachEffectSprite").gameObject;
        ReachEffectSprite = ReachEffectObject.GetComponent<UISprite>();
        ReachEffectSprite.depth = 3008;
        ReachEffectObject.SetActive(false);

        PanelBoostSpriteObject = transform.FindChild("BoostSprite").gameObject;
        PanelBoostSpriteObject.GetComponent<UISprite>().depth = 3004;
        PanelBoostSpriteObject.SetActive(false);
    }

    public void AddElement(int newElement)
    {
        // Fills the lowest empty slot only; once all five are taken the call does nothing.
        for (int i = 0; i < m_Element.Length; i++)
        {
            if (m_Element[i] < 0)
            {
                PeaceObject[i].SetActive(true);
                m_Element[i] = newElement;
                ObjectSprite[i].spriteName = "Panel_" + m_Element[i];

                // Filling the fifth slot means every slot is taken, so the full overlay appears.
                if (i == m_Element.Length - 1)
                PanelFullSpriteObject.SetActive(true);
                break;
            }
        }
    }

    public void SetDefault()
    {
        for (int i = 0; i < m_Element.Length; i++)
        {
            m_Element[i] = -1;
            PeaceObject[i].SetActive(false);
            PanelFullSpriteObject.SetActive(false);
        }
    }
    public void ReachEffect(bool newValue)
    {
        ReachEffectObject.SetActive(newValue);
    }

    public void SetBoost(int newBoost)
    {
        // Only the value 1 shows the marker; any other value hides it.
        if (newBoost == 1)
            PanelBoostSpriteObject.SetActive(true);
        else
            PanelBoostSpriteObject.SetActive(false);
    }
}
