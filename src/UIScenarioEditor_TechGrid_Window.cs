/*
 * Edits the techs of one type (transmission, symptom or ability) as a hex grid of 55 slots, and
 * each slot's 1-based id is also the gridPosition of the tech it holds. Refresh picks the
 * scenario's list for param.techType, maps grid positions to techs in techIdHexes and lays out the
 * cached TechHex objects. Selection, drag, add, duplicate and delete then keep the hexes,
 * techIdHexes and each tech's gridPosition in step. RefreshButtons enables actions by the 55-slot
 * limit and by whether the selected hex holds a tech. ProcessOpen must store the params before
 * Refresh runs, since every step reads param.techType.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class UIScenarioEditor_TechGrid_Window : ScenarioCreatorWindow
{
    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI currentTechLbl;
    public Transform itemHolder;

    [Header("Buttons")]
    public Button importTechBtn;
    public Button addNewTechBtn;
    public Button duplicateTechBtn;
    public Button deleteTechBtn;
    public Button deleteAllTechsBtn;
    public Button resetAllTechsBtn;
    public Button editTechBtn;

    /// <summary>
    /// Set in ProcessOpen; techType picks the list to edit and preselectedTech picks the first
    /// selection.
    /// </summary>
    UIScenarioEditor_TechGrid_WindowParams param;

    /// <summary>
    /// Hexes are kept in id order, so the hex for grid position p is techHexItems[p - 1].
    /// </summary>
    List<TechHex> techHexItems = new List<TechHex>();
    TechHex currentTechHex;

    /// <summary>
    /// Keyed by 1-based grid position; a missing key means the slot is empty, and
    /// FindNearestEmptyHex relies on that.
    /// </summary>
    Dictionary<int, Tech> techIdHexes = new Dictionary<int, Tech>();

    /// <summary>
    /// Holds the same list object as the lab field it is read from, not a copy, so counts read
    /// later reflect changes made to that list.
    /// </summary>
    List<Tech> techList;



    /// <summary>
    /// Places the 55 cached hexes in ten vertical columns that alternate six and five hexes, giving
    /// ids 1-6, 7-11, 12-17 and so on up to 51-55; even columns sit 50 units higher so the odd
    /// columns nest between them.
    /// </summary>
    void DrawTechs()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        int hexSize = 88;
        int hexRows = 10;
        int hexCol = 102;

        // startX is -396 and startY is 189, so id 1 (row 0, col 0) lands at (-396, 239) and id 7
        // (row 1, col 0) at (-308, 189).
        float startX = -hexSize * 4.5f;
        float startY = -15 + hexCol * 2f;

        int techIndex = 1;
        for (int row= 0; row < hexRows; row++)
        {
            int rowLimit = (row % 2 == 0) ? 6 : 5;
            int colHeight = (row % 2 == 0) ? 50 : 0;

            for (int col = 0; col < rowLimit; col++)
            {
                TechHex techHex = UIScenarioEditor_CacheManager.instance.techHexes[techIndex-1];
                techHex.transform.SetParent(itemHolder);
                techHex.transform.localScale = Vector3.one;

                // row drives x and col drives y, so each "row" here is drawn as a vertical column.
                Vector2 pos = new Vector2(startX + row * hexSize, startY - col * hexCol + colHeight);

                techHex.transform.localPosition = pos;

                // Slots with no entry in techIdHexes get a null tech and show as empty.
                Tech tech = (techIdHexes.ContainsKey(techIndex)) ? techIdHexes[techIndex] : null;
                // Reference comparison: only the exact preselected Tech object counts as a match.
                bool isPreselected = (tech!=null && param.preselectedTech == tech);
                if(isPreselected)
                {
                    currentTechHex = techHex;
                }

                techHex.Init(tech, isPreselected, techIndex);
                techHex.onSelect += TechItem_onSelect;
                techHex.onEndDrag += TechItem_onEndDrag;

                techHexItems.Add(techHex);

                techIndex++;
            }
        }
    }

    /// <summary>
    /// Empties every hex and the position map but leaves techList alone, so callers change the data
    /// first.
    /// </summary>
    void ClearTechs()
    {
        for (int i = 0, iLen= techHexItems.Count; i < iLen; i++)
        {
            techHexItems[i].UpdateTech(null);
            techHexItems[i].UpdateSelected(false);
        }

        techIdHexes.Clear();

        RefreshButtons();
    }

    /// <summary>
    /// Rebuilds the grid after the lab has changed techList; Dictionary.Add throws if two techs
    /// share a grid position, and a position outside 1-55 fails the index into techHexItems.
    /// </summary>
    void UpdateAllTechs()
    {
        ClearTechs();

        for (int i = 0, iLen = techList.Count; i < iLen; i++)
        {
            Tech tech = techList[i];
            techIdHexes.Add(tech.gridPosition.value, tech);
            techHexItems[tech.gridPosition.value - 1].UpdateTech(tech);
        }
    }

    /// <summary>
    /// Puts the new tech in the selected hex when that hex is empty; otherwise, or when nothing is
    /// selected, it asks the lab for the next free position of this type.
    /// </summary>
    void AddNewTech(Tech newTech)
    {
        if(currentTechHex == null || currentTechHex.tech!=null)
        {
            int nextPos = ScenarioCreator.instance.currentScenario.diseaseLab.GetNextAvailableGridPosition(param.techType);

            newTech.gridPosition.SetValue(nextPos);
        }
        else if(currentTechHex.tech == null)
        {
            newTech.gridPosition.SetValue(currentTechHex.id);
        }

        // Add throws if the chosen position is already mapped, so the lab's next free position has
        // to agree with techIdHexes.
        techIdHexes.Add(newTech.gridPosition.value, newTech);

        TechHex item = techHexItems[newTech.gridPosition.value - 1];

        // gridType gets a lower-case label for the type; any other tech type leaves it unchanged.
        switch(param.techType)
        {
            case DiseaseLab.TechType.Transmission:
                newTech.gridType.SetValue("transmission");
                break;
            case DiseaseLab.TechType.Symptom:
                newTech.gridType.SetValue("symptom");
                break;
            case DiseaseLab.TechType.Ability:
                newTech.gridType.SetValue("ability");
                break;
        }
        
        item.UpdateTech(newTech);

        // Selecting the placed hex deselects the previous one and refreshes the label and buttons.
        if (currentTechHex == null) TechItem_onSelect(item);
        else TechItem_onSelect(item);
    }
    

    /// <summary>
    /// Drops the dragged tech on the hex nearest the release point: an empty target receives it, an
    /// occupied one swaps techs with the source, and the target becomes the current hex.
    /// </summary>
    void TechItem_onEndDrag(TechHex techHex, Vector2 position)
    {
        TechHex nearestTechItem = GetNearestTechHex(position, techHex);

        // The old key is removed first so that, when the target is empty, the source slot ends up
        // unmapped.
        techIdHexes.Remove(techHex.id);

        if (nearestTechItem.tech == null)
        {
            techHex.tech.gridPosition.SetValue(nearestTechItem.id);
            nearestTechItem.UpdateTech(techHex.tech);

            techIdHexes[nearestTechItem.id] = techHex.tech;

            techHex.UpdateTech(null);
        }
        else
        {
            // Saved before the swap because UpdateTech on the target replaces its tech.
            int oldId = nearestTechItem.id;
            Tech oldTech = nearestTechItem.tech;

            // Both gridPositions are swapped before the hexes and the map, so the map keys match
            // the techs' own positions.
            nearestTechItem.tech.gridPosition.SetValue(techHex.id);
            techHex.tech.gridPosition.SetValue(oldId);

            nearestTechItem.UpdateTech(techHex.tech);

            techIdHexes[nearestTechItem.id] = techHex.tech;

            techHex.UpdateTech(oldTech);

            techIdHexes[techHex.id] = oldTech;
        }

        nearestTechItem.UpdateSelected(true);
        techHex.UpdateSelected(false);

        currentTechHex = nearestTechItem;
    }

    void TechItem_onSelect(TechHex techHex)
    {
        if(currentTechHex != null)
        {
            currentTechHex.UpdateSelected(false);
        }

        currentTechHex = techHex;

        currentTechHex.UpdateSelected(true);

        RefreshCurrentTech();
    }

    void RefreshCurrentTech()
    {
        if (currentTechHex != null)
        {
            currentTechLbl.text = (currentTechHex.tech != null)? CLocalisationManager.GetText(currentTechHex.tech.title.GetValue(), true) : "[" + CLocalisationManager.GetText("MP_Empty_Gene_Description") + "]";
        }
        else
        {
            currentTechLbl.text = "";
        }

        RefreshButtons();
    }


    /// <summary>
    /// Checks every hex for the smallest Euclidean distance to checkPos; it returns null only when
    /// no hex is closer than 100000.
    /// </summary>
    TechHex GetNearestTechHex(Vector2 checkPos, TechHex ignoreTechHex = null)
    {
        TechHex closestItem = null;

        float minDist = 100000;

        for (int i = 0, iLen = techHexItems.Count; i < iLen; i++)
        {
            TechHex nextItem = techHexItems[i];

            float pX;
            float pY;

            // The dragged hex has moved with the pointer, so its distance is measured from its
            // origPosition, which lets a drop near its old slot pick that slot again.
            if(nextItem == ignoreTechHex)
            {
                pX = checkPos.x - ignoreTechHex.origPosition.x;
                pY = checkPos.y - ignoreTechHex.origPosition.y;
            }
            else
            {
                pX = checkPos.x - nextItem.transform.position.x;
                pY = checkPos.y - nextItem.transform.position.y;
            }
            
            float dist = Mathf.Sqrt(pX * pX + pY * pY);

            if (dist < minDist)
            {
                minDist = dist;

                closestItem = nextItem;
            }
        }

        return closestItem;
    }

    /// <summary>
    /// Returns the first empty neighbour of a hex. It tries the previous id in the same column,
    /// then two ids in the next column, then the next id, then two in the previous column. It
    /// returns null when all six are taken or off the grid.
    /// </summary>
    TechHex FindNearestEmptyHex(TechHex techHex)
    {
        int pos = techHex.id;

        List<int> shifts = new List<int>() { -1, 5, 6, 1, -5, -6 };

        // The first set holds the first id of each column, where -1 would wrap to the end of the
        // previous column; the second holds the last ids, where +1 would wrap forward. For
        // example, id 7 minus 1 is 6, which sits at the bottom of the column before, not beside 7.
        HashSet<int> invalidPeriodicNeighours = new HashSet<int>() { 1, 7, 12, 18, 23, 29, 34, 40, 45, 51};
        HashSet<int> invalidAcridicNeighours = new HashSet<int>() { 6, 11, 17, 22, 28, 33, 39, 44, 50, 55 };

        for (int i = 0; i < shifts.Count; i++)
        {
            int shift = shifts[i];

            //INVALIDATE
            if (shift == -1 && invalidPeriodicNeighours.Contains(pos))
            {
                continue;
            }

            if (shift == 1 && invalidAcridicNeighours.Contains(pos))
            {
                continue;
            }

            int neighourPos = pos + shift;

            // Keeps the result within the 55 slots, since shifts of 5 or 6 from the first or last
            // column land outside it.
            if (neighourPos >= 1 && neighourPos <= 55)
            {
                if (techIdHexes.ContainsKey(neighourPos) == false)
                {
                    return techHexItems[neighourPos - 1];
                }
            }
        }

        return null;
    }

    #region callbacks

    /// <summary>
    /// Opens the core editor for a tech by its index in the lab's list for this type.
    /// </summary>
    void TechItem_onClick(Tech tech)
    {
        UIScenarioEditor_TechCore_WindowParams param = new UIScenarioEditor_TechCore_WindowParams
        {
            techIndex = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechIndex(this.param.techType, tech),
            techType = this.param.techType
        };

        WindowManager.instance.OpenWindow<UIScenarioEditor_TechCore_Window>(param, 0);
    }

    /// <summary>
    /// 55 is the grid's slot count, so import, add and duplicate turn off once the list could fill
    /// every slot; delete, duplicate and edit also need a tech in the selected hex.
    /// </summary>
    void RefreshButtons()
    {
        importTechBtn.interactable = techList.Count<55;
        addNewTechBtn.interactable = techList.Count<55;
        duplicateTechBtn.interactable = currentTechHex != null && currentTechHex.tech!=null && techList.Count < 55;
        deleteTechBtn.interactable = currentTechHex != null && currentTechHex.tech!=null;
        deleteAllTechsBtn.interactable = techList.Count > 0;
        editTechBtn.interactable = (currentTechHex != null && currentTechHex.tech!=null);
    }
    #endregion

    #region overrides
    /// <summary>
    /// Returns the hexes to the shared cache before the base teardown.
    /// </summary>
    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechHexes();

        base.FinaliseDestroy();
    }

    /// <summary>
    /// Rebuilds all state from the current scenario; the indexer assignment below means that if two
    /// techs share a position, the later one keeps the slot.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        UIScenarioEditor_CacheManager.instance.ResetTechHexes();

        techHexItems.Clear();
        techIdHexes.Clear();

        switch (param.techType)
        {
            case DiseaseLab.TechType.Transmission:
                techList = ScenarioCreator.instance.currentScenario.diseaseLab.transmissions;
                break;
            case DiseaseLab.TechType.Symptom:
                techList = ScenarioCreator.instance.currentScenario.diseaseLab.symptoms;
                break;
            case DiseaseLab.TechType.Ability:
                techList = ScenarioCreator.instance.currentScenario.diseaseLab.abilities;
                break;
        }

        titleLbl.text = CLocalisationManager.GetText("UI_Disease_Data_Menu") + " - " + CLocalisationManager.GetText("UI_Enum_Tech_" + param.techType);
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);

        for (int i = 0, iLen = techList.Count; i < iLen; i++)
        {
            Tech tech = techList[i];

            techIdHexes[tech.gridPosition.value] = tech;
        }

        DrawTechs();

        RefreshCurrentTech();
        RefreshButtons();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // Must be set before Refresh, which reads param.techType and param.preselectedTech.
        param = (UIScenarioEditor_TechGrid_WindowParams)parameters;

        Refresh();

        return base.ProcessOpen(parameters, dir);
    }
    #endregion

    #region native
    /// <summary>
    /// Opens the selection overlay; a clone of the chosen tech is made for this type and placed the
    /// same way as a new tech.
    /// </summary>
    public void ClickImportTech()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();
        
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_TechSelection_Window>(new UIScenarioEditor_TechSelection_WindowParams() {
            onSelect = (Tech tech) => {
                Tech newTech = ScenarioCreator.instance.currentScenario.diseaseLab.CloneExistingTech(param.techType, tech);

                AddNewTech(newTech);
            },
            closeFunc = () => {
            }
        });
    }

    public void ClickAddNewTech()
    {
        Tech newTech = ScenarioCreator.instance.currentScenario.diseaseLab.CreateNewTech(param.techType);

        AddNewTech(newTech);
    }

    /// <summary>
    /// Asks for confirmation with the tech's localised title put in for %s; on yes the tech is
    /// removed from the lab, its hex and the map, and nothing stays selected.
    /// </summary>
    public void ClickDeleteTech()
    {
        WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams() {
            message = CLocalisationManager.GetText("UI_Trait_Delete").Replace("%s", CLocalisationManager.GetText(currentTechHex.tech.title.value, true)),
            yesFunc = () => {
                ScenarioCreator.instance.currentScenario.diseaseLab.DeleteTech(param.techType, currentTechHex.tech);

                currentTechHex.UpdateTech(null);
                currentTechHex.UpdateSelected(false);

                techIdHexes.Remove(currentTechHex.id);

                currentTechHex = null;

                RefreshCurrentTech();
            }
        });
    }

    /// <summary>
    /// Reachable only when the selected hex holds a tech, as RefreshButtons requires; the copy goes
    /// to the first empty neighbour, or else to the lab's next free position.
    /// </summary>
    public void ClickDuplicateTech()
    {
        TechHex techHex = FindNearestEmptyHex(currentTechHex);
        if(techHex == null)
        {
            techHex = techHexItems[ScenarioCreator.instance.currentScenario.diseaseLab.GetNextAvailableGridPosition(param.techType)-1];
        }

        Tech newTech = ScenarioCreator.instance.currentScenario.diseaseLab.CloneExistingTech(param.techType, currentTechHex.tech);
        newTech.gridPosition.SetValue(techHex.id);

        techIdHexes[techHex.id] = newTech;

        techHex.UpdateTech(newTech);

        TechItem_onSelect(techHex);
    }

    /// <summary>
    /// On confirm the lab drops every tech of this type and the grid is emptied to match.
    /// </summary>
    public void ClickDeleteAllTechs()
    {
        WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams() {
            message = CLocalisationManager.GetText("UI_Trait_Delete_All"),
            yesFunc = () => {
                ScenarioCreator.instance.currentScenario.diseaseLab.DeleteAllTechs(param.techType);

                ClearTechs();
            }
        });
    }

    /// <summary>
    /// After the lab's ResetAllTechs the grid is rebuilt from techList, which must then hold unique
    /// positions.
    /// </summary>
    public void ClickResetAllTechs()
    {
        WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams() {
            message = CLocalisationManager.GetText("UI_Trait_Reset_All"),
            yesFunc = () => {
                ScenarioCreator.instance.currentScenario.diseaseLab.ResetAllTechs(param.techType);

                UpdateAllTechs();

            }
        });
    }

    /// <summary>
    /// Opens the core editor for the selected tech with isGrid set, unlike the click callback.
    /// </summary>
    public void ClickEdit()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_TechCore_Window>(new UIScenarioEditor_TechCore_WindowParams
        {
            techIndex = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechIndex(this.param.techType, currentTechHex.tech),
            techType = this.param.techType,
            isGrid = true
        }, 1);
    }

    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_DiseaseLab_Window>(-1);
    }

  

    public void ClickMenu()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
    }

    /// <summary>
    /// The help text key ends in the plural form of the tech type.
    /// </summary>
    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() {
            message = CLocalisationManager.GetText("Help_SCM_TechGrid_" + Game.GetTechTypePlural(param.techType))
        });
    }
    #endregion
}
