/*
 * Describes one condition for a property, and DoesMatch checks a list of them against a scenario.
 * It returns true only if every entry holds, and a null list always matches. Each type reads its
 * own field: val for a single disease, vals for disease sets and government action groups, isOn
 * for the disease lab, and id for toggles and the language check.
 */
using System.Collections.Generic;

public class Requirement {

  /// <summary>
  /// Toggle is the first enum member, so a Requirement created with only an id defaults to a toggle
  /// check.
  /// </summary>
  public Type type;
  public string id;
  public bool isOn;
  public int val;
  public List<int> vals;

  public enum Type {

    Toggle,
    DiseaseLab,
    Disease,
    IsNotDisease,
    Diseases,
    GovActionTypes,
    LanguageLocked,
    NotMainLanguage
  }

  public static bool DoesMatch(CustomScenario scenario, List<Property> properties, List<Requirement> reqs) {
    if (reqs == null)
      return true;
    for (int i = 0; i < reqs.Count; i++) { 
      Requirement req = reqs[i];
      switch (req.type) {
        case Type.Disease:
          if (!scenario.IsDisease((Disease.EDiseaseType)req.val))
            return false;
          break;
        case Type.IsNotDisease:
          if (scenario.IsDisease((Disease.EDiseaseType)req.val))
            return false;
          break;
        case Type.Diseases:
          if (!scenario.IsDisease(req.vals))
            return false;
          break;
        case Type.GovActionTypes:
          if (!req.vals.Contains((int)scenario.govActionsLab.currentSubGroupType))
            return false;
          break;
        case Type.LanguageLocked:
          if (!scenario.translationsData.IsLocked())
            return false;
          break;
        case Type.NotMainLanguage:
          // Here id holds a language value. The check fails when that language is the scenario's
          // master language.
          if (req.id == scenario.scenarioData.masterLanguage.value)
            return false;
          break;
        case Type.DiseaseLab:
          // When isOn is true a disease lab must exist; when it is false there must be none.
          if (req.isOn) {
            if(scenario.diseaseLab == null)
              return false;
          } else if(!req.isOn && scenario.diseaseLab != null)
            return false;
          break;
        default: 
          // Looks for the property whose id matches. If it is off, the check fails; if no property
          // has that id, the requirement passes. The inner break only leaves this search loop.
          for (int p = properties.Count, j = 0; j < p; j++) {
            Property property = properties[j];
            if (property.id == reqs[i].id && req.type == Type.Toggle) {
              if (!(property as ToggleProperty).value)
                return false;
              break;
            }
          }
          break;
      }
    }
    return true;
  }
}
