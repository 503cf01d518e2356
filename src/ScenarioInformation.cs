/// <summary>
/// A locally stored scenario, as CSLocalUGCHandler caches it.
/// </summary>
public class ScenarioInformation
{
}
