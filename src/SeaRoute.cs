/// <summary>
/// A sea or ape-migration link between two countries; only routes with isOn set are written out on
/// export.
/// </summary>
public class SeaRoute
{
    public CountryData country1;
    public CountryData country2;
    public bool isOn;
    /// <summary>
    /// Travel time in days, stored as the rounded reciprocal of the probability read from route
    /// text, so 0.1 becomes 10.
    /// </summary>
    public int days;

    /// <summary>
    /// Clone object routing value copy as unique data object.
    /// </summary>
    public SeaRoute Clone()
    {
        return new SeaRoute()
        {
            // Countries are references to master country objects which are unique in the game world data.
            country1 = this.country1,
            country2 = this.country2,
            isOn = this.isOn,
            days = this.days
        };
    }
}
