/*
 * On the first Update, walks this object's whole hierarchy once. It logs an error for each
 * UISprite that has no atlas or whose atlas name is in the listed set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugUISpriteFinder : MonoBehaviour
{
    public bool chechDone = false;

    public string[] removeTargetStrs = new string[] {
        "Equipment",
        "Kitchen",
        "Visual_dictionary"
    };

    List<string> removeTargetList = new List<string>();

    /// <summary>
    /// The array is copied in Start, which runs before the first Update, so any inspector edits to
    /// it are used.
    /// </summary>
    void Start()
    {
        foreach (string rs in removeTargetStrs)
        {
            removeTargetList.Add(rs);
        }
    }

    void Update()
    {
        // Setting chechDone back to false in the inspector runs the scan again on the next frame.
        if (chechDone == false)
        {
            Finder(this.transform);
            chechDone = true;
        }
    }

    void Finder(Transform trs)
    {
        UISprite[] us = trs.GetComponents<UISprite>();

        if (us != null)
        {
            foreach (UISprite s in us)
            {
                if (s.atlas == null || removeTargetList.Contains(s.atlas.name))
                {
                    string msg = string.Format("Error: usedGameObjectName: ({0}) : spriteName ({1})", s.gameObject.name, s.spriteName);
                    Debug.LogError(msg);
                }
            }
        }

        for (int i = 0; i < trs.childCount; i++)
        {
            Transform child = trs.GetChild(i);
            Finder(child.transform);
        }
    }
}
