/*
 * Describes one outcome of an event as read from XML. It holds a logical operator and a chance,
 * and optional conditions on disease, country and local state. It also holds the matching effects,
 * plus the popup, news, achievement and game-end messages. News messages and priorities are stored
 * as lists, and newsMessage and newsPriority expose the first entry of each for single-value use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class EventOutcome
{
    [XmlAttribute("LogicalOp")]
    public ELogicalOp logicalOp { get; set; }

    [XmlElement("DiseaseEffect")]
    public DiseaseEffect diseaseEffect { get; set; }

    [XmlElement("CountryEffect")]
    public CountryEffect countryEffect { get; set; }

    [XmlElement("LocalEffect")]
    public LocalEffect localEffect { get; set; }

    [XmlElement("PopupIcon")]
    public string popupIcon { get; set; }

    [XmlElement("PopupType")]
    public PopupMessage.PopupType? popupType;

    [XmlElement("PopupTitle")]
    public ParameterisedString popupTitle { get; set; }

    [XmlElement("PopupMessage")]
    public ParameterisedString popupMessage{ get; set; }

	[XmlElement("DebugOut")]
	public string debugMessage { get; set; }

    [XmlElement("Achievement")]
    public EAchievement? achievement;

    [XmlElement("NewsMessage")]
    public List<ParameterisedString> newsMessages { get; set; }
    /// <summary>
    /// Reads and writes the first news message and requires newsMessages to be non-null. Get
    /// returns null on an empty list, and set appends when the list is empty.
    /// </summary>
    [XmlIgnore]
    public ParameterisedString newsMessage {
        get {
            if (newsMessages.Count > 0)
                return newsMessages[0];
            else
                return null;
        }
        set {
            if (newsMessages.Count > 0)
                newsMessages[0] = value;
            else
                newsMessages.Add(value);
        }
    }

    [XmlElement("DynamicNewsItem")]
    public bool dynamicNewsItem { get; set; }

	[XmlElement("NewsPriority")]
    public List<int> newsPriorities { get; set; }
    /// <summary>
    /// Same pattern as newsMessage, but an empty list reads as 0.
    /// </summary>
    [XmlIgnore]
    public int newsPriority {
        get {
            if (newsPriorities.Count > 0)
                return newsPriorities[0];
            else
                return 0;
        }

        set {
            if (newsPriorities.Count > 0) 
                newsPriorities[0] = value;
            else
                newsPriorities.Add(value);
        }
    }

    /// <summary>
    /// Defaults to 1 when the Chance attribute is absent.
    /// </summary>
    [XmlAttribute("Chance")]
    public int chance = 1;

    public enum EEventNewsVisibility
    {
        Public, Private, Other
    }

    [XmlElement("NewsVisibility")]
    public EEventNewsVisibility? visibility;

    [XmlElement("DiseaseCondition")]
    public DiseaseCondition diseaseCondition { get; set; }
    
    [XmlElement("CountryCondition")]
    public CountryCondition countryCondition { get; set; }
	
	[XmlElement("LocalCondition")]
	public LocalCondition localCondition { get; set; }

    [XmlElement("GameEndMessage")]
    public GameEndMessageSettings gameEndMessage { get; set; }

    /// <summary>
    /// NONE is value 0, so an outcome without a LogicalOp attribute reads as NONE.
    /// </summary>
    public enum ELogicalOp : int
    {
        NONE,
        ELSE,
        ALWAYS,
        IF,
        ELSEIF
    }
}
