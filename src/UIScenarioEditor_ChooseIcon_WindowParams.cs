/*
 * Parameter bag for choosing an icon: the icon type, the icon property, and a tech.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_ChooseIcon_WindowParams : WindowParams
{
    public Game.IconType iconType;
    public IconProperty iconProperty;
    public Tech tech;
}
