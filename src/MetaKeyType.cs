/// <summary>
/// Keys of ScenarioMetaData.metaData; no key is named in this code.
/// </summary>
public enum MetaKeyType
{
}
