public class PopupMessage
{
    /// icon name for the message
	public string icon;

    /// Date: in this game the date has to be sent with the message - the turn the message was
    /// created may not match when it's prepared (or potentially read)
	public string date;

    /// collections of diseases and countries. this takes potential multiplayer situations
    /// into account where distinct messages should go to different players
    /// single player messages should always have 1 disease and 1 country - the convenience properties once you're sure
	public Disease[] diseases;
	public Country[] countries;

    /// type of the popup - default or warning
	public enum PopupType {
		Default,
		Warning
	}
	public PopupType popupType;

    /// title of message
	public ParameterisedString title;

    /// main text of message - could potentially have different parameters
	public ParameterisedString message;

    /// constructor for just one disease and one country (one player)
    /// default popup type
    /// icon can be empty - in which case it's set to "popup_news"
	public PopupMessage(string icon, ParameterisedString title, string date, ParameterisedString message, Disease disease, Country country=null, PopupType popupType=PopupType.Default)
	{
		// A null or empty icon falls back to "popup_news".
		this.icon = string.IsNullOrEmpty(icon) ? "popup_news" : icon;
		this.title = title;
		this.date = date;
		this.message = message;
		// Always a one-element array, even when disease or country is null. The disease and
		// country properties then return that element, which may itself be null.
		diseases = new Disease[] {disease};
		countries = new Country[] { country };
		this.popupType = popupType;
	}
	
    /// multiple disease, multiple country constructor
    /// default popup type
    /// icon can be empty - in which case it's set to "popup_news"
    public PopupMessage(string icon, ParameterisedString title, string date, ParameterisedString message, Disease[] diseases, Country[] countries=null, PopupType popupType=PopupType.Default)
	{
        this.icon = string.IsNullOrEmpty(icon) ? "popup_news" : icon;
		this.title = title;
		this.date = date;
		this.message = message;
		// The caller's arrays are stored by reference, not copied, so later changes to them show
		// in this message. countries defaults to null.
		this.diseases = diseases;
		this.countries = countries;
		this.popupType = popupType;
	}

    /// convenience only works with single player at the moment - since multiple player messages would have
    /// different countries, diseases etc...
    public Disease disease
    {
        // Returns null when the array is null or empty, so callers must check the result.
        get { return (diseases != null && diseases.Length>0 ? diseases[0] : null); }
    }

    /// convenience only works with single player at the moment - since multiple player messages would have
    /// different countries, diseases etc...
    public Country country
    {
        get { return (countries != null && countries.Length>0 ? countries[0] : null ); }
    }
}
