/*
 * Keeps named pools of inactive GameObject clones under one parent transform so they can be reused
 * instead of instantiated each time. CreateGameObjectPools registers a tag and builds a hidden
 * template clone plus a batch of inactive clones. GetInstance looks the tag up and activates the
 * first inactive member. If every member is active, it clones the template and adds the copy to
 * the pool. Deactive and DeActiveAll switch members off again, and per-tag counters and timestamps
 * live in TAGLIST entries that are copied out, changed and written back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rensaren{ 
public class ObjectPool : MonoBehaviour
{
    [SerializeField]
    public Transform parent;
    
    /// <summary>
    /// TAGLIST is a struct, so every change below copies the entry out, changes the copy and
    /// assigns it back to the same index; otherwise the counters would not persist.
    /// </summary>
    private List<TAGLIST> allList = new List<TAGLIST>();
    
    [System.NonSerialized]
    private List<string> tagList = new List<string>();
    
    [SerializeField]
    public int Time_death = 10;

    /// <summary>
    /// poolcount goes up on each activation and down on each Deactive. maxObject starts at the
    /// requested max and grows by one for every clone added on demand.
    /// </summary>
    public struct TAGLIST
    {
        public string tag { get; set; }
        public int maxObject { get; set; }
        public List<GameObject> list;
        public float startTime { get; set; }
        public int poolcount;
        public GameObject instanceObj;
    }
    
    void Awake()
    {
        // Replaces any serialized parent with this component's own transform, so every clone
        // created after Awake is parented under the pool object.
        parent = transform;
    }
	
	private void Update ()
	{
    }

    #region 生成
    public bool CreateGameObjectPools(GameObject obj, int max)
    {
        // Tagless calls all share the single "Non_Names" pool and start building clones from index
        // 0.
        return CreateGameObjectPools(obj, "Non_Names", 0, max);
    }

    public bool CreateGameObjectPools(GameObject obj, string tag, int max)
    {
        return CreateGameObjectPools(obj, tag, 0, max);
    }

    public bool CreateGameObjectPools(GameObject obj, string tag, int min, int max)
    {
        // A tag that is already registered is rejected with false, and nothing is instantiated.
        foreach(string t in tagList)
        {
            if(t == tag)
            {
                return false;
            }
        }
        
        tagList.Add(tag);

        TAGLIST taglist;
        taglist = new TAGLIST();
        taglist.tag = tag;
        taglist.maxObject = max;
        taglist.poolcount = 0;
        taglist.list = new List<GameObject>();
        // The template clone stays inactive and is not in list. GetInstance copies it when the
        // pool has to grow.
        taglist.instanceObj = Instantiate(obj) as GameObject;
        taglist.instanceObj.name = taglist.instanceObj.name.Replace("(Clone)", string.Empty);
        taglist.instanceObj.transform.parent = parent;
        taglist.instanceObj.SetActive(false);
        
        // Builds max - min clones. For example, min 2 and max 5 give 3 clones, and min >= max
        // gives none.
        for (int i = min; i < max; ++i)
        {
            GameObject instance = Instantiate(obj) as GameObject;
            instance.name = instance.name.Replace("(Clone)", string.Empty);

            instance.transform.parent = parent;
            instance.SetActive(false);

            taglist.list.Add(instance);
        }

        taglist.startTime = Time.fixedTime;

        allList.Add(taglist);
        
        return true;
    }
    #endregion
    #region 取得

    public GameObject GetInstance()
    {
        return GetInstance("Non_Names");
    }

    public GameObject GetInstance(string tag)
    {
        GameObject instance = null;
        // Removing "(Clone)" lets callers pass the name of a pooled object, since every clone's
        // name had that suffix removed.
        tag = tag.Replace("(Clone)", string.Empty);

        for( int i = 0; i < allList.Count; i++ )
        {
            if( allList[i].tag == tag )
            {
                // This takes element 0, or the template when the pool is empty. It also supplies
                // the parent for grown objects.
                instance = allList[i].list.Count > 0 ? allList[i].list[0] : allList[i].instanceObj;

                // If element 0 has been destroyed, Unity's null check fails here, no object is
                // handed out, and the search ends with the log and null below.
                if( instance != null )
                {
                    GameObject effect = null;
                    // Takes the first member that is inactive and not destroyed, activates it and
                    // re-enables every BoxCollider in its hierarchy.
                    foreach(GameObject li in allList[i].list)
                    {
                        if(li == null)
                        {
                            continue;
                        }
                        if(!li.activeSelf)
                        {
                            li.SetActive(true);
                            
                            foreach(BoxCollider box in li.transform.GetComponentsInChildren<BoxCollider>())
                            {
                                box.enabled = true;
                            }
                            effect = li;
                            break;
                        }
                    }

                    if(effect != null)
                    {
                        TAGLIST taglist = allList[i];
                        taglist.poolcount++;
                        taglist.startTime = Time.fixedTime;
                        allList[i] = taglist;								
                    }
                    
                    
                    if (effect == null)
                    {
                        // When every member is active, a copy of the template is added, so the
                        // pool grows instead of returning null.
                        GameObject obj = Instantiate(allList[i].instanceObj) as GameObject;
                        obj.name = obj.name.Replace("(Clone)", string.Empty);
                        
                         obj.transform.parent = instance.transform.parent;
                        
                        TAGLIST taglist = allList[i];
                        
                        // list is a reference shared with the stored entry, so the Add is visible
                        // at once, but maxObject and poolcount only persist after the write-back.
                        taglist.list.Add(obj);
                        taglist.maxObject++;
                        taglist.poolcount++;

                        allList[i] = taglist;
                        
                        effect = obj;
                        effect.SetActive(true);
                    }

                    return effect;
                }
            }
        }
        
        // Reached only when no pool matches the tag or its element 0 has been destroyed. The tag
        // is logged and null is returned.
        Debug.Log(tag);
        return null;
    }

    #endregion

    #region 非生成
    public void Deactive(GameObject obj)
    {
        Deactive(obj, "Non_Names");
    }
    
    public void Deactive(GameObject obj, string tag)
    {
        tag = tag.Replace("(Clone)", string.Empty);

        for(int i=0;i<allList.Count;i++)
        {
            if (allList[i].tag == tag)
            {
                // Deactivates obj whenever the tag exists, without checking that obj belongs to
                // that pool. An unknown tag leaves obj active.
                obj.SetActive(false);
                
                TAGLIST taglist = allList[i];
                taglist.poolcount--;
                taglist.startTime = Time.fixedTime;

                allList[i] = taglist;
                
                break;
            }
        }
    }
    public void DeActiveAll()
    {
        // Switches off every pooled member but leaves poolcount and the templates as they are.
        foreach (TAGLIST t in allList)
        {
            foreach (GameObject li in t.list)
            {
                li.SetActive(false);
            }
            
        }
    }
    #endregion
}
}
