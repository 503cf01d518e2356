/*
 * Plain data holder for one news item, where every member is a public field.
 */
using UnityEngine;

public class DynamicNewsItem { 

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
