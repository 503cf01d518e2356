/*
 * Holds the settings for a news event in a scenario-data lab: a popup section (on/off toggle,
 * title, text, icon) and a news ticker section (on/off toggle, priority colour, content). Init
 * appends the two subsections and runs InitProperty on every property. It then looks up each
 * property by id and stores it in the typed fields, so other code can read values without
 * searching. Every non-toggle property lists its section's toggle id in showRequirements. A
 * Requirement left at its default type is a Toggle check, which Requirement.DoesMatch passes only
 * while that toggle is on.
 */
using System.Collections.Generic;

public class NewsTriggerData : Lab {

  public ToggleProperty triggerPopup;
  public TextProperty popupTitle;
  public LongTextProperty popupText;
  public IconProperty popupIcon;
  public ToggleProperty triggerNewsBarItem;
  public NewsPriorityProperty newsColour;
  public LongTextProperty newsContent;

  public override void Init(CustomScenario scenario) {
    base.Init(scenario);
    this.type = Lab.Type.ScenarioData;
    // AddRange appends, so any subsections that base.Init already created stay ahead of these two
    // and are also initialised by the loop below.
    this.subSections.AddRange(new List<LabSubSection>() {
      new LabSubSection() { 
        id = "UI_Event_News_Popup_Header", 
        properties = new List<Property>() {
          new ToggleProperty() {
            // This id is the key that the Requirement entries below and the FindProperty call at
            // the end both use, so a rename has to reach every use.
            id = "trigger_popup",
            defaultValue = true,
            textId = "UI_Event_News_Popup_Toggle",
            helpId = "Help_Event_News_Popup_Toggle"
          }, 
          new TextProperty() {
            id = "popup_title",
            showRequirements = new List<Requirement>() {
              new Requirement() { id = "trigger_popup" }
            },
            limit = 50,
            placeholderTextId = "UI_Enter_Text",
            textId = "UI_Event_News_Popup_Title",
            helpId = "Help_Events_News_Popup_Title"
          }, 
          new LongTextProperty() {
            id = "popup_text",
            showRequirements = new List<Requirement>() {
              new Requirement() { id = "trigger_popup" }
            },
            limit = 250,
            placeholderTextId = "UI_Enter_Text",
            textId = "UI_Events_News_Popup_Text",
            helpId = "Help_Events_News_Popup_Text"
          },
          new IconProperty() {
            id = "popup_icon",
            showRequirements = new List<Requirement>() {
              new Requirement() { id = "trigger_popup" }
            },
            iconType = Game.IconType.EventNewsIcon,
            width = 184,
            height = 184,
            defaultValue = "scenario_DEFAULT",
            textId = "UI_Event_News_Popup_Icon",
            helpId = "Help_Events_News_Popup_Icon"
          }
        }
      }, 
      new LabSubSection() { 
        id = "UI_Event_News_Ticker_Header", 
        properties = new List<Property>() {
          new ToggleProperty() {
            // The ticker's text, colour and content are gated on this id, in the same way the
            // popup fields are gated on trigger_popup.
            id = "trigger_news_bar_item",
            defaultValue = true,
            textId = "UI_Event_News_Ticker_Toggle",
            helpId = "Help_Event_News_Ticker_Toggle"
          }, 
          new NewsPriorityProperty() {
            id = "news_colour",
            showRequirements = new List<Requirement>() {
              new Requirement() { id = "trigger_news_bar_item" }
            },
            textId = "UI_GA_Trigger_News_Priority",
            helpId = "Help_GA_Trigger_News_Priority"
          },
          new LongTextProperty() {
            id = "news_content",
            showRequirements = new List<Requirement>() {
              new Requirement() { id = "trigger_news_bar_item" }
            },
            limit = 50,
            placeholderTextId = "UI_Enter_Text",
            textId = "UI_GA_News_Content",
            helpId = "Help_GA_News_Content"
          },
        }
      }
    });
    // The counts are read once into s and p before each loop starts. Every property is initialised
    // before the typed lookups below run.
    for (int s = this.subSections.Count, f = 0; f < s; f++) {
      LabSubSection section = this.subSections[f];
      for (int p = section.properties.Count, g = 0; g < p; g++)
        this.InitProperty(section.properties[g]);
    }
    // The generic type in each lookup matches the class built for that id above, e.g. popup_icon
    // is created as an IconProperty and fetched as one.
    this.triggerPopup = this.FindProperty<ToggleProperty>("trigger_popup");
    this.popupTitle = this.FindProperty<TextProperty>("popup_title");
    this.popupText = this.FindProperty<LongTextProperty>("popup_text");
    this.popupIcon = this.FindProperty<IconProperty>("popup_icon");
    this.triggerNewsBarItem = this.FindProperty<ToggleProperty>("trigger_news_bar_item");
    this.newsColour = this.FindProperty<NewsPriorityProperty>("news_colour");
    this.newsContent = this.FindProperty<LongTextProperty>("news_content");
  }

  /// <summary>
  /// Writes nothing: the window copies each value into the event outcome, which the events lab
  /// saves.
  /// </summary>
  public override void Export(System.IO.StreamWriter sw) {
  }
}
