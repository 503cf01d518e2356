/*
 * Plain data holder for one popup item, with the same fields as DynamicNewsItem.
 */
using UnityEngine;

public class DynamicPopupItem { 

    public string id;
    public int reference;
    public string title;
    public string content;
    public bool popup;
    public string icon;
    public int priority;
    public string group;
    public string moreinfo;
}
