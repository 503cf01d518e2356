/// <summary>
/// An air link between two countries, kept as days, the rounded reciprocal of the probability in
/// route text.
/// </summary>
public class AirRoute
{
    public CountryData country1;
    public CountryData country2;
    public int days;

    /// <summary>
    /// Clone object routing value copy as unique data object.
    /// </summary>
    public AirRoute Clone()
    {
        return new AirRoute()
        {
            // Countries are references to master country objects which are unique in the game world data.
            country1 = this.country1,
            country2 = this.country2,
            days = this.days
        };
    }
}
