/*
 * Opening parameters for the tech grid: which tech type to show, and which tech to preselect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_TechGrid_WindowParams : WindowParams
{
    public DiseaseLab.TechType techType;
    public Tech preselectedTech;
}
